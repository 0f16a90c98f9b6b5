using System.Runtime.InteropServices;

/// <summary>
/// Interop declarations for CTGetPdt.dll, which lists the products a software supports.
/// </summary>
public class CTGetPdtLibrary
{
    /// <summary>
    /// Every supported-software flag set: all products, so no product list is needed.
    /// </summary>
    public const ulong CTSSF_All = ulong.MaxValue;

    /// <summary>
    /// Fills the collection with the products of the given software flags. A filled collection goes
    /// back to CTReleaseSupportedProducts.
    /// </summary>
    [DllImport("CTGetPdt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern uint CTGetSupportedProducts(ulong ddwSupportedSoftwareFlag, ulong ddwReserved1, ulong ddwReserved2, ulong ddwReserved3, ref CTAudEpLibrary.CTPRODUCTIDINFOCOLLECTION pCTProductIDInfoCollection);

    [DllImport("CTGetPdt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern uint CTReleaseSupportedProducts(ref CTAudEpLibrary.CTPRODUCTIDINFOCOLLECTION pCTProductIDInfoCollection);
}
