/*
 * Six alignment modes, numbered 0 through 5 with no gaps, under a fixed COM type-library GUID.
 */
using System.Runtime.InteropServices;
using System;

namespace MaxIm
{
	[Guid("B97EE406-E8E1-44F9-BBFB-B473B3DBBE82")]
	public enum  AlignType
	{
	     mxAutocorrelation = 0x00,
	     mxAutoStarMatch = 0x01,
	     mxNoAlignment = 0x02,
	     mxAstrometric = 0x03,
	     mxPlanetary = 0x04,
	     mxAutoOneStar = 0x05
	}
}
