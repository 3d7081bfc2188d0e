/*
 * Declares a COM interface that the runtime matches by its GUID rather than by defining assembly,
 * because it is marked ComImport and as an embedded type identifier. A caller sets DeviceType and
 * then calls Choose, with strings marshalled as BSTR in both directions.
 */
namespace ASCOM.Helper;

[global::System.Runtime.InteropServices.Guid("AFCA6983-B844-41E4-8024-2D7F9BCEBA8C")]
[global::System.Runtime.InteropServices.TypeIdentifierAttribute]
[global::System.Runtime.InteropServices.ComImport]
public interface _Chooser
{
    /// <summary>
    /// The property has a setter and no getter, so the value cannot be read back through this
    /// interface.
    /// </summary>
    string DeviceType
    {
        [param: global::System.Runtime.InteropServices.In]
        [param: global::System.Runtime.InteropServices.Out]
        [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(1745027072)]
        set;
    }

    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
    [global::System.Runtime.InteropServices.DispIdAttribute(1610809346)]
    string Choose([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string CurrentDriverID = "");
}
