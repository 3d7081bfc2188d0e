using System.Collections.Generic;
using IPCameraClientNS;
using MyUtils;

namespace ScriptNS
{
	public partial class Script
	{
		/// <summary>
		/// The IP camera's status bit that says the saved image is there.
		/// </summary>
		static class CamState
		{
			internal const IPCameraClient.CameraStates ImageAvailable = IPCameraClient.CameraStates.cameraImageReady;
		}

		/// <summary>
		/// Photo-init result bits of the IP camera: done once the image file has been transferred.
		/// </summary>
		static class IPStatus
		{
			internal const IPCameraClient.CameraStates StatusDone = IPCameraClient.CameraStates.cameraTransferred;
			internal const IPCameraClient.CameraStates StatusError = IPCameraClient.CameraStates.cameraError;
		}

		static class Option2Vals
		{
			/// <summary>
			/// The PointXP6 model is used, whose calibration points replace the cal stars.
			/// </summary>
			internal const int noalt = CNST.UseActiveXPXP;
		}

		/// <summary>
		/// Message captions by number.
		/// </summary>
		readonly Dictionary<int, string> strs = new Dictionary<int, string> { [100] = "Delete Files Problem" };
	}
}
