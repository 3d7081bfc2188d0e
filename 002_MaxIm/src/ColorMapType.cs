/*
 * Two color-map modes; the default value 0 is mxLinearCM.
 */
using System.Runtime.InteropServices;
using System;

namespace MaxIm
{
	[Guid("E9E68EF8-0630-4797-ADAD-775A7F22AF06")]
	public enum  ColorMapType
	{
	     mxLinearCM = 0x00,
	     mxLogarithmicCM = 0x01
	}
}
