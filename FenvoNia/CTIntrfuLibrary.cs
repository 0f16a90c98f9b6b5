using System;
using System.Runtime.InteropServices;

/// <summary>
/// This enumeration/method combination provides a mechanism for locating desired interface(s) at COM version CTGetInterface / CTGetInterfaceEx functions in COM class library.  It is similar to CoCreateInstance, but unlike CoCreateInstance, this function would cause CTIntrfu.DLL to load the corresponding COM Class Library specified by the LibFile parameter.
/// </summary>
public class CTIntrfuLibrary
{

    //
    // Result codes that CTCreateInstanceEx may return
    //
    public enum CTINTRFCRESULT : uint
    {
        CTINTRFCRESULT_Success = 0, // Successful
        /// <summary>
        /// Members after Success take 1, 2, 3 and so on in declaration order, so NotLicensed is 16.
        /// The DLL hands back these raw numbers, so inserting or reordering a member shifts the
        /// meaning of every later code.
        /// </summary>
        CTINTRFCRESULT_CannotLoadLibrary, // Library cannot be loaded
        CTINTRFCRESULT_UnrecognizedLibrary, // Library cannot be recognized
        CTINTRFCRESULT_CannotCreateComponent, // Component object cannot be created
        CTINTRFCRESULT_CannotCreateInterface, // Interface of the component object cannot be created
        CTINTRFCRESULT_ComponentNotRegistered, // Component object is not registered in COM class library
        CTINTRFCRESULT_InvalidCLSID, // Component object specified is not recognized
        CTINTRFCRESULT_InvalidCLSIDString, // Component object string specified is not recognized
        CTINTRFCRESULT_InvalidObjectID, // Component object ID specified is not recognized
        CTINTRFCRESULT_InvalidObjectIDString, // Component object ID string specified is not recognized
        CTINTRFCRESULT_BufferTooSmall, // Internal buffer in the component object is too small to store the result
        CTINTRFCRESULT_OperationFailed, // Operation Failed
        CTINTRFCRESULT_BadParam, // Bad parameters or unsupported parameters
        CTINTRFCRESULT_CannotPerformRegistryOperations, // Unable to perform a registry operation
        CTINTRFCRESULT_AccessDenied, // Access Denied
        CTINTRFCRESULT_CannotPerformIniFileOperations, // Unable to perform an initialization file operation
        CTINTRFCRESULT_NotLicensed, // System is not licensed to use the feature
        /// <summary>
        /// All 32 bits set. The CTLoadRs.dll imports return int rather than this enum, so there the
        /// same code reads as -1.
        /// </summary>
        CTINTRFCRESULT_UnknownError = 0xFFFFFFFF,
    }; // CTINTRFCRESULT

    /// <summary>
    /// Cdecl and Unicode must match the DLL export; a wrong calling convention unbalances the stack
    /// in 32-bit processes. Success is 0, unlike HRESULT where S_FALSE also succeeds, so test for
    /// equality with CTINTRFCRESULT_Success. By COM rules an interface returned in ppv holds a
    /// reference the caller must release, for example with Marshal.Release, before
    /// CTFreeUnusedLibrariesEx can treat its library as unused.
    /// </summary>
    [DllImport("CTIntrfu.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTINTRFCRESULT CTCreateInstanceEx(
            [In] ref Guid rclsid, // class identifier
            [In] IntPtr lpUnknownOuter, // must be NULL when not used (some COM segments may not have this)
            [In] uint dwClsContext, // specifies the desired access to the resultant interface to be instantiated
            [In] ref Guid riid, // reference to the identifier of the desired interface at ppv
            [In, MarshalAs(UnmanagedType.LPWStr)] string lpcszCategoryExt,
            [In, MarshalAs(UnmanagedType.LPWStr)] string lpcszCategoryFileDir,
            [In, MarshalAs(UnmanagedType.LPWStr)] string lpcszLibFile, // class library to load
            [In, MarshalAs(UnmanagedType.LPWStr)] string lpcszSideBySideDirPath, // it can be NULL or "" if the specified class library does not use side-by-side feature
            ref IntPtr ppv); // interface point specified by the caller through iid.

    /// <summary>
    ///  Unload all the unused COM Libraries that are loaded by this process.
    /// This function should be called when a memory cleanup routine is performed.
    /// </summary>
    [DllImport("CTIntrfu.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern void CTFreeUnusedLibrariesEx();

};

/// <summary>
/// Return data type is 32 bits unsigned integer.
/// Check the code value using SUCCEEDED/FAILED macros to determine whether the COM member is success or not.
/// For failure cause, the code value can be further examined using HRESULT_CODE macro.
/// </summary>

public class HRESULT
{
    /// <summary>
    /// No Error.
    /// </summary>
    public static uint S_OK = 0;

    /// <summary>
    /// Successful but a true condition cannot be determined true or not.
    /// Returning S_FALSE instead of E_FALSE if method succeeded and the
    /// input / output parameters are good.
    ///
    /// e.g.<br />
    ///    if (pAsset->HaveAsset() == S_FALSE){}<br />
    /// </summary>
    public static uint S_FALSE = 1;

    /// <summary>
    /// Unknown failure, sometimes may be unrecoverable.
    /// </summary>
    public static uint E_FAIL = 0x80004005;

    /// Does not support the specified interface name / IID.
    public static uint E_NOINTERFACE = 0x80004002;

    /// <summary>
    /// Invalid handle reference.
    /// </summary>
    public static uint E_HANDLE = 0x80070006;

    /// <summary>
    /// One of the arguments passed is invalid
    /// </summary>
    public static uint E_INVALIDARG = 0x80070057;

    /// <summary>
    /// Not enough memory / cannot allocate memory.
    /// </summary>
    public static uint E_OUTOFMEMORY = 0x8007000E;

    /// <summary>
    ///  Requested operation not supported.  Returned usually from OLE/ COM
    ///  return code rather than the asset returned error.
    /// </summary>
    public static uint CO_E_NOT_SUPPORTED = 0x80004021;
}
