/*
 * Declares the COM-imported camera object. Each extern method has no body and is forwarded by the
 * runtime to the dispatch member given by its DispId. Object parameters go over as VARIANTs, and
 * primitive parameters keep their declared widths, so callers must match short, float and double
 * exactly.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System;

namespace MaxIm
{
	/// <summary>
	/// ComImport with this GUID makes new CCDCameraClass() activate the registered COM class rather
	/// than run managed code.
	/// </summary>
	[ComImport]
	[Guid("26819E05-F8BA-11D2-AA9C-444553540000")]
	[TypeLibType(2)]
	[ClassInterface((short)0)]
	[ComSourceInterfaces("MaxIm._CameraEvents\0\0")]
	public class CCDCameraClass : ICCDCamera,CCDCamera,_CameraEvents_Event
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(36)]
		public virtual extern void Quit();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(37)]
		public virtual extern void SetFullFrame();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(38)]
		public virtual extern void AbortExposure();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(39)]
		public virtual extern bool SaveImage([MarshalAs(UnmanagedType.Struct)] object FilePath);
		/// <summary>
		/// Duration is a double and Light a short, while Filter is an optional VARIANT that may be
		/// left out.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(40)]
		public virtual extern bool Expose(double Duration, short Light, [MarshalAs(UnmanagedType.Struct), Optional] object Filter);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(41)]
		public virtual extern bool GuiderExpose(double Duration);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(42)]
		public virtual extern bool GuiderCalibrate(double Duration);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(43)]
		public virtual extern bool GuiderTrack(double Duration);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(44)]
		public virtual extern bool GuiderStop();
		/// <summary>
		/// X and Y are shorts here, whereas GuiderMoveStar takes doubles for its coordinates.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(45)]
		public virtual extern void GuiderSetStarPosition(short X, short Y);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(46)]
		public virtual extern bool GuiderMoveStar(double X, double Y);
		/// <summary>
		/// Key and Value are both VARIANTs, so each can carry any automation type.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(47)]
		public virtual extern bool SetFITSKey([MarshalAs(UnmanagedType.Struct)] object Key, [MarshalAs(UnmanagedType.Struct)] object Value);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(48)]
		public virtual extern void Calibrate();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(49)]
		public virtual extern void StartDownload();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(53)]
		public virtual extern void ShowWindow(bool Show);
		/// <summary>
		/// Direction is passed as the GuiderDirectionType enum and Duration as a float, unlike the
		/// double durations of the other guider calls.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(74)]
		public virtual extern bool GuiderMove(GuiderDirectionType Direction, float Duration);
		/// <summary>
		/// SequenceFile is optional and may be omitted.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(77)]
		public virtual extern void StartSequence([MarshalAs(UnmanagedType.Struct), Optional] object SequenceFile);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(124)]
		public virtual extern void CacheCurrentExposureSettings();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(125)]
		public virtual extern void RestoreCachedExposureSettings();
		/// <summary>
		/// Raised for callbacks from the _CameraEvents source interface named in
		/// ComSourceInterfaces.
		/// </summary>
		public virtual extern event _CameraEvents_NotifyEventHandler Notify;
	}
}
