/*
 * Twelve application event codes, numbered consecutively from 0x20 to 0x2b. They stay clear of the
 * 0x00–0x13 range of CameraEventCode, so a value from one enum never collides with a value from
 * the other.
 */
using System.Runtime.InteropServices;
using System;

namespace MaxIm
{
	[Guid("8A4721A8-83D9-41B5-9EFF-D0BF6E4A9A8B")]
	public enum  ApplicationEventCode
	{
	     // Events from the application
	     aeCmdSequenceStarted = 0x20,
	     aeCmdSequenceCompleted = 0x21,
	     aeTelescopeConnected = 0x22,
	     aeTelescopeDisconnected = 0x23,
	     aeTelescopeSlewStarted = 0x24,
	     aeTelescopeSlewCompleted = 0x25,
	     aeTelescopeDeclinationLimit = 0x26,
	     aeTelescopeHorizonLimit = 0x27,
	     aeAutofocusStarted = 0x28,
	     aeAutofocusFineFocusStarted = 0x29,
	     aeAutofocusCompleted = 0x2a,
	     aeAutofocusAborted = 0x2b
	}
}
