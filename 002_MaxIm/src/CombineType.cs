/*
 * Three combine modes numbered 0 to 2; the default 0 is mxSumCombine.
 */
using System.Runtime.InteropServices;
using System;

namespace MaxIm
{
	[Guid("80CD2F72-9D48-4449-8885-F6AD8AB37D79")]
	public enum  CombineType
	{
	     mxSumCombine = 0x00,
	     mxAvgCombine = 0x01,
	     mxMedianCombine = 0x02
	}
}
