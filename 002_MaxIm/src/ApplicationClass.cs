/*
 * Declares the COM-imported application object. Each extern method has no body, and the runtime
 * forwards it to the dispatch member named by its DispId. Object parameters marked
 * UnmanagedType.Struct travel as VARIANTs, so callers can pass strings, numbers or other
 * automation values where the declared type is object.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System;

namespace MaxIm
{
	/// <summary>
	/// ComImport with this GUID ties the class to the registered COM class, so creating it with new
	/// activates that COM object instead of running managed code.
	/// </summary>
	[ComImport]
	[Guid("3BEEE75E-CEE3-11D3-8D21-006067661CE9")]
	[TypeLibType(2)]
	[ClassInterface((short)0)]
	[ComSourceInterfaces("MaxIm._ApplicEvents\0\0")]
	public class ApplicationClass : IApplication,Application,_ApplicEvents_Event
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(13)]
		public virtual extern void CalClear();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(14)]
		public virtual extern bool CalAddBias([MarshalAs(UnmanagedType.Struct)] object FilePath);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(15)]
		public virtual extern bool CalAddDark([MarshalAs(UnmanagedType.Struct)] object FilePath);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(16)]
		public virtual extern bool CalAddFlat([MarshalAs(UnmanagedType.Struct)] object FilePath);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(17)]
		public virtual extern bool CalSet();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(18)]
		public virtual extern void TileHorizontal();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(19)]
		public virtual extern void TileVertical();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(20)]
		public virtual extern void CompareImages([MarshalAs(UnmanagedType.Struct)] object LeftImage, [MarshalAs(UnmanagedType.Struct)] object RightImage);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(21)]
		public virtual extern void SetRGBCoeffs(float RR, float GG, float BB);
		/// <summary>
		/// Takes nine coefficients in three groups of three: the C, M and Y groups each take R, G
		/// and B in that order.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(22)]
		public virtual extern void SetCMYCoeffs(float CR, float CG, float CB,
			float MR, float MG, float MB,
			float YR, float YG, float YB);
		/// <summary>
		/// Images and StartStop are optional VARIANTs that may be left out, while Interval is
		/// always required.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(23)]
		public virtual extern void Blink(int Interval, [MarshalAs(UnmanagedType.Struct), Optional] object Images, [MarshalAs(UnmanagedType.Struct), Optional] object StartStop);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(28)]
		public virtual extern void Autofocus([MarshalAs(UnmanagedType.Struct)] object ExposureDuration);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(32)]
		public virtual extern void CloseAll();
		/// <summary>
		/// Text goes over as a BSTR, and MessageType is an optional VARIANT.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(35)]
		public virtual extern void LogMessage([MarshalAs(UnmanagedType.BStr)] string Text, [MarshalAs(UnmanagedType.Struct), Optional] object MessageType);
		public virtual extern event _ApplicEvents_NotifyEventHandler Notify;
	}
}
