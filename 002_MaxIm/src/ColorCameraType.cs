/*
 * Eight color camera types numbered 0 through 7 with no gaps; zero, the default value, is mxLISAA.
 */
using System.Runtime.InteropServices;
using System;

namespace MaxIm
{
	[Guid("88CC7B5E-CDFC-42F8-810C-4C3B7C07E366")]
	public enum  ColorCameraType
	{
	     mxLISAA = 0x00,
	     mxMX5C = 0x01,
	     mxMX7CFast = 0x02,
	     mxMX7CInterlaced = 0x03,
	     mxMeadeDSI = 0x04,
	     mxRGGBHighQual = 0x05,
	     mxSSDSI1 = 0x06,
	     mxSSDSI2 = 0x07
	}
}
