/*
 * COM enumeration of the four guider calibration states, numbered 0 to 3.
 */
using System.Runtime.InteropServices;

namespace MaxIm
{
  [Guid("07B77FC8-B4DD-4742-8297-7C7094C63F20")]
  public enum GuiderCalStateType
  {
    gcsNeverRun = 0,
    gcsRunning = 1,
    gcsComplete = 2,
    gcsFailed = 3
  }
}
