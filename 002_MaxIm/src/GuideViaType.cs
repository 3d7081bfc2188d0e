/*
 * COM enumeration of seventeen guiding routes, numbered 0 to 16 with no gaps. The integer values
 * cross the COM boundary, not the names, so each must keep its number.
 */
using System.Runtime.InteropServices;

namespace MaxIm
{
  [Guid("EEE58C85-4870-4EED-8D21-7E64BC88B04C")]
  public enum GuideViaType
  {
    gvGuiderRelays = 0,
    gvMainCameraRelays = 1,
    gvTelescopePulseGuide = 2,
    gvTelescopeMicroGuide = 3,
    gvASCOMDirect = 4,
    gvLPT378 = 5,
    gvLPT278 = 6,
    gvLPT3BC = 7,
    gvSXSerial = 8,
    gvMtStromlo = 9,
    gvCookbook = 10,
    gvLX200Protocol = 11,
    gvAstroHubDirect = 12,
    gvShoestring378 = 13,
    gvShoestring278 = 14,
    gvShoestring3BC = 15,
    gvShoestringGPUSB = 16
  }
}
