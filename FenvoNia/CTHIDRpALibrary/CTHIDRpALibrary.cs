using System;
using System.Runtime.InteropServices;
using System.Text;

// Interop declarations for the HID control object in CTHIDRpA.dll, created through CTIntrfu.dll.
// Every method returns an HRESULT; compare it with HRESULT.S_OK.
namespace CTHIDRpALibrary
{
    /// <summary>
    /// The methods are declared in vtable order after IUnknown. Do not reorder them.
    /// </summary>
    [ComImport, Guid("66DE3850-3DBF-4FD7-956F-3B0E0A5AD56C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICTHIDRpA
    {
        [PreserveSig]
        uint Initialize(uint dwFlagInterface, uint dwFlags);

        [PreserveSig]
        uint Shutdown(uint dwFlags);

        [PreserveSig]
        uint RegisterNotificationCallback([MarshalAs(UnmanagedType.FunctionPtr)] PFNCTHIDRPANOTIFYPROC pfnNotifyProc, IntPtr lparamUserData, uint dwFlags, IntPtr pvReserved, ref ushort pwCallbackRegisterHandle);

        [PreserveSig]
        uint UnregisterNotificationCallback(uint dwFlags);

        [PreserveSig]
        uint Open(ushort wVendorID, ushort wProductID, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszSerialNumber, ushort wInputReportLen, ushort wFeatureReportLen, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszDevicePath, ref int pOutputHandle, uint dwFlags);

        [PreserveSig]
        uint Close(uint dwFlags);

        [PreserveSig]
        uint GetProductString([MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpwszProductString, ulong ddwMaxLength, uint dwFlags);

        [PreserveSig]
        uint GetSupportedCommands(ref byte pbtRegister1, ref byte pbtRegister2, ref byte pbtRegister3, ref byte pbtRegister4, ref byte pbtRegister5, ref byte pbtRegister6, ref byte pbtRegister7, ref byte pbtRegister8, uint dwFlags);

        [PreserveSig]
        uint GetGeneralControlParam(GETGENERALCONTROL_Msg msgGetGeneralControl, IntPtr pvData, uint dwFlags);

        [PreserveSig]
        uint SetGeneralControlParam(SETGENERALCONTROL_Msg msgSetGeneralControl, IntPtr pvData, uint dwFlags);
    }

    /// <summary>
    /// Native code keeps this callback after registration; hold the delegate in a field until
    /// UnregisterNotificationCallback has returned.
    /// </summary>
    public delegate int PFNCTHIDRPANOTIFYPROC(CTHIDRPANOTIFYPROCMSG msgCTHIDRpANotifyProc, IntPtr lparamCTHIDRpANotifyProcData, IntPtr lparamUserData);

    public enum CTHIDRPANOTIFYPROCMSG : uint
    {
    }

    [Flags]
    public enum CTHIDRPA_INFC : uint
    {
        CTHIDRPA_INFC_AUTO_SELECT = 0x1,
        CTHIDRPA_INFC_SIO = 0x2,
        CTHIDRPA_SUPPORT_ONLY_SELECTED_EP = 0x4,
    }

    /// <summary>
    /// Bits of the fifth supported-command register.
    /// </summary>
    [Flags]
    public enum GENERALCONTROLSUPPORTED : byte
    {
        GENERALCONTROL_SPPORTED_WORD_2_XPLUS_MODE_ENABLE = 0x1,
        GENERALCONTROL_SPPORTED_WORD_2_XCONFIG_STRING = 0x2,
    }

    public enum GETGENERALCONTROL_Msg : uint
    {
        GetGeneraControl_XPLUS_MODE_ENABLE,
        GetGeneraControl_XCONFIG_STRING,
    }

    public enum SETGENERALCONTROL_Msg : uint
    {
        SetGeneraControl_XPLUS_MODE_ENABLE,
    }

    public struct CTHIDGENERALCONTROL_Data
    {
        public uint dwData1;
    }

    /// <summary>
    /// The buffer is held in-line: 256 UTF-16 characters, 512 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CTHIDGENERALCONTROL_String
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public char[] wszStringBuf1;
    }

    public struct GETDEVICECONTROLPARAM_GetFeatureMask
    {
    }

    public struct GETDEVICECONTROLPARAM_GetButton
    {
    }
}
