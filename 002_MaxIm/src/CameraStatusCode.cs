/*
 * Twenty-eight camera status codes numbered consecutively from 0x00 to 0x1b (27) with no gaps, so
 * any value above 0x1b is not one of the named states.
 */
using System.Runtime.InteropServices;
using System;

namespace MaxIm
{
	[Guid("D45BA231-415C-4F31-9E68-EF97FB6C2872")]
	public enum  CameraStatusCode
	{
	     /// <summary>
	     /// Zero is csNoCamera, so a default-initialized CameraStatusCode reads as that state
	     /// rather than csIdle.
	     /// </summary>
	     csNoCamera = 0x00,
	     csError = 0x01,
	     csIdle = 0x02,
	     csExposing = 0x03,
	     csReading = 0x04,
	     csDownloading = 0x05,
	     csFlushing = 0x06,
	     csWaitTrigger = 0x07,
	     csWaiting = 0x08,
	     csDelay = 0x09,
	     csExposingAutoDark = 0x0a,
	     csExposingBias = 0x0b,
	     csExposingDark = 0x0c,
	     csExposingFlat = 0x0d,
	     csSequence = 0x0e,
	     csFilterWheelMoving = 0x0f,
	     csTracking = 0x10,
	     csCameraBusy = 0x11,
	     csNoGuideStar = 0x12,
	     csMotors = 0x13,
	     csWaitingForManualShutter = 0x14,
	     csExposingAuto = 0x15,
	     csReadingAuto = 0x16,
	     csDownloadingAuto = 0x17,
	     csExposingRed = 0x18,
	     csExposingGreen = 0x19,
	     csExposingBlue = 0x1a,
	     csExposingVideo = 0x1b
	}
}
