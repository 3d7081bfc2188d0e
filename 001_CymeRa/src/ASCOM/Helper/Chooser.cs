namespace ASCOM.Helper
{
    /// <summary>
    /// The coclass interface of the helper's chooser, with the identity of _Chooser.
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("AFCA6983-B844-41E4-8024-2D7F9BCEBA8C")]
    [global::System.Runtime.InteropServices.CoClass(typeof(object))]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute]
    [global::System.Runtime.InteropServices.ComImport]
    public interface Chooser : _Chooser
    {
    }
}
