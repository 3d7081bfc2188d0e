/*
 * Declares the managed view of a COM automation object so .NET code can call its operations
 * late-bound through IDispatch, each member tied to a fixed dispatch id. None of these members
 * runs managed code: every one is a runtime stub that forwards the call to the COM server.
 * Parameters typed object travel as VARIANTs, while enums, floats, shorts, ints and bools keep
 * fixed wire types. A caller obtains the object from the server, casts it to this interface and
 * then invokes members in whatever order the task needs. Results return as bool, as a VARIANT
 * unwrapped to object, or as an interface pointer typed Document.
 */
namespace MaxIm {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ComImport with this Guid means casting a runtime-callable wrapper to IDocument issues
    /// QueryInterface for exactly this identifier, so the Guid must match what the server
    /// registers; a different value makes the cast throw InvalidCastException. InterfaceIsIDispatch
    /// routes every call through IDispatch::Invoke using each member's DispId. Because binding goes
    /// by that number rather than by vtable slot, reordering the members in this file has no effect
    /// on which server member gets called.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Int16)(4096)))]
    [System.Runtime.InteropServices.GuidAttribute("B4955EC8-F7F2-11D2-AA9C-444553540000")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDocument {
        
        /// <summary>
        /// FilePath is marshalled as a VARIANT, so a string crosses as a BSTR, while passing null
        /// sends an empty VARIANT rather than an empty string. The server matches the call by
        /// DispId 9, not by the method name.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OpenFile([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object FilePath);
        
        /// <summary>
        /// The last two parameters are Optional. When a C# caller omits them, Type.Missing is
        /// passed, and it reaches the server as a VARIANT carrying DISP_E_PARAMNOTFOUND, the
        /// standard marker for an argument that was not given. Passing null instead sends VT_EMPTY,
        /// which the server sees as a supplied value. FileFormat goes as the enum's numeric value,
        /// and AutoStretch goes as a VARIANT boolean.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SaveFile(
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object FilePath, 
            MaxIm.ImageFormatType FileFormat, 
            bool AutoStretch, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object SizeFormat, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object CompressionType);
        
        /// <summary>
        /// Takes no arguments and returns nothing to the caller, so its whole effect lies in the
        /// server-side object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Calibrate();
        
        /// <summary>
        /// Parameterless and void, like Mirror below, so only the server object changes.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Flip();
        
        /// <summary>
        /// Same shape as Flip, but bound to DispId 13, so the two cannot be told apart by
        /// signature, only by id.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Mirror();
        
        /// <summary>
        /// Key and Value are both VARIANTs, so the runtime picks the wire type from the runtime
        /// type of each argument: an int goes as a 4-byte integer, a double as an 8-byte real and a
        /// string as a BSTR. Passing 3 sends a different VARIANT type from passing 3.0. The bool
        /// result is the only return channel the signature offers.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool SetFITSKey([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Key, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Value);
        
        /// <summary>
        /// The result is a VARIANT unwrapped into object, so the caller must test its runtime type,
        /// such as string, int or double, before casting. An empty VARIANT comes back as null, and
        /// a VT_NULL comes back as DBNull.Value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object GetFITSKey([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Key);
        
        /// <summary>
        /// Amplitude is a 32-bit float, so a double such as 0.1 must be narrowed to 0.1f, which
        /// holds 0.100000001490116. Values beyond about 3.4e38 become infinity on conversion.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddNoise(MaxIm.NoiseType Type, float Amplitude);
        
        /// <summary>
        /// Only Type, Cutoff and Weight are required. The four trailing pixel settings are Optional
        /// VARIANTs that C# fills by position. To pass only FadePixels, a caller needs a named
        /// argument (FadePixels: 2) so that the other three still go as Type.Missing.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void FFTFilter(
            MaxIm.FFTFilterType Type, 
            float Cutoff, 
            float Weight, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object MinPixel, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object MaxPixel, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object ShrinkPixels, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object FadePixels);
        
