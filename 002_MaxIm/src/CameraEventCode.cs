/*
 * Twenty camera event codes numbered consecutively from 0x00 to 0x13 with no gaps, under a fixed
 * COM GUID. Because the values run without gaps, a code c names a member only when 0 <= c <= 0x13,
 * which is 19.
 */
using System.Runtime.InteropServices;
using System;

namespace MaxIm
{
	[Guid("2AF0D7CC-DC18-4F63-8152-B437E3A93F80")]
	public enum  CameraEventCode
	{
	     ceExposureStarted = 0x00,
	     ceExposureCompleted = 0x01,
	     ceExposureAborted = 0x02,
	     ceSequenceStarted = 0x03,
	     ceSequenceCompleted = 0x04,
	     ceSequenceAborted = 0x05,
	     ceGuiderTrackingStarted = 0x06,
	     ceGuiderTrackingStopped = 0x07,
	     ceGuiderExposureCompleted = 0x08,
	     ceGuiderExposureStarFaded = 0x09,
	     ceGuideCorrectionStarted = 0x0a,
	     ceGuideCorrectionCompleted = 0x0b,
	     ceFilterWheelMoving = 0x0c,
	     ceFilterWheelStopped = 0x0d,
	     ceConnected = 0x0e,
	     ceDisconnected = 0x0f,
	     ceExposurePaused = 0x10,
	     ceExposureResumed = 0x11,
	     ceExposureReadoutCompleted = 0x12,
	     ceGuiderCalCompleted = 0x13
	}
}
