/*
 * COM enumeration that chooses a high-pass or low-pass FFT filter.
 */
using System.Runtime.InteropServices;

namespace MaxIm
{
  [Guid("00023A16-BCBE-4CA3-859B-62CDF58872C8")]
  public enum FFTFilterType
  {
    mxHighPassFF = 0,
    mxLowPassFF = 1
  }
}