        /// <summary>
        /// ThresholdOrKernelSize is typed object, so whatever numeric type the caller passes
        /// crosses as that VARIANT type with no conversion on the managed side. The same four
        /// optional pixel VARIANTs follow, in the same order as in FFTFilter.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void KernelFilter(
            MaxIm.KernelFilterType Type, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object ThresholdOrKernelSize, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object MinPixel, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object MaxPixel, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object ShrinkPixels, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object FadePixels);
        
        /// <summary>
        /// Mixes two floats and a VARIANT boolean with the same trailing optional VARIANT quartet.
        /// Arguments go on the wire in this declared order, and because MaskWeight and Cutoff are
        /// both float, a caller that swaps them still compiles.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UnsharpMask(
            MaxIm.LowpassFilterType Type, 
            float MaskWeight, 
            bool GeoMeanMask, 
            float Cutoff, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object MinPixel, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object MaxPixel, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object ShrinkPixels, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object FadePixels);
        
        /// <summary>
        /// AutoBgd and AutoMidLevel are int, not bool, so the server receives 4-byte integers. C#
        /// will not convert true to an int here, so callers must pass a number such as 1. Bgd,
        /// MidLevel and Cutoff are single-precision floats.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DDP(MaxIm.LowpassFilterType Type, int AutoBgd, int AutoMidLevel, float Bgd, float MidLevel, float Cutoff);
        
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void FlattenBackground();
        
        /// <summary>
        /// Min and Max are Optional VARIANTs that follow three enum arguments and Gamma. Omitting
        /// both sends two not-found markers, while passing only Max needs a named argument, or the
        /// value binds to Min.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Stretch(MaxIm.StretchType Type, float Gamma, MaxIm.StretchOutputType OutputRange, MaxIm.StretchInputType InputRange,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object Min,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object Max);
        
        /// <summary>
        /// All four values are 16-bit signed, so each lies in -32768..32767. An unchecked cast of
        /// an int such as 40000 yields -25536, and the server receives that negative number as the
        /// offset or size.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Crop(short XOffset, short YOffset, short Width, short Height);
        
        /// <summary>
        /// Parameterless and void; the only thing that distinguishes it from RotateRight is DispId
        /// 24.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RotateLeft();
        
        /// <summary>
        /// Same empty signature as RotateLeft, bound to DispId 25.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RotateRight();
        
        /// <summary>
        /// MapName travels as a VARIANT rather than a typed string, so a non-string argument is
        /// sent unchanged with no managed-side check. Noise is a 32-bit float.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveBadPixels(
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object MapName, float Noise);
        
        /// <summary>
        /// Takes nothing and returns nothing; any change shows only through later calls on the
        /// object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void MakePixelsSquare();
        
        /// <summary>
        /// Curve is an enum sent as its number, while CurveName is a VARIANT. The signature does
        /// not link the two, so keeping them consistent is left to the caller and the server.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void HistogramSpec(MaxIm.HistogramType Curve, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object CurveName);
        
        /// <summary>
        /// No arguments and no result; bound by DispId 29.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(29)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SplitTricolor();
        
        /// <summary>
        /// No arguments and no result; bound by DispId 30.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(30)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ConvertToMono();
        
        /// <summary>
        /// Cycles is a 16-bit short, so a count above 32767 cannot be expressed. Scheme is an
        /// untyped VARIANT, ReverseMap a VARIANT boolean and MapType an enum value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(31)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PseudoColor(
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Scheme, short Cycles, bool ReverseMap, MaxIm.ColorMapType MapType);
        
        /// <summary>
        /// Only Saturation is required. As in the filter methods, MinPixel, MaxPixel, ShrinkPixels
        /// and FadePixels follow as optional VARIANTs in that fixed order.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(32)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AdjustSaturation(
            float Saturation, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object MinPixel, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object MaxPixel, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object ShrinkPixels, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object FadePixels);
        
        /// <summary>
        /// All three arguments are required: an enum sent as its number and two 32-bit floats.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(33)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ColorSmooth(MaxIm.LowpassFilterType Type, float Weight, float Cutoff);
        
        /// <summary>
        /// Here XOffset and YOffset are bools, unlike the short offsets that Crop takes, so a
        /// numeric offset cannot be passed. The three background VARIANTs are optional and go in R,
        /// G, B order.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(34)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ConvertColor(MaxIm.ColorCameraType CameraType, float ScaleR, float ScaleG, float ScaleB, bool XOffset, bool YOffset,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object BgdR,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object BgdG,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object BgdB);
        
        /// <summary>
        /// Three required float scalings come first, followed by three optional background
        /// VARIANTs. To supply only GBackgndLevel, a caller must use a named argument; otherwise
        /// the value binds to RBackgndLevel by position.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(35)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ColorBalance(float RScaling, float GScaling, float BScaling,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object RBackgndLevel,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object GBackgndLevel,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object BBackgndLevel);
        
        /// <summary>
        /// Images is an optional VARIANT. A caller may omit it or pass an array, which the runtime
        /// sends as a SAFEARRAY inside the VARIANT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(36)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AlignImages(MaxIm.AlignType Mode, bool Bicubic,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object Images);
        
        /// <summary>
        /// Shares Mode, Bicubic and the optional trailing Images VARIANT with AlignImages, and adds
        /// an enum output choice and a Normalize flag, all bound by position.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(37)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CombineImages(MaxIm.AlignType Mode, bool Bicubic, MaxIm.CombineType Output, bool Normalize,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object Images);
        
        /// <summary>
        /// Takes the same settings as CombineImages, but here a required FilePath VARIANT comes
        /// first in place of a trailing optional Images argument.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(38)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CombineFiles([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object FilePath, 
            MaxIm.AlignType Mode, bool Bicubic, MaxIm.CombineType Output, bool Normalize);
        
        /// <summary>
        /// RDoc, GDoc and BDoc are required VARIANTs, while LDoc, LWeight and ColorSpace are
        /// optional. Giving LWeight without LDoc needs a named argument. Passing null for a
        /// required one still counts as supplied and crosses as VT_EMPTY.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(39)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CombineColor(MaxIm.CombineColorType Method, bool BgdAutoEqualize,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object RDoc,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object GDoc,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object BDoc,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object LDoc,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object LWeight,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object ColorSpace);
        
        /// <summary>
        /// Value crosses as a 4-byte float, so a double argument needs an explicit cast and keeps
        /// only about seven significant digits.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(40)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddConstant(float Value);
        
        /// <summary>
        /// Same single-precision rule as AddConstant: 1.23456789 narrows to roughly 1.234568.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(41)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ScaleConstant(float Value);
        
        /// <summary>
        /// Image is a VARIANT, so any object the caller passes is marshalled by its runtime type. A
        /// COM wrapper object crosses as an interface pointer inside the VARIANT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(42)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Add([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Image);
        
        /// <summary>
        /// Same single-VARIANT shape as Add, distinguished only by DispId 43.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(43)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Subtract([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Image);
        
        /// <summary>
        /// Same single-VARIANT shape as Add, bound to DispId 44.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(44)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Multiply([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Image);
        
        /// <summary>
        /// Same single-VARIANT shape as Add, bound to DispId 45.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(45)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Divide([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Image);
        
        /// <summary>
        /// The DispId jumps from 45 to 50 here. Dispatch ids are matched by number, so renumbering
        /// to close the gap would send calls to a different server member. Radius is a 16-bit short
        /// and Weight a float.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(50)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RankFilter(short Radius, float Weight);
        
        /// <summary>
        /// DispId 58 follows 50. Both new dimensions are shorts, which caps each at 32767, and an
        /// unchecked cast of 33000 becomes -32536.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(58)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Resize(short NewWidth, short NewHeight);
        
        /// <summary>
        /// Angle is a float. Bicubic crosses as a VARIANT boolean, which by the VARIANT_BOOL
        /// convention is -1 for true and 0 for false.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(59)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Rotate(float Angle, bool Bicubic);
        
        /// <summary>
        /// Parameterless and void, bound to DispId 60.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(60)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DoubleSize();
        
        /// <summary>
        /// Radius is a 16-bit short and Contrast a 32-bit float; both are required.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(61)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void LocalAdaptiveFilter(short Radius, float Contrast);
        
        /// <summary>
        /// No arguments and no result; bound to DispId 62.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(62)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveGradient();
        
        /// <summary>
        /// No arguments and no result. DispId 63 is followed by 67 on the next member.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(63)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Copy();
        
        /// <summary>
        /// XCenter and YCenter are required VARIANTs even though they follow typed arguments, so
        /// they cannot be omitted. Only null or an explicit Type.Missing can stand in for a value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(67)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RotationalGradient(MaxIm.RotationalGradientType Type, float Angle, bool Bicubic,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object XCenter,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object YCenter);
        
        /// <summary>
        /// The bool result comes from the server as a VARIANT boolean and is the call's only return
        /// value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(68)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool BringToTop();
        
        /// <summary>
        /// The managed wrapper this interface was cast from stays alive after the call returns.
        /// Releasing it is a separate step, left to the runtime or to Marshal.ReleaseComObject.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(69)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool Close();
        
        /// <summary>
        /// X and Y are shorts, and Rings is an optional VARIANT. The result is a VARIANT returned
        /// as object, so an array result arrives as a managed array whose element type follows the
        /// SAFEARRAY element type, and callers must cast it accordingly.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(70)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object CalcInformation(short X, short Y,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object Rings);
        
        /// <summary>
        /// Takes two corner pairs as shorts, where Crop takes an offset plus a width and height.
        /// Plane is optional. The object result needs the same runtime-type check as
        /// CalcInformation.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(71)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object CalcAreaInfo(short X0, short Y0, short X1, short Y1,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object Plane);
        
        /// <summary>
        /// SaturationLevel is a single 32-bit float, sent as VT_R4.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(72)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveBloom(float SaturationLevel);
        
        /// <summary>
        /// The return is marshalled as an interface pointer and surfaced typed as Document rather
        /// than object, so callers need no cast to use it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(73)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Document Duplicate();
        
        /// <summary>
        /// Factor is a 16-bit short, so only whole values up to 32767 can be sent.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(74)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Bin(short Factor);
        
        /// <summary>
        /// No arguments and no result; bound to DispId 75.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(75)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void HalfSize();
        
        /// <summary>
        /// OddField crosses as a VARIANT boolean, so only the two values true and false can be
        /// expressed.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(76)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Deinterlace(bool OddField);
        
        /// <summary>
        /// Unlike the VARIANT path arguments elsewhere, CurveName is typed string and marshalled
        /// directly as a BSTR, so passing a number does not compile. Bits is a 16-bit short.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(77)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Curve(
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string CurveName, MaxIm.CurveType Type, short Bits);
        
        /// <summary>
        /// All four arguments are required VARIANTs with no Optional marker, so each must be given.
        /// The compiler accepts null, which crosses as an empty VARIANT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(80)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetNoise(
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object ElectronsPerADU,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Background,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object BlackLevelOffset,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Uniform);
        
        /// <summary>
        /// RadiusOrX and Y are both required VARIANTs. A caller that has only one value still has
        /// to pass the other, for example null or Type.Missing written out explicitly.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(81)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetPSF(MaxIm.PSFType Type,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object RadiusOrX,
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Y);
        
        /// <summary>
        /// Takes a single enum argument, sent as its numeric value. DispId 82 is followed by 84.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(82)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Deconvolve(MaxIm.DeconvOperation Operation);
        
        /// <summary>
        /// Eight optional untyped VARIANTs. C# callers may pass any leading subset: giving two
        /// values sends Arg3 through Arg8 as not-found markers, while skipping an earlier one needs
        /// named arguments.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(84)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StarryNightCommand(
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object Arg1, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object Arg2, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object Arg3, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object Arg4, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object Arg5, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object Arg6, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object Arg7, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object Arg8);
        
        /// <summary>
        /// All four arguments are optional. YPixScale comes before XPixScale, so a positional call
        /// written in x, y order silently swaps the two scales unless named arguments are used.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(90)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PinPointSolve(
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object RA, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object Dec, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object YPixScale, 
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] [System.Runtime.InteropServices.Optional()] object XPixScale);
        
        /// <summary>
        /// No arguments and no result. DispId 91 follows 90, and like every member here the call is
        /// bound by that number at run time.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(91)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PinPointStop();
    }
}
