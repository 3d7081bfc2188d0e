/*
 * Three curve types numbered 0 to 2; the default 0 is mxPiecewiseLinear.
 */
using System.Runtime.InteropServices;
using System;

namespace MaxIm
{
	[Guid("9813D11B-8E26-4406-8A69-7BF789C99E3C")]
	public enum  CurveType
	{
	     mxPiecewiseLinear = 0x00,
	     mxSpline = 0x01,
	     mxModifiedSpline = 0x02
	}
}
