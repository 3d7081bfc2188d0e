/*
 * Declares a creatable COM class, located by its Guid, whose extern members forward to the
 * dispatch members numbered by each DispId.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MaxIm
{
  [ComImport, Guid("6995C965-5416-11D4-9131-0060676644C1")]
  [TypeLibType(TypeLibTypeFlags.FCanCreate)]
  [ClassInterface(ClassInterfaceType.None)]
  public class DocumentsClass : IDocuments, Documents
  {
    /// <summary>
    /// Index is marshalled as a VARIANT, so any value a VARIANT can hold may be passed, and the
    /// element comes back as an IDispatch reference.
    /// </summary>
    [DispId(1)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    public virtual extern object Item([In, MarshalAs(UnmanagedType.Struct)] object Index);
    [DispId(2)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    public virtual extern int Count();
    [DispId(4)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.IUnknown)]
    public virtual extern object _NewEnum();
  }
}
