/*
 * Declares a dispatch-only COM interface for camera control. It is bound by DispId through
 * IDispatch, so these numbers must match the server's. Members cover main exposures and aborting
 * them, saving images and FITS keys, guider exposure, calibration, tracking, stopping and manual
 * moves, sequences, and caching and restoring exposure settings. Many actions return a bool
 * result, and optional object parameters travel as VARIANTs that may be omitted.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MaxIm
{
  [ComImport, Guid("26819E04-F8BA-11D2-AA9C-444553540000")]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [TypeLibType(TypeLibTypeFlags.FDispatchable)]
  public interface ICCDCamera
  {
    [DispId(36)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void Quit();
    [DispId(37)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void SetFullFrame();
    [DispId(38)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void AbortExposure();
    [DispId(39)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    bool SaveImage([In, MarshalAs(UnmanagedType.Struct)] object FilePath);
    /// <summary>
    /// Duration is a double and Light a short, marshalled as a 16-bit integer. Filter is an
    /// optional VARIANT that may be left out.
    /// </summary>
    [DispId(40)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    bool Expose(double Duration, short Light, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Filter);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x29)]
    bool GuiderExpose(double Duration);
    [DispId(0x2a)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    bool GuiderCalibrate(double Duration);
    [DispId(0x2b)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    bool GuiderTrack(double Duration);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2c)]
    bool GuiderStop();
    /// <summary>
    /// Coordinates are 16-bit integers, unlike the doubles taken by GuiderMoveStar below. Only
    /// whole positions fit here, and values above 32767 cannot be passed.
    /// </summary>
    [DispId(0x2d)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void GuiderSetStarPosition(short X, short Y);
    [DispId(0x2e)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    bool GuiderMoveStar(double X, double Y);
    [DispId(0x2f)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    bool SetFITSKey([In, MarshalAs(UnmanagedType.Struct)] object Key, [In, MarshalAs(UnmanagedType.Struct)] object Value);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x30)]
    void Calibrate();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x31)]
    void StartDownload();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x35)]
    void ShowWindow(bool Show);
    /// <summary>
    /// Direction travels as the integer of GuiderDirectionType, from 0 for gdPlusX up to 3 for
    /// gdMinusY. Duration is a single-precision float, unlike the double durations of the guider
    /// exposure calls.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4a)]
    bool GuiderMove(GuiderDirectionType Direction, float Duration);
    [DispId(0x4d)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void StartSequence([In, Optional, MarshalAs(UnmanagedType.Struct)] object SequenceFile);
    /// <summary>
    /// Neither this call nor RestoreCachedExposureSettings takes an argument or returns a value, so
    /// any cached settings are held by the COM server rather than by the caller.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x7c)]
    void CacheCurrentExposureSettings();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x7d)]
    void RestoreCachedExposureSettings();
  }
}
