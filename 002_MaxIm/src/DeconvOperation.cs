/*
 * Deconvolution operations 0 to 2, plus mxEndDeconvolution, which is set apart at 0x63 rather than
 * 3.
 */
using System.Runtime.InteropServices;
using System;

namespace MaxIm
{
	[Guid("54DEED82-312F-4DA2-8AEA-3C0937D25BBF")]
	public enum  DeconvOperation
	{
	     mxIterate = 0x00,
	     mxMaximumEntropy = 0x01,
	     mxLucyRichardson = 0x02,
	     mxEndDeconvolution = 0x63
	}
}
