/*
 * COM enumeration of the four guide directions, 0 to 3, passed to ICCDCamera.GuiderMove.
 */
using System.Runtime.InteropServices;

namespace MaxIm
{
  [Guid("9485E90D-8812-474A-9484-3B98B41A0CD5")]
  public enum GuiderDirectionType
  {
    gdPlusX = 0,
    gdMinusX = 1,
    gdPlusY = 2,
    gdMinusY = 3
  }
}
