/*
 * Declares managed bindings for a COM automation server: dispatch-only interfaces for a document
 * collection and two event sources, enums whose integer values cross the COM boundary, and
 * delegates matching the event signature. Each interface is ComImport, so the runtime supplies the
 * method bodies and routes every call through IDispatch by its DispId. Both event interfaces and
 * both delegates share one shape, a single short event code.
 */
namespace MaxIm
{
	using System;
	using System.Runtime.InteropServices;
	using System.Runtime.CompilerServices;
	
	[Guid("F51414E0-71C5-4A46-9EDB-D0EA00438EA5")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface _CameraEvents
	{
		/// <summary>
		/// The body comes from the runtime's COM interop. Only DispId 1 identifies the call to the
		/// server, so renaming the method is harmless but changing the DispId is not.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1)]
		void Notify([In] short EventCode);
	}
	
	[Guid("6995C963-5416-11D4-9131-0060676644C1")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface IDocuments
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object Item([MarshalAs(UnmanagedType.Struct)] object Index);
		
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(2)]
		int Count();
		
		/// <summary>
		/// The enumerator is returned as a bare IUnknown, which the caller must cast to a usable
		/// interface.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(4)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		object _NewEnum();
	}
	
	/// <summary>
	/// The explicit values are what the server receives, so reordering or renumbering members
	/// changes the meaning of existing calls.
	/// </summary>
	[Guid("FFC978DF-99C6-4A3B-A9CD-4FE84E646478")]
	public enum ImageFormatType
	{
		mxSBIGType3 = 0,
		mxSBIGST4 = 1,
		mxPCLynxx = 2,
		mxFITS = 3,
		mxRAW = 4,
		mxTIFF = 5,
		mxJPEG = 6,
		mxPNG = 7,
		mxBMP = 8,
	}
	
	[Guid("3DE1C610-0090-4D24-958E-20160B826670")]
	public enum KernelFilterType
	{
		mxHighPassKF = 0,
		mxHighPassMoreKF = 1,
		mxLowPassKF = 2,
		mxLowPassMoreKF = 3,
		mxDeadPixelKF = 4,
		mxHotPixelKF = 5,
		mxAverageKF = 6,
		mxMedianKF = 7,
		mxDilationKF = 8,
		mxErosionKF = 9,
		mxUserKF = 10,
		mxGaussianBlurKF = 11,
	}
	
	[Guid("D8E2EA44-3D24-4D7A-8C26-FB1BF7AED550")]
	public enum LowpassFilterType
	{
		mxFFTLowPass = 0,
		mxKernelLowPass = 1,
		mxKernelLowPassMore = 2,
	}
	
	[Guid("EC390B83-8278-45CC-A99C-A971599EFF0E")]
	public enum NoiseType
	{
		mxUniformNoise = 0,
		mxGaussianNoise = 1,
	}
	
	[Guid("7026B411-1B90-4EAD-B1E9-F7A18E5DB93F")]
	public enum PSFType
	{
		mxGaussianPSF = 0,
		mxExponentialPSF = 1,
		mxPSFFromImage = 2,
	}
	
	[Guid("AE162855-5FBB-4DF7-86A5-A47C9E9A024A")]
	public enum PixelDataFormatType
	{
		mx8BitPF = 0,
		mx16BitPF = 1,
		mx32BitPF = 2,
		mxFloatPF = 3,
	}
	
	[Guid("5F61DD3E-D885-4480-99EF-600BC19879AA")]
	public enum RotationalGradientType
	{
		mxRGSimple = 0,
		mxRGLarsonSekanina = 1,
	}
	
	[Guid("937B6E8D-57FD-4C1C-9035-C2B9447AE9BA")]
	public enum ScreenStretchType
	{
		mxLowStretch = 0,
		mxMediumStretch = 1,
		mxHighStretch = 2,
		mxMoonStretch = 3,
		mxPlanetStretch = 4,
		mxMaxValStretch = 5,
		mxManualStretch = 6,
		mxRangeStretch = 7,
	}
	
	[Guid("77887121-3184-4FDD-8EDA-D4E657CFDA6C")]
	public enum StretchInputType
	{
		mxMaxPixelIR = 0,
		mxScreenIR = 1,
		mxManualIR = 2,
	}
	
	[Guid("D4951EE6-4DCF-402A-B181-98563F947509")]
	public enum StretchOutputType
	{
		mx8BitOR = 0,
		mx12BitOR = 1,
		mx16BitOR = 2,
		mxUnlimitedOR = 3,
	}
	
	[Guid("E96139A0-1F47-48EC-AA6D-511DDE4A3143")]
	public enum StretchType
	{
		mxLinearStretch = 0,
		mxLogarithmicStretch = 1,
		mxGammaStretch = 2,
	}
	
	/// <summary>
	/// Kept out of COM export; its signature mirrors Notify so a handler can be bound to that
	/// event.
	/// </summary>
	[ComVisible(false)]
	public delegate void _ApplicEvents_NotifyEventHandler([In] short EventCode);
	
	[ComVisible(false)]
	public delegate void _CameraEvents_NotifyEventHandler([In] short EventCode);
	
	/// <summary>
	/// Same shape as _CameraEvents but a different GUID, so a sink must be connected through the
	/// matching interface.
	/// </summary>
	[Guid("E42B0CB5-2E28-4243-89D4-2A0E50EE8B42")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface _ApplicEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1)]
		void Notify([In] short EventCode);
	}
}
