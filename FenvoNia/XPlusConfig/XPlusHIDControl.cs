/*
 * Drives one USB HID device, chosen by vendor ID, product ID and serial number, through a COM
 * interface created from a DLL in the application folder. The constructor does all the setup. It
 * creates the interface, then initializes it, registers a notification callback and opens the
 * device, and sets bHasInitialized only when all of these succeed. If opening fails, the interface
 * is released at once. Until setup succeeds, every public query returns false or an empty string.
 * Feature checks test bits in the capability bytes, while get and set calls pass a structure
 * through unmanaged memory. Uninitialize tears down in reverse order: unregister, close, shut
 * down, release.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using CTHIDRpALibrary;
using static CTAudEpLibrary;

namespace XPlusConfig
{
    public class XPlusHIDControl : FenvoNia.BaseControl
    {
        #region "CLSID and IID"
        /// <summary>
        /// Both GUID strings are parsed in CreateComObject; a malformed one throws there, the
        /// exception is caught and logged, and the control stays uninitialized.
        /// </summary>
        private const string Guid_CCTHIDRpA = "335871C5-0D55-4FF6-9CE9-F5A3479F1D1F";
        private const string Guid_ICTHIDRpA = "66DE3850-3DBF-4FD7-956F-3B0E0A5AD56C";
        /// <summary>
        /// The DLL is found by combining this name with the application's base directory, so it
        /// must sit beside the executable.
        /// </summary>
        private const string CTHIDRpA_DLL = "CTHIDRpA.dll";  //hard-code DLL name for register callback
        #endregion

        #region "Constructor"
        /// <summary>
        /// Setup failures are not thrown to the caller; they show up later as false or empty
        /// results from every public method.
        /// </summary>
        public XPlusHIDControl(CTPRODUCTIDINFO AProductInfo, string ADeviceSerialNumber, bool ADemoMode)
        {
            HWProductInfo = AProductInfo;
            DeviceSerialNumber = ADeviceSerialNumber;
            DemoMode = ADemoMode;
            // Kept in a field so the delegate stays reachable while native code holds it as a
            // callback; a local delegate could be garbage-collected while still registered.
            CTHIDRpANotifyProc = new PFNCTHIDRPANOTIFYPROC(OnCTHIDRpANotify);
            Util.PrintDebug("Create XPlusHIDControl: " + Util.GetDeviceID(HWProductInfo.infoProduct.infoProductUSB.dwVendorID, HWProductInfo.infoProduct.infoProductUSB.dwProductID));
            // Must run after the delegate is assigned, because InitializeHIDCtrl registers that
            // delegate during creation.
            CreateComObject(Guid_CCTHIDRpA, Guid_ICTHIDRpA);
        }

        /// <summary>
        /// Only logs; the COM interface is released by Uninitialize, not by the finalizer.
        /// </summary>
        ~XPlusHIDControl()
        {
            Util.PrintDebug("Release XPlusHIDControl: " + Util.GetDeviceID(HWProductInfo.infoProduct.infoProductUSB.dwVendorID, HWProductInfo.infoProduct.infoProductUSB.dwProductID));
        }

        /// <summary>
        /// A second call does nothing, because ReleaseComObject clears what it checks.
        /// </summary>
        public override void Uninitialize()
        {
            ReleaseComObject();
        }
        #endregion

        #region "Private Member Variables"
        /// <summary>
        /// Runtime wrapper over Ptr_Interface, non-null only between a successful create and
        /// ReleaseComObject.
        /// </summary>
        private ICTHIDRpA HIDCtrl = null;
        private string DeviceSerialNumber;
        private bool DemoMode;
        /// <summary>
        /// True only after the device opened; each public query checks it before touching HIDCtrl.
        /// </summary>
        private bool bHasInitialized = false;
        /// <summary>
        /// Raw pointer from CTCreateInstanceEx, holding its own reference that ReleaseComObject
        /// drops with Marshal.Release.
        /// </summary>
        private IntPtr Ptr_Interface = IntPtr.Zero;
        private PFNCTHIDRPANOTIFYPROC CTHIDRpANotifyProc;
        /// <summary>
        /// Passed as the user data on registration and never changed from zero in this class.
        /// </summary>
        private IntPtr lparamUserData = IntPtr.Zero;
        private GETDEVICECONTROLPARAM_GetFeatureMask FeatureMask = new GETDEVICECONTROLPARAM_GetFeatureMask();
        private GETDEVICECONTROLPARAM_GetButton ButtonIDMask = new GETDEVICECONTROLPARAM_GetButton();
        #endregion

        #region "COM functions"
        private void CreateComObject(string ACLSGUID, string AIGUID)
        {
            Util.PrintDebug("Create COM GUID: " + ACLSGUID);
            try
            {
                Guid ClassId = new Guid(ACLSGUID);
                Guid InterfaceId = new Guid(AIGUID);
                string DllPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, CTHIDRpA_DLL);

                // Ptr_Interface is set only when this returns CTINTRFCRESULT_Success. Otherwise HIDCtrl
                // stays null and bHasInitialized stays false.
                if (CTIntrfuLibrary.CTCreateInstanceEx(ref ClassId, System.IntPtr.Zero, 0, ref InterfaceId, null, null, DllPath, null, ref Ptr_Interface) == CTIntrfuLibrary.CTINTRFCRESULT.CTINTRFCRESULT_Success)
                {
                    // The wrapper takes its own reference, so the raw pointer still has to be
                    // released separately later.
                    HIDCtrl = (CTHIDRpALibrary.ICTHIDRpA)System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(Ptr_Interface);
                    if (InitializeHIDCtrl(HWProductInfo.infoProduct.infoProductUSB.dwVendorID, HWProductInfo.infoProduct.infoProductUSB.dwProductID, DeviceSerialNumber))
                    {
                        bHasInitialized = true;
                    }
                    else
                    {
                        // Opening failed, so the half-set-up interface is torn down here rather
                        // than kept with bHasInitialized false.
                        ReleaseComObject();
                    }
                }
            }
            catch (Exception ex)
            {
                Util.PrintDebug("COM initialization fail: " + ex.Message);
            }
        }

        private void ReleaseComObject()
        {
            Util.PrintDebug("Release COM: " + Guid_CCTHIDRpA);
            // Nothing is released unless an interface was created; a failed open releases it too.
            if (bHasInitialized || Ptr_Interface != IntPtr.Zero)
            {
                if (Ptr_Interface != IntPtr.Zero)
                {
                    if (HIDCtrl != null)
                    {
                        // Every teardown call passes flag 0; the callback is unregistered before
                        // the device is closed and shut down.
                        System.UInt32 flags = 0;
                        HIDCtrl.UnregisterNotificationCallback(flags);
                        HIDCtrl.Close(flags);
                        HIDCtrl.Shutdown(flags);
                        HIDCtrl = null;
                    }

                    // Zeroing the pointer after release makes a repeated ReleaseComObject skip
                    // this block.
                    System.Runtime.InteropServices.Marshal.Release(Ptr_Interface);
                    Ptr_Interface = IntPtr.Zero;
                }
                CTIntrfuLibrary.CTFreeUnusedLibrariesEx();
                bHasInitialized = false;
            }
        }
        #endregion

        #region "CTHIDRpA functions"
        /// <summary>
        /// Calls Initialize, RegisterNotificationCallback and Open in that order, each only if the
        /// one before returned S_OK. It returns true only when Open succeeds, and false on any
        /// earlier failure or on an exception.
        /// </summary>
        private bool InitializeHIDCtrl(uint AVenderID, uint AProductID, string ADeviceSerialNumber)
        {
            bool bOpened = false;
            const uint flags = 0;
            int ppOutputHandle = 0;
            ushort InputReportLen = 0;           // Specify the size of the input report buffer 
            ushort FeatureReportLen = 0;         // Specify the size of the feature report buffer 
            try
            {
                if (HIDCtrl.Initialize((uint)(CTHIDRPA_INFC.CTHIDRPA_INFC_AUTO_SELECT | CTHIDRPA_INFC.CTHIDRPA_INFC_SIO | CTHIDRPA_INFC.CTHIDRPA_SUPPORT_ONLY_SELECTED_EP), flags) == HRESULT.S_OK)
                {
                    // The handle written here is not kept; unregistering later passes only flags.
                    ushort pwCallbackRegisterHandle = 0;
                    if (HIDCtrl.RegisterNotificationCallback(CTHIDRpANotifyProc, lparamUserData, flags, System.IntPtr.Zero, ref pwCallbackRegisterHandle) == HRESULT.S_OK)
                    {
                        // "_" becomes an empty serial, e.g. "_" is sent as "". Any other value,
                        // including "", passes unchanged.
                        if (ADeviceSerialNumber == "_")
                        {
                            ADeviceSerialNumber = "";
                        }

                        // The IDs are narrowed from uint to UInt16. In an unchecked context the
                        // high bits are dropped, e.g. 0x10041 becomes 0x0041.
                        bOpened = (HIDCtrl.Open((UInt16)AVenderID, (UInt16)AProductID, ADeviceSerialNumber, InputReportLen, FeatureReportLen, null, ref ppOutputHandle, flags) == HRESULT.S_OK);
                        Util.PrintDebug("HIDCtrl.Open result: " + bOpened.ToString());
                    }
                }
                else
                {
                    Util.PrintDebug("HIDCtrl.Initialize failed");
                }
            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
            }
            return bOpened;
        }

        /// <summary>
        /// Returns "" when the device is not open, when the call fails, or when it throws.
        /// Otherwise it returns what the device wrote into the buffer.
        /// </summary>
        public override string GetProductName()
        {
            if (bHasInitialized == false)
            {
                return "";
            }

            string ProductName = "";
            StringBuilder sz = new StringBuilder(255);
            // The builder's capacity of 255 is passed as the buffer limit, so the native call
            // cannot be told the buffer is larger than it is.
            ulong sz_max = (ulong)sz.Capacity;

            try
            {
                if (HIDCtrl.GetProductString(sz, sz_max, 0) == HRESULT.S_OK)
                {
                    ProductName = sz.ToString();
                }
            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
            }

            return ProductName;
        }

        /// <summary>
        /// Returns true only when the capability read succeeds and the fifth capability byte has at
        /// least one bit of the XPlus mode flag set.
        /// </summary>
        public bool IsXPlusModeSupported()
        {
            if (bHasInitialized == false)
            {
                return false;
            }

            bool ret = false;
            UInt32 Supported1 = 0;
            UInt32 Supported2 = 0;
            UInt32 Supported3 = 0;
            UInt32 Supported4 = 0;
            UInt32 Supported5 = 0;

            if (GetSupportedCommands(ref Supported1, ref Supported2, ref Supported3, ref Supported4, ref Supported5))
            {
                if ((Supported5 & (UInt32)GENERALCONTROLSUPPORTED.GENERALCONTROL_SPPORTED_WORD_2_XPLUS_MODE_ENABLE) > 0)
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns whether the read succeeded. AEnable is written only on success, and any nonzero
        /// dwData1 counts as enabled, e.g. 2 gives true.
        /// </summary>
        public bool GetXPlusMode(ref bool AEnable)
        {
            if (bHasInitialized == false)
            {
                return false;
            }

            GETGENERALCONTROL_Msg pGetGeneralControl = GETGENERALCONTROL_Msg.GetGeneraControl_XPLUS_MODE_ENABLE;
            CTHIDGENERALCONTROL_Data AData = new CTHIDGENERALCONTROL_Data();

            bool result = GetGeneralControlParam(pGetGeneralControl, ref AData);

            if (result)
            {
                AEnable = AData.dwData1 != 0;
            }

            return result;
        }

        /// <summary>
        /// Sends dwData1 as 1 or 0 and leaves the structure's other fields at their defaults; the
        /// result is whether the device accepted the call.
        /// </summary>
        public bool SetXPlusMode(bool bEnable)
        {
            if (bHasInitialized == false)
            {
                return false;
            }

            SETGENERALCONTROL_Msg pSetGeneralControl = SETGENERALCONTROL_Msg.SetGeneraControl_XPLUS_MODE_ENABLE;
            CTHIDGENERALCONTROL_Data AData = new CTHIDGENERALCONTROL_Data();
            AData.dwData1 = (uint)(bEnable ? 1 : 0);

            bool result = SetGeneralControlParam(pSetGeneralControl, AData);

            return result;
        }

        /// <summary>
        /// Same check as IsXPlusModeSupported, using the config-string flag in the fifth capability
        /// byte.
        /// </summary>
        public bool IsXPlusConfigStringSupported()
        {
            if (bHasInitialized == false)
            {
                return false;
            }

            bool ret = false;
            UInt32 Supported1 = 0;
            UInt32 Supported2 = 0;
            UInt32 Supported3 = 0;
            UInt32 Supported4 = 0;
            UInt32 Supported5 = 0;

            if (GetSupportedCommands(ref Supported1, ref Supported2, ref Supported3, ref Supported4, ref Supported5))
            {
                if ((Supported5 & (UInt32)GENERALCONTROLSUPPORTED.GENERALCONTROL_SPPORTED_WORD_2_XCONFIG_STRING) > 0)
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// On success, the buffer is cut at the first NUL and trimmed. On failure,
        /// AXPlusConfigString keeps the caller's value.
        /// </summary>
        public bool GetXPlusConfigString(ref string AXPlusConfigString)
        {
            if (bHasInitialized == false)
            {
                return false;
            }

            GETGENERALCONTROL_Msg pGetGeneralControl = GETGENERALCONTROL_Msg.GetGeneraControl_XCONFIG_STRING;
            CTHIDGENERALCONTROL_String AData = new CTHIDGENERALCONTROL_String();
            
            bool result = GetGeneralControlParamString(pGetGeneralControl, ref AData);

            if (result)
            {
                AXPlusConfigString = ConvertCharArrayToStr(AData.wszStringBuf1);
            }

            return result;
        }
        #endregion

        #region "HID Helper methods"
        /// <summary>
        /// Copies chars up to the first '\0' or the end of the array, then trims whitespace at both
        /// ends, e.g. {' ','A','B',' ','\0','X'} gives "AB".
        /// </summary>
        private string ConvertCharArrayToStr(char[] ACharArray)
        {
            string ret = "";
            foreach (var c in ACharArray)
            {
                if (c == 0) break;
                ret = ret + c;
            }
            return ret.Trim();  //It is suggested to remove extra spaces
        }

        /// <summary>
        /// Reads eight capability bytes and copies the first five into the outputs, widened to
        /// UInt32; the last three are dropped. The outputs stay unchanged when the call fails or
        /// throws.
        /// </summary>
        private bool GetSupportedCommands(ref UInt32 SupportedA, ref UInt32 SupportedB, ref UInt32 SupportedC, ref UInt32 SupportedD, ref UInt32 SupportedE)
        {
            bool ret = false;
            const uint flags = 0;
            byte pbtRegister1 = 0;
            byte pbtRegister2 = 0;
            byte pbtRegister3 = 0;
            byte pbtRegister4 = 0;
            byte pbtRegister5 = 0;
            byte pbtRegister6 = 0;
            byte pbtRegister7 = 0;
            byte pbtRegister8 = 0;

            try
            {
                if (HIDCtrl.GetSupportedCommands(ref pbtRegister1, ref pbtRegister2, ref pbtRegister3, ref pbtRegister4, ref pbtRegister5, ref pbtRegister6, ref pbtRegister7, ref pbtRegister8, flags) == HRESULT.S_OK)
                {
                    SupportedA = pbtRegister1;
                    SupportedB = pbtRegister2;
                    SupportedC = pbtRegister3;
                    SupportedD = pbtRegister4;
                    SupportedE = pbtRegister5;
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// Allocates an unmanaged buffer the size of the structure, lets the device fill it, and
        /// copies it back into AData only on S_OK. The catch swallows exceptions, so the
        /// FreeHGlobal after the try still runs when the call throws.
        /// </summary>
        private bool GetGeneralControlParam(GETGENERALCONTROL_Msg ACommand, ref CTHIDGENERALCONTROL_Data AData)
        {
            IntPtr pDestNonMgData = Marshal.AllocHGlobal(Marshal.SizeOf(AData));
            const uint flags = 0;
            bool ret = false;

            try
            {
                ret = (HIDCtrl.GetGeneralControlParam(ACommand, pDestNonMgData, flags) == HRESULT.S_OK);
                if (ret)
                {
                    AData = (CTHIDGENERALCONTROL_Data)Marshal.PtrToStructure(pDestNonMgData, typeof(CTHIDGENERALCONTROL_Data));
                }
            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
            }

            Marshal.FreeHGlobal(pDestNonMgData);

            return ret;
        }

        private bool SetGeneralControlParam(SETGENERALCONTROL_Msg ACommand, CTHIDGENERALCONTROL_Data AData)
        {
            // The input is copied into unmanaged memory before the call.
            IntPtr pDestNonMgData = Marshal.AllocHGlobal(Marshal.SizeOf(AData));
            // false is passed because the freshly allocated buffer holds no earlier structure that
            // would need freeing.
            Marshal.StructureToPtr(AData, pDestNonMgData, false);
            const uint flags = 0;
            bool ret = false;

            try
            {
                ret = (HIDCtrl.SetGeneralControlParam(ACommand, pDestNonMgData, flags) == HRESULT.S_OK);
            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
            }

            Marshal.FreeHGlobal(pDestNonMgData);

            return ret;
        }

        /// <summary>
        /// Same pattern as GetGeneralControlParam, but the buffer is sized from the string
        /// structure, and that is the type read back.
        /// </summary>
        private bool GetGeneralControlParamString(GETGENERALCONTROL_Msg ACommand, ref CTHIDGENERALCONTROL_String AData)
        {
            IntPtr pDestNonMgData = Marshal.AllocHGlobal(Marshal.SizeOf(AData));
            const uint flags = 0;
            bool ret = false;

            try
            {
                // The same COM method serves both structure types; only the buffer size and the
                // type read back differ.
                ret = (HIDCtrl.GetGeneralControlParam(ACommand, pDestNonMgData, flags) == HRESULT.S_OK);
                if (ret)
                {
                    AData = (CTHIDGENERALCONTROL_String)Marshal.PtrToStructure(pDestNonMgData, typeof(CTHIDGENERALCONTROL_String));
                }
            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.Message);
            }

            Marshal.FreeHGlobal(pDestNonMgData);

            return ret;
        }
        #endregion

        #region "CTHIDRpAInterface Notification"
        /// <summary>
        /// Called from native code for each notification; it only logs the message kind and returns
        /// 0, ignoring both data pointers.
        /// </summary>
        private int OnCTHIDRpANotify(CTHIDRPANOTIFYPROCMSG msgCTHIDRpANotifyProc, IntPtr lparamCTHIDRpANotifyProcData, IntPtr lparamUserData)
        {
            Util.PrintDebug(msgCTHIDRpANotifyProc.ToString());
            return 0;
        }
        #endregion
    }
}
