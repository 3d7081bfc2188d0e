/*
 * Declares a dispatch-only COM interface. Its calls are bound at run time through IDispatch using
 * the DispId on each member, so every number here must match the server's, or the call reaches a
 * different member. Parameters typed object with MarshalAs Struct travel as VARIANTs. The members
 * cover calibration-file setup, window tiling, image comparison and blinking, colour coefficients,
 * autofocus, closing all windows and logging.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MaxIm
{
  [ComImport, Guid("3BEEE75D-CEE3-11D3-8D21-006067661CE9")]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [TypeLibType(TypeLibTypeFlags.FDispatchable)]
  public interface IApplication
  {
    [DispId(13)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void CalClear();
    /// <summary>
    /// Takes one file path as a VARIANT and returns a bool result. The same shape repeats for the
    /// dark and flat additions.
    /// </summary>
    [DispId(14)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    bool CalAddBias([In, MarshalAs(UnmanagedType.Struct)] object FilePath);
    [DispId(15)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    bool CalAddDark([In, MarshalAs(UnmanagedType.Struct)] object FilePath);
    [DispId(16)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    bool CalAddFlat([In, MarshalAs(UnmanagedType.Struct)] object FilePath);
    [DispId(17)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    bool CalSet();
    [DispId(18)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void TileHorizontal();
    [DispId(19)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void TileVertical();
    [DispId(20)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void CompareImages([In, MarshalAs(UnmanagedType.Struct)] object LeftImage, [In, MarshalAs(UnmanagedType.Struct)] object RightImage);
    [DispId(21)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void SetRGBCoeffs(float RR, float GG, float BB);
    /// <summary>
    /// The nine coefficients come in three groups, for C, M and Y, each ordered R, G, B, so
    /// argument position decides which coefficient a value sets.
    /// </summary>
    [DispId(22)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void SetCMYCoeffs(float CR, float CG, float CB, float MR, float MG, float MB, float YR, float YG, float YB);
    /// <summary>
    /// Images and StartStop are optional VARIANTs. When they are omitted, interop sends the
    /// missing-argument marker instead of a value.
    /// </summary>
    [DispId(23)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void Blink(int Interval, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Images, [In, Optional, MarshalAs(UnmanagedType.Struct)] object StartStop);
    [DispId(28)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void Autofocus([In, MarshalAs(UnmanagedType.Struct)] object ExposureDuration);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x20)]
    void CloseAll();
    /// <summary>
    /// Text is marshalled as a BSTR, while MessageType is an optional VARIANT that can be left out.
    /// </summary>
    [DispId(0x23)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void LogMessage([MarshalAs(UnmanagedType.BStr), In] string Text, [In, Optional, MarshalAs(UnmanagedType.Struct)] object MessageType);
  }
}
