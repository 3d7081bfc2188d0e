/*
 * Four color-combine modes numbered 0 to 3; the default 0 is mxRGB.
 */
using System.Runtime.InteropServices;
using System;

namespace MaxIm
{
	[Guid("E7C31551-3B83-47BB-80E2-9DA3D752ACC4")]
	public enum  CombineColorType
	{
	     mxRGB = 0x00,
	     mxLRGB = 0x01,
	     mxCMY = 0x02,
	     mxLCMY = 0x03
	}
}
