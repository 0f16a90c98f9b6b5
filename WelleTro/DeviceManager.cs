/*
 * Tracks which audio adapter the application controls, creates a device-control object for it, and
 * passes feature reads, feature writes and usage tracking through that object. The constructor
 * registers a native notification callback. Each notification is copied and queued onto the
 * application dispatcher, where an endpoint state change either updates the current device's
 * endpoint list or marks the cached adapter list stale and raises an event. Selecting a device
 * runs a fixed chain: release the old control, store the device info, load its endpoints, read
 * product info from the first endpoint, then bind a new control. Demo mode lets the support
 * checks, GetFeatureRange and the bool, uint, float and list getters report success without a
 * control, while every setter needs a bound control.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using CTCmLib;

namespace WelleTro
{
    /// <summary>
    /// Holds the current device state in private fields and reports changes through two events.
    /// Every path that rebuilds the device goes through the private InitializeCurrentDevice
    /// overload, so that overload is the single place where DeviceCtrl is replaced.
    /// </summary>
    public class DeviceManager
    {
        /// <summary>
        /// Passed to DeviceCtrl.CheckVersion in CreateDeviceControl; if that check fails the
        /// control is released and HasDevice stays false.
        /// </summary>
        private int CTDCVersion = 65536;
        /// <summary>
        /// When true, the support checks, GetFeatureRange and the bool, uint, float and list
        /// getters return true even with no bound control. It is cleared by RevokeDemoMode whenever
        /// a saved adapter is found.
        /// </summary>
        private bool DemoModeEnabled = false;
        /// <summary>
        /// Only read by IsDemoModeSupported; no shown code assigns it.
        /// </summary>
        private bool DemoModeSupported = true;
        /// <summary>
        /// Starts false and changes only through InitializeDeviceControlPermission or
        /// UpdateDeviceControlPermission.
        /// </summary>
        private bool DeviceControlPermitted = false;
        /// <summary>
        /// Null whenever no supported device is bound. Every feature call checks it for null first,
        /// so a null control means "not available" rather than an exception.
        /// </summary>
        private FenvoNia.CTDeviceControl DeviceCtrl;
        /// <summary>
        /// A default StDeviceInfo stands for "no current device"; the code tests for that with
        /// Equals(new StDeviceInfo()).
        /// </summary>
        private StDeviceInfo CurrentDeviceInfo = new StDeviceInfo();
        /// <summary>
        /// Filled by InitializeEndpointList. Its first entry supplies the endpoint ID for product
        /// info, and the state of each entry decides whether the device still counts as connected.
        /// </summary>
        private List<CTAudEpLibrary.CTAUDENDPOINT> CurrentEndpointList = new List<CTAudEpLibrary.CTAUDENDPOINT>();
        /// <summary>
        /// Left at its default value when there are no endpoints or when product info is not read.
        /// CreateDeviceControl treats the default value as "nothing to bind".
        /// </summary>
        private CTAudEpLibrary.CTPRODUCTIDINFO CurrentProductInfo = new CTAudEpLibrary.CTPRODUCTIDINFO();
        private string CurrentDeviceSerialNumber = "";
        /// <summary>
        /// A lazily filled cache of adapters, rebuilt only after SupportedAudAdapterInitialized has
        /// been cleared.
        /// </summary>
        private List<CTAudEpLibrary.CTAUDADAPTER> SupportedAudAdapterList = new List<CTAudEpLibrary.CTAUDADAPTER>();

        /// <summary>
        /// Set true only when InitializeCurrentDevice finds a saved adapter. While it is false, the
        /// next InitializeCurrentDevice call retries the lookup.
        /// </summary>
        private bool HasInitialized = false;
        /// <summary>
        /// Cleared by HandleDeviceStateChanged so that the next GetSupportedDeviceList queries the
        /// adapters again.
        /// </summary>
        private bool SupportedAudAdapterInitialized = false;
        /// <summary>
        /// Stays IntPtr.Zero when registration fails, which also tells the finalizer to skip
        /// unregistering.
        /// </summary>
        private IntPtr DeviceChangedNotifyHandle = IntPtr.Zero;
        /// <summary>
        /// Set by CheckReinitializeCurrentDevice when the device disconnects while monitoring is
        /// off. The DeviceStatusMonitoring setter consumes it, and InitializeCurrentDevice clears
        /// it.
        /// </summary>
        private bool DelayDeviceInit = false;
        /// <summary>
        /// The force flag to use for the deferred initialization. It is computed at deferral time
        /// from the product info of the device that just disconnected.
        /// </summary>
        private bool ForceInitDevice = false;

        // Public events
        public delegate void DeviceManagerStatusChangedEvent(DeviceManagerStatusID AStatusID);
        /// <summary>
        /// Raised synchronously from NotifyDeviceManagerStatusChanged, on whatever thread made the
        /// triggering call.
        /// </summary>
        public event DeviceManagerStatusChangedEvent DeviceManagerStatusChanged;
        public delegate void DeviceManagerFeatureChangedEvent(FenvoNia.DeviceControlFeatureChangedID AChangedID,
                                                              FenvoNia.MainFeatureID AMainFeatureID,
                                                              FenvoNia.FeatureID AFeatureID);
        /// <summary>
        /// Raised for feature changes from the device control, except RestoreDefault and
        /// ControlPermissionEnable, which are turned into status events instead.
        /// </summary>
        public event DeviceManagerFeatureChangedEvent FeatureStatusChanged;

        /// <summary>
        /// Defaults to true, so a disconnect normally triggers an immediate re-initialization.
        /// </summary>
        private bool _DeviceStatusMonitoring = true;

        public bool DeviceStatusMonitoring
        {
            get
            {
                return _DeviceStatusMonitoring;
            }
            set
            {
                // Assigning any value, true or false, runs a deferred initialization if one is
                // pending. The deferred call uses the force flag saved when the disconnect was
                // seen.
                Util.PrintDebug("DeviceStatusMonitoring: " + value.ToString());
                this._DeviceStatusMonitoring = value;
                if (DelayDeviceInit)
                {
                    InitializeCurrentDevice(ForceInitDevice);
                }
            }
        }

        // Public constructor and destructor functions
        public DeviceManager()
        {
            // The delegate is stored in a field so it stays reachable from managed code while
            // native code holds it. If registration does not return success, the handle is reset
            // to zero and no notifications are expected.
            DeviceChangedNotifyProc = new CTAudEpLibrary.PFNCTREGISTERNOTIFYPROC(OnDeviceChangedNotifyCallback);
            if (CTAudEpLibrary.CTRegisterNotificationCallback(DeviceChangedNotifyProc, 0, ref DeviceChangedNotifyHandle) != CTAudEpLibrary.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
            {
                DeviceChangedNotifyHandle = IntPtr.Zero;
            }

        }

        ~DeviceManager()
        {
            // This runs on the finalizer thread. It only unregisters when the constructor's
            // registration succeeded; a failed unregister is logged and the handle is kept.
            if (DeviceChangedNotifyHandle != IntPtr.Zero)
            {
                if (CTAudEpLibrary.CTUnregisterNotificationCallback(DeviceChangedNotifyHandle) == CTAudEpLibrary.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                {
                    DeviceChangedNotifyHandle = IntPtr.Zero;
                }
                else
                {
                    Util.PrintDebug("Error: DM - Unregister Device Changed Notification Callback");
                }
            }
        }


        // Initialization of Device Manager
        public bool IsInitialized()
        {
            // True only after a saved adapter was found and applied. It becomes false again on
            // Uninitialize or when every current endpoint goes inactive.
            return HasInitialized;
        }


        // Devices notification
        private CTAudEpLibrary.PFNCTREGISTERNOTIFYPROC DeviceChangedNotifyProc;

        private CTAudEpLibrary.CTAUDENDPOINTRESULT OnDeviceChangedNotifyCallback(CTAudEpLibrary.CTREGISTERNOTIFYPROCMSG msgCTRegisterNotifyProc, Int32 lparamCTRegisterNotifyProcData, Int32 lparamUserData)
        {
            // The native data pointer is copied into a managed struct here, before the call
            // returns, so the queued handler works on the copy and never reads the pointer later.
            CTAudEpLibrary.CTREGISTERNOTIFYPROC_DATA AData = (CTAudEpLibrary.CTREGISTERNOTIFYPROC_DATA)Marshal.PtrToStructure((IntPtr)lparamCTRegisterNotifyProcData, typeof(CTAudEpLibrary.CTREGISTERNOTIFYPROC_DATA));

            // BeginInvoke only queues the handler, so device handling runs later on the
            // application's dispatcher thread and the native caller always gets success back at
            // once.
            App.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new AudEpUtil.AudEpDeviceChangedNotifyProc(HandleDeviceChangedNotifyCallback), msgCTRegisterNotifyProc, AData);

            return CTAudEpLibrary.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        private void HandleDeviceChangedNotifyCallback(CTAudEpLibrary.CTREGISTERNOTIFYPROCMSG ANotifyProcMsg, CTAudEpLibrary.CTREGISTERNOTIFYPROC_DATA AData)
        {
            // Adapter-request start and done messages are dropped before the null check, because
            // they are not tied to an endpoint.
            if ((ANotifyProcMsg == CTAudEpLibrary.CTREGISTERNOTIFYPROCMSG.CTREGISTERNOTIFYPROCMSG_REQEUSTINGNEWADAPTERSTART) ||
                (ANotifyProcMsg == CTAudEpLibrary.CTREGISTERNOTIFYPROCMSG.CTREGISTERNOTIFYPROCMSG_REQEUSTINGNEWADAPTERDONE))
            {
                return;
            }
            // Every remaining message needs an endpoint ID; without one, nothing is handled or
            // logged beyond this line.
            if (AData.lpcwszAudEndpointID == null)
            {
                Util.PrintDebug("HandleDeviceChangedNotifyCallback: Endpoint ID is null");
                return;
            }
            Util.PrintDebug("DM - Start Handle Device Changed Notify Callback");
            string ADeviceID = AData.lpcwszAudEndpointID;

            // Only a state change alters any state. Default-device, added and removed messages are
            // only logged.
            switch (ANotifyProcMsg)
            {
                case CTAudEpLibrary.CTREGISTERNOTIFYPROCMSG.CTREGISTERNOTIFYPROCMSG_DefaultDeviceChanged:
                    Util.PrintDebug("Default Device Changed:" + ADeviceID);
                    break;

                case CTAudEpLibrary.CTREGISTERNOTIFYPROCMSG.CTREGISTERNOTIFYPROCMSG_DeviceAdded:
                    Util.PrintDebug("Device Added:" + ADeviceID);
                    break;

                case CTAudEpLibrary.CTREGISTERNOTIFYPROCMSG.CTREGISTERNOTIFYPROCMSG_DeviceRemoved:
                    Util.PrintDebug("Device Removed:" + ADeviceID);
                    break;

                case CTAudEpLibrary.CTREGISTERNOTIFYPROCMSG.CTREGISTERNOTIFYPROCMSG_DeviceStateChanged:
                    Util.PrintDebug("Device State Changed:" + ADeviceID);
                    HandleDeviceStateChanged(ADeviceID, AData.stateAudEndpoint);
                    break;
            }
            Util.PrintDebug("DM - Finish Handle Device Changed Notify Callback");
        }

        private void HandleDeviceStateChanged(string AEndpointID, CTAudEpLibrary.CTAUDENDPOINTSTATE AEndpointState)
        {
            // A false result means the change did not stay within the current device: either the
            // endpoint belongs to another device, or the current device was re-initialized. In
            // both cases the adapter cache is marked stale and listeners are told to refresh the
            // device list. Example: a state change for an endpoint not in CurrentEndpointList
            // returns false, so SupportedDeviceListChanged is raised.
            if (!UpdateCurrentDeviceEndpointStatus(AEndpointID, AEndpointState))
            {
                SupportedAudAdapterInitialized = false;
                NotifyDeviceManagerStatusChanged(DeviceManagerStatusID.SupportedDeviceListChanged);
            }
        }

        // Control functions
        private void NotifyDeviceManagerStatusChanged(DeviceManagerStatusID AStatusID)
        {
            // The null check keeps this a no-op when nobody has subscribed.
            if (DeviceManagerStatusChanged != null)
            {
                DeviceManagerStatusChanged(AStatusID);
            }
        }

        public void Uninitialize()
        {
            // Resets to the empty device without forcing. If no device is current, this triggers
            // no CurrentDeviceChanged event. The native callback registration stays active.
            if (HasInitialized)
            {
                ResetCurrentDevice(false);
                HasInitialized = false;
            }
        }

        public bool IsDemoModeSupported()
        {
            return DemoModeSupported;
        }

        public bool IsDemoModeEnabled()
        {
            return DemoModeEnabled;
        }

        public void EnableDemoMode(bool AEnable)
        {
            DemoModeEnabled = AEnable;
        }

        public bool HasDevice()
        {
            // True only when a control was created and bound. A selected device whose binding
            // failed still reports false.
            return (DeviceCtrl != null);
        }

        private void RevokeDemoMode()
        {
            // Called when a saved adapter is applied, so a real device always replaces demo
            // behaviour.
            DemoModeEnabled = false;
        }

        public void InitializeCurrentDevice(bool AForceInitialize)
        {
            // Both deferral flags are cleared on entry, even when the body below is skipped, so a
            // pending deferred initialization is dropped once this method runs.
            DelayDeviceInit = false;
            ForceInitDevice = false;
            // Without a force, a manager that is already initialized does nothing, even if the
            // saved adapter has changed since.
            if (!HasInitialized || AForceInitialize)
            {
                CTAudEpLibrary.CTAUDADAPTER SelectedAudAdapter = new CTAudEpLibrary.CTAUDADAPTER();
                CTAudEpLibrary.CTAUDENDPOINTCOLLECTION EndpointCollection = new CTAudEpLibrary.CTAUDENDPOINTCOLLECTION();
                EndpointCollection.dwSizePerArrayElement = (uint)Marshal.SizeOf(typeof(CTAudEpLibrary.CTAUDENDPOINT));

                // Get the last selected adapter
                if (AudEpUtil.GetLastAudioAdapter(App.AppID, ref SelectedAudAdapter))
                {
                    RevokeDemoMode();
                    // Adapters are identified by their friendly name, which is used both as
                    // DeviceID and as DisplayName, the same way GetSupportedDeviceList builds its
                    // entries.
                    InitializeCurrentDevice(new StDeviceInfo() { DeviceID = SelectedAudAdapter.lpwszFriendlyName, DisplayName = SelectedAudAdapter.lpwszFriendlyName }, AForceInitialize);
                    HasInitialized = true;
                }
                else
                {
                    // With no saved adapter, the manager falls back to the empty device, and
                    // HasInitialized stays false so a later call can try again.
                    ResetCurrentDevice(AForceInitialize);
                }
            }
        }

        private void InitializeCurrentDevice(StDeviceInfo ADeviceInfo, bool AForceInitialize)
        {
            // Only DeviceID is compared, so the same adapter with a different DisplayName is
            // treated as unchanged. Example: switching from an empty device to a saved adapter
            // runs the full chain, while reapplying the same adapter without a force only logs.
            if ((CurrentDeviceInfo.DeviceID != ADeviceInfo.DeviceID) || AForceInitialize)
            {
                if (AForceInitialize)
                {
                    Util.PrintDebug("Force Initialize");
                }

                // The old control is released before CurrentDeviceInfo changes, so its handler is
                // detached and its permission write goes to the old device.
                ReleaseDeviceControl();
                CurrentDeviceInfo = ADeviceInfo;
                Util.PrintDebug("Current Device ID: " + CurrentDeviceInfo.DeviceID);
                // The order matters: product info is read from the first endpoint of the list
                // built here, and CreateDeviceControl needs both the product info and the endpoint
                // list.
                InitializeEndpointList();
                InitializeProductInfo();
                CreateDeviceControl();
                // Raised even when no control could be created, so listeners learn about the
                // switch and can check HasDevice.
                NotifyDeviceManagerStatusChanged(DeviceManagerStatusID.CurrentDeviceChanged);
            }
            else
            {
                Util.PrintDebug("Same endpoints");
            }
        }

        private void ResetCurrentDevice(bool AForceInitialize)
        {
            // A default StDeviceInfo makes InitializeEndpointList skip the query, which leaves
            // product info at its default and CreateDeviceControl returning early.
            InitializeCurrentDevice(new StDeviceInfo(), AForceInitialize);
        }

        private void ReleaseDeviceControl()
        {
            if (DeviceCtrl != null)
            {
                // Device control permission is switched off on the device while the control is
                // still bound, then the handler is detached and the control uninitialized.
                DeviceCtrl.SetFeatureValue(FenvoNia.FeatureID.ControlPermissionEnable, false);
                // Removing a new delegate instance works because C# delegate equality compares
                // target and method. Removing a handler that was never attached, as after a failed
                // bind, is a no-op.
                DeviceCtrl.DeviceControlFeatureChanged -= new FenvoNia.DeviceControlFeatureChangedEvent(OnDeviceControlFeatureChanged);
                DeviceCtrl.Uninitialize();
                DeviceCtrl = null;
            }
        }

        public StDeviceInfo GetCurrentDevice()
        {
            return CurrentDeviceInfo;
        }

        public void SetCurrentDevice(StDeviceInfo ADeviceInfo)
        {
            // The device is switched only when the selection is saved through
            // AudEpUtil.SetAudioAdapter. The switch is not forced and does not set HasInitialized.
            if (AudEpUtil.SetAudioAdapter(App.AppID, ADeviceInfo.DeviceID))
            {
                InitializeCurrentDevice(ADeviceInfo, false);
            }
        }

        private bool UpdateSupportedAudAdapterList()
        {
            // The adapter list is queried only when the cache has been marked stale. The flag is
            // set before the query, so an empty result is also cached until the next state change.
            if (!SupportedAudAdapterInitialized)
            {
                SupportedAudAdapterInitialized = true;
                SupportedAudAdapterList.Clear();
                AudEpUtil.GetSupportedAdapterList(SupportedAudAdapterList);
            }
            return (SupportedAudAdapterList.Count > 0);
        }

        public bool GetSupportedDeviceList(List<StDeviceInfo> ADeviceInfoList, bool ASorted)
        {
            // The caller's list is always cleared first, so on failure it comes back empty rather
            // than keeping older contents.
            ADeviceInfoList.Clear();
            if (UpdateSupportedAudAdapterList())
            {
                for (int i = 0; i < SupportedAudAdapterList.Count; i++)
                {
                    StDeviceInfo ADevInfo = new StDeviceInfo();
                    ADevInfo.DeviceID = SupportedAudAdapterList[i].lpwszFriendlyName;
                    ADevInfo.DisplayName = SupportedAudAdapterList[i].lpwszFriendlyName;
                    ADeviceInfoList.Add(ADevInfo);
                }
            }

            // Sort list content
            if (ASorted)
            {
                // Sorting runs on whatever was collected, including an empty list, and uses
                // DeviceInfoComparisonFunction.
                ADeviceInfoList.Sort(DeviceInfoComparisonFunction);
            }

            return (ADeviceInfoList.Count > 0);
        }

        private int DeviceInfoComparisonFunction(StDeviceInfo item1, StDeviceInfo item2)
        {
            // Ordering is delegated entirely to Util.CompareAlphanumericTo on DisplayName.
            return Util.CompareAlphanumericTo(item1.DisplayName, item2.DisplayName);
        }

        private void InitializeProductInfo()
        {
            CTAudEpLibrary.CTPRODUCTIDINFO AProductInfo = new CTAudEpLibrary.CTPRODUCTIDINFO();
            string ASerialNumber = "";
            // Product info comes from the first endpoint only. With no endpoints, both values stay
            // at their defaults, which later prevents a control from being created.
            if (CurrentEndpointList.Count > 0)
            {
                Boolean ASkipCryptoServices = false;
                // ASkipCryptoServices is passed as false. The locals are stored below whether or
                // not this call succeeds.
                if (CTAudEpLibrary.CTGetProductIDInfoOfAudioEndpoint(CurrentEndpointList[0].lpwszID, ASkipCryptoServices, ref AProductInfo, ref ASerialNumber) == CTAudEpLibrary.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
                {
                    Util.PrintDebug("Device serial number: " + ASerialNumber);
                }
                else
                {
                    Util.PrintDebug("Fail to get product info");
                }
            }
            CurrentProductInfo = AProductInfo;
            CurrentDeviceSerialNumber = ASerialNumber;
        }

        private void InitializeEndpointList()
        {
            // The list is cleared first so that an empty device ends up with no endpoints.
            CurrentEndpointList.Clear();
            if (!CurrentDeviceInfo.Equals(new StDeviceInfo()))
            {
                // The unchecked block lets the constant -1 be converted to these enum types. The
                // query is limited to endpoints carrying the CTAUDMISC_SUPPORTDEVICECONTROL flag.
                unchecked
                {
                    AudEpUtil.GetEndpointList(CurrentDeviceInfo.DeviceID,
                                              CTAudEpLibrary.CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_All,
                                              (CTAudEpLibrary.CTAUDENDPOINTTYPE)(-1),
                                              (CTAudEpLibrary.CTAUDENDPOINTSTATE)(-1),
                                              CTAudEpLibrary.CTAUDMANUFACTURER.CTAUDMANUFACTURER_All,
                                              CTAudEpLibrary.CTAUDMISC.CTAUDMISC_SUPPORTDEVICECONTROL,
                                              CurrentEndpointList);
                }
            }
        }

        private bool UpdateCurrentDeviceEndpointStatus(string AEndpointID, CTAudEpLibrary.CTAUDENDPOINTSTATE AEndpointState)
        {
            bool AChanged = false;
            // With no current device, CurrentEndpointList is empty, so
            // CheckReinitializeCurrentDevice finds no active endpoint and re-initializes. In that
            // branch AChanged stays false, so the caller also refreshes the device list.
            if (CurrentDeviceInfo.Equals(new StDeviceInfo()))
            {
                // No current device, but there's a device being plugged in
                if (AEndpointState == CTAudEpLibrary.CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_Active)
                {
                    CheckReinitializeCurrentDevice();
                }
            }
            else
            {
                for (int i = 0; i < CurrentEndpointList.Count; i++)
                {
                    if (CurrentEndpointList[i].lpwszID == AEndpointID)
                    {
                        // The endpoint is a struct, so it is copied, changed and written back into
                        // the list. Changing the list element in place would not compile.
                        AChanged = true;
                        CTAudEpLibrary.CTAUDENDPOINT Endpoint = CurrentEndpointList[i];
                        Endpoint.stateCTAudEndpoint = AEndpointState;
                        CurrentEndpointList[i] = Endpoint;

                        // If it's just being unplugged, reinitialize the current device
                        if ((AEndpointState != CTAudEpLibrary.CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_Active) && CheckReinitializeCurrentDevice())
                        {
                            AChanged = false;
                        }
                        break;
                    }
                }
            }
            return AChanged;
        }

        private bool CheckReinitializeCurrentDevice()
        {
            bool AStillConnected = false;
            // The device counts as connected if any endpoint in the current list is Active.
            for (int i = 0; i < CurrentEndpointList.Count; i++)
            {
                if (CurrentEndpointList[i].stateCTAudEndpoint == CTAudEpLibrary.CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_Active)
                {
                    AStillConnected = true;
                    break;
                }
            }
            if (!AStillConnected)
            {
                // Clearing HasInitialized is what allows the unforced InitializeCurrentDevice call
                // to actually run.
                HasInitialized = false;
                if (_DeviceStatusMonitoring)
                {
                    // This re-reads the saved adapter. If one exists, the same device ID compares
                    // equal and only logs; if none exists, the manager falls back to the empty
                    // device.
                    InitializeCurrentDevice(false);
                }
                else
                {
                    // Forcing is requested only when the product info is set and its type is
                    // CTPRODUCTIDTYPE_MSUAM. That force later lets the same device ID be rebuilt
                    // instead of being skipped as unchanged.
                    ForceInitDevice = (!CurrentProductInfo.Equals(new CTAudEpLibrary.CTPRODUCTIDINFO()) && CurrentProductInfo.typeCTProductID == CTAudEpLibrary.CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_MSUAM);
                    DelayDeviceInit = true;
                }

            }
            // Returns true when the device was rebuilt or a rebuild was deferred.
            return !AStillConnected;
        }

        public string GetFirmwareVersion()
        {
            string retString = "";
            // Returns an empty string when the feature is unsupported or the read fails. Example:
            // in demo mode with no control, SupportFeatureID returns true, but the string getter
            // ignores demo mode and returns false, so the result is empty.
            if (SupportFeatureID(FenvoNia.FeatureID.FirmwareVersion))
            {
                string AValue = "";
                if (GetFeatureValue(FenvoNia.FeatureID.FirmwareVersion, ref AValue))
                {
                    retString = AValue;
                }
            }
            return retString;
        }

        private void CreateDeviceControl()
        {
            // A default product info means there are no endpoints or no product info, so
            // DeviceCtrl stays null.
            if (CurrentProductInfo.Equals(new CTAudEpLibrary.CTPRODUCTIDINFO()))
            {
                return;
            }
            try
            {
                string ProductIDHardware = CTCmLibUtil.GetHardwareID(CurrentProductInfo);
                Util.PrintDebug("Hardware ID: " + ProductIDHardware);

                DeviceCtrl = new FenvoNia.CTDeviceControl();

                Boolean Supported = false;
                // The version check and the hardware bind must both pass. The feature-changed
                // handler is attached only after a successful bind.
                if (DeviceCtrl.CheckVersion(CTDCVersion) &&
                    DeviceCtrl.BindHardware(CurrentProductInfo, CurrentDeviceSerialNumber, CurrentEndpointList, true) == FenvoNia.CTDCRetCode.RetCode_Success)
                {
                    DeviceCtrl.DeviceControlFeatureChanged += new FenvoNia.DeviceControlFeatureChangedEvent(OnDeviceControlFeatureChanged);
                    Supported = true;

                }

                if (Supported)
                {
                    string ProductName = DeviceCtrl.GetProductName();
                    // Falls back to the hardware ID string when the control reports no product
                    // name.
                    if (string.IsNullOrEmpty(ProductName))
                    {
                        ProductName = ProductIDHardware;
                    }
                    CTGoogleAnalytic.SendEvent(CTGoogleAnalytic.strGAUsage, CTGoogleAnalytic.strGAUSBConnection, ProductName, 0);
                }
                else
                {
                    Util.PrintDebug("Unsupported Device");
                    // On an unsupported device or any exception, the partly created control is
                    // released, which leaves DeviceCtrl null.
                    ReleaseDeviceControl();
                }
            }
            catch (Exception ex)
            {
                Util.PrintDebug(ex.ToString());
                ReleaseDeviceControl();
            }
        }

        public bool GetDeviceControlPermitted()
        {
            return DeviceControlPermitted;
        }

        private void OnDeviceControlFeatureChanged(FenvoNia.DeviceControlFeatureChangedID AChangedID, uint AFeatureID)
        {
            // The changed feature arrives as a uint and is cast to FeatureID to choose between a
            // refresh, a permission re-read and a plain forward.
            FenvoNia.FeatureID ChangedFeatureID = (FenvoNia.FeatureID)AFeatureID;
            if (ChangedFeatureID == FenvoNia.FeatureID.RestoreDefault)
            {
                HandleDeviceControlReset();
            }
            else if (ChangedFeatureID == FenvoNia.FeatureID.ControlPermissionEnable)
            {
                // The permission is re-read from the device with notification on, so
                // ControlPermissionChanged is raised only when the value actually differs.
                UpdateDeviceControlPermission(true);
            }
            else
            {
                if (FeatureStatusChanged != null)
                {
                    // The main feature ID is derived by FenvoNia.DeviceUtil.GetMainFeatureID, so
                    // listeners get both levels of the feature.
                    FeatureStatusChanged(AChangedID, FenvoNia.DeviceUtil.GetMainFeatureID(ChangedFeatureID), ChangedFeatureID);
                }
            }
        }

        private void HandleDeviceControlReset()
        {
            // A device-side reset to defaults is reported as a request to reload all current
            // settings.
            NotifyDeviceManagerStatusChanged(DeviceManagerStatusID.RefreshCurrentDeviceSettings);
        }

        private bool InitializeDeviceControlPermission()
        {
            if (DeviceCtrl != null)
            {
                // When the device supports the permission feature, its value is read without
                // raising an event. Otherwise, or with no control at all, permission is granted.
                if (DeviceCtrl.ValidateFeatureID(FenvoNia.FeatureID.ControlPermissionEnable) == FenvoNia.FeatureAvailability.Supported)
                {
                    UpdateDeviceControlPermission(false);
                }
                else
                {
                    // Always obtain permission
                    DeviceControlPermitted = true;
                }
            }
            else
            {
                // Device control routine not available
                // Always obtain permission
                DeviceControlPermitted = true;
            }
            return DeviceControlPermitted;
        }

        private void UpdateDeviceControlPermission(bool ANotifyChange)
        {
            // The initial true is used only if GetFeatureValue reports success. When the read
            // fails or the value is unchanged, DeviceControlPermitted keeps its previous value.
            // Example: stored false, device reports true, so the field becomes true and an event
            // is raised only if ANotifyChange is set.
            bool APermitted = true;
            if ((DeviceCtrl != null) &&
                DeviceCtrl.GetFeatureValue(FenvoNia.FeatureID.ControlPermissionEnable, ref APermitted) &&
                (DeviceControlPermitted != APermitted))
            {
                this.DeviceControlPermitted = APermitted;
                if (ANotifyChange)
                {
                    NotifyDeviceManagerStatusChanged(DeviceManagerStatusID.ControlPermissionChanged);
                }
            }
        }

        public bool InitializeFeatureList()
        {
            bool IsValid = false;
            if (DeviceCtrl != null)
            {
                // The feature list is initialized before the permission is evaluated, so the
                // permission check sees the freshly built list.
                IsValid = DeviceCtrl.InitializeFeatureList();
            }
            // Permission is evaluated even without a control. Example: with DeviceCtrl null,
            // permission becomes true but IsValid is false, so the method returns false.
            IsValid = InitializeDeviceControlPermission() && IsValid;
            return IsValid;
        }

        public bool SupportFeatureMainID(FenvoNia.MainFeatureID AMainFeatureID)
        {
            // Short-circuit order: a supporting control answers true first, and demo mode turns
            // any other answer into true.
            return ((DeviceCtrl != null) && (DeviceCtrl.ValidateFeatureMainID(AMainFeatureID) == FenvoNia.FeatureAvailability.Supported)) ||
                   (DemoModeEnabled);
        }

        public bool SupportFeatureID(FenvoNia.FeatureID AFeatureID)
        {
            return ((DeviceCtrl != null) && (DeviceCtrl.ValidateFeatureID(AFeatureID) == FenvoNia.FeatureAvailability.Supported)) ||
                   (DemoModeEnabled);
        }

        public bool GetFeatureRange(FenvoNia.FeatureID AID, ref float AMaxValue, ref float AMinValue, ref float AStepValue)
        {
            // In demo mode the range references may be returned unchanged, still holding whatever
            // the caller passed in.
            return ((DeviceCtrl != null) && (DeviceCtrl.GetFeatureRange(AID, ref AMaxValue, ref AMinValue, ref AStepValue))) ||
                   (DemoModeEnabled);
        }

        public bool GetFeatureValue(FenvoNia.FeatureID AID, ref bool AValue)
        {
            // When the control is missing or the read fails but demo mode is on, this returns true
            // and AValue keeps the caller's value.
            return ((DeviceCtrl != null) && (DeviceCtrl.GetFeatureValue(AID, ref AValue))) ||
                   (DemoModeEnabled);
        }

        public bool SetFeatureValue(FenvoNia.FeatureID AID, bool AValue)
        {
            // Setters ignore demo mode and need a bound control. Only a successful write is
            // reported to tracking.
            bool SetSuccess = ((DeviceCtrl != null) && (DeviceCtrl.SetFeatureValue(AID, AValue)));
            if (SetSuccess)
            {
                TrackEvent(AID, AValue);
            }
            return SetSuccess;
        }

        public bool GetFeatureValue(FenvoNia.FeatureID AID, ref uint AValue)
        {
            // As with the bool getter, demo mode can make this return true while AValue is left
            // untouched.
            return ((DeviceCtrl != null) && (DeviceCtrl.GetFeatureValue(AID, ref AValue))) ||
                   (DemoModeEnabled);
        }

        public bool SetFeatureValue(FenvoNia.FeatureID AID, uint AValue)
        {
            // Successful uint writes are passed to the uint TrackEvent overload, which reports
            // only the mode and preset features it knows.
            bool SetSuccess = ((DeviceCtrl != null) && (DeviceCtrl.SetFeatureValue(AID, AValue)));
            if (SetSuccess)
            {
                TrackEvent(AID, AValue);
            }
            return SetSuccess;
        }

        public bool GetFeatureValue(FenvoNia.FeatureID AID, ref float AValue)
        {
            // As with the other demo-aware getters, AValue is left as passed in when demo mode
            // supplies the true result.
            return ((DeviceCtrl != null) && (DeviceCtrl.GetFeatureValue(AID, ref AValue))) ||
                   (DemoModeEnabled);
        }

        public bool SetFeatureValue(FenvoNia.FeatureID AID, float AValue)
        {
            // Float writes are not reported to tracking.
            return ((DeviceCtrl != null) && (DeviceCtrl.SetFeatureValue(AID, AValue)));
        }

        public bool GetFeatureValue(FenvoNia.FeatureID AID, List<Object> APresetList)
        {
            // In demo mode with no control, APresetList is left as passed in.
            return ((DeviceCtrl != null) && (DeviceCtrl.GetFeatureValue(AID, APresetList))) ||
                   (DemoModeEnabled);
        }

        public bool GetFeatureValue(FenvoNia.FeatureID AID, ref Int64 AValue)
        {
            // Unlike the bool, uint, float and list getters, this one ignores demo mode and needs
            // a bound control.
            return ((DeviceCtrl != null) && (DeviceCtrl.GetFeatureValue(AID, ref AValue)));
        }

        public bool SetFeatureValue(FenvoNia.FeatureID AID, Int64 AValue)
        {
            return ((DeviceCtrl != null) && (DeviceCtrl.SetFeatureValue(AID, AValue)));
        }

        public bool GetFeatureValue(FenvoNia.FeatureID AID, ref String AValue)
        {
            // Also ignores demo mode, which is why GetFirmwareVersion returns an empty string in
            // demo mode when no control is bound.
            return ((DeviceCtrl != null) && (DeviceCtrl.GetFeatureValue(AID, ref AValue)));
        }

        public bool SetFeatureValue(FenvoNia.FeatureID AID, String AValue)
        {
            return ((DeviceCtrl != null) && (DeviceCtrl.SetFeatureValue(AID, AValue)));
        }

        public bool SetFeatureValue(FenvoNia.FeatureID AID)
        {
            // This overload passes only the feature ID to the control and is not tracked.
            return ((DeviceCtrl != null) && (DeviceCtrl.SetFeatureValue(AID)));
        }

        // Google analytic tracking functions

        public void TrackView(string AView)
        {
            // A direct pass-through to CTGoogleAnalytic, independent of any device.
            CTGoogleAnalytic.SendView(AView);
        }

        public void TrackUsageErrorEvent(string AAction, string ALabel, Int64 AValue)
        {
            // Always uses the strGAUsageError category; the other values come from the caller.
            CTGoogleAnalytic.SendEvent(CTGoogleAnalytic.strGAUsageError, AAction, ALabel, AValue);
        }

        public void TrackEqualizerUsage(uint Usage)
        {
            // Forwards the usage value unchanged to CTGoogleAnalytic.SendEqualizerUsageEvent.
            CTGoogleAnalytic.SendEqualizerUsageEvent(Usage);
        }

        public void TrackFinalEvents()
        {
            // Reads the current settings straight from the control and reports each one with event
            // value 1, while changes made through SetFeatureValue are reported with 0. It does
            // nothing when no control is bound, regardless of demo mode.
            if (DeviceCtrl == null)
            {
                return;
            }

            bool RoarActive = false;
            if (DeviceCtrl.GetFeatureValue(FenvoNia.FeatureID.RoarEnable, ref RoarActive))
            {
                TrackRoarEnable(RoarActive, 1);
            }
            // Live Concert(2)
            // Audiophile(3)
            // Game On(4)
            // Sonic Bass(5)
            // Cinemania(6)
            // Personal Sound(7)
            uint AActiveSPProfileID = 0;
            // Each feature is reported only if its read succeeds. A value outside the mapped enum
            // cases is dropped inside the matching Track method.
            if (DeviceCtrl.GetFeatureValue(FenvoNia.FeatureID.SpeakerActiveProfile, ref AActiveSPProfileID))
            {
                TrackSpeakerActiveProfile(AActiveSPProfileID, 1);
            }

            // SmartVolumePlus Mode
            // 0: Auto
            // 1: Night Mode
            uint ASVPMode = 0;
            if (DeviceCtrl.GetFeatureValue(FenvoNia.FeatureID.SmartVolumePlusMode, ref ASVPMode))
            {
                TrackSmartVolumePlusMode(ASVPMode, 1);
            }

            // Mic smart volume
            // 0: Near
            // 1: Far
            uint AMicSVMode = 0;
            if (DeviceCtrl.GetFeatureValue(FenvoNia.FeatureID.MicSmartVolumeMode, ref AMicSVMode))
            {
                TrackMicSmartVolumeMode(AMicSVMode, 1);
            }

            // VoiceFocus Mode
            bool VoiceFocusActive = false;
            if (DeviceCtrl.GetFeatureValue(FenvoNia.FeatureID.VoiceFocusButtonEnable, ref VoiceFocusActive))
            {
                TrackVoiceFocusEnable(VoiceFocusActive, 1);
            }
            uint AVFActiveID = 0;
            if (DeviceCtrl.GetFeatureValue(FenvoNia.FeatureID.VoiceFXActivePreset, ref AVFActiveID))
            {
                TrackVoiceFXActivePreset(AVFActiveID, 1);
            }

            // Personal Sound
            // Graphic EQ
            uint AGEQActiveID = 0;
            // AudioPromptControlActiveMode is not read here; it is reported only when it changes
            // through the uint TrackEvent overload.
            if (DeviceCtrl.GetFeatureValue(FenvoNia.FeatureID.GraphicEQActivePreset, ref AGEQActiveID))
            {
                TrackGraphicEQActivePreset(AGEQActiveID, 1);
            }

            uint ASAMode = 0;
            if (DeviceCtrl.GetFeatureValue(FenvoNia.FeatureID.SurroundMode, ref ASAMode))
            {
                TrackSurroundMode(ASAMode, 1);
            }

            uint ADPMode = 0;
            if (DeviceCtrl.GetFeatureValue(FenvoNia.FeatureID.DialogPlusMode, ref ADPMode))
            {
                TrackDialogPlusMode(ADPMode, 1);
            }
        }

        // Feature value changed event
        private void TrackEvent(FenvoNia.FeatureID AID, bool AFeatureValue)
        {
            // Only RoarEnable and VoiceFocusButtonEnable are tracked for bool writes. Other
            // features pass through silently.
            switch (AID)
            {
                case FenvoNia.FeatureID.RoarEnable:
                    TrackRoarEnable(AFeatureValue, 0);
                    break;
                case FenvoNia.FeatureID.VoiceFocusButtonEnable:
                    TrackVoiceFocusEnable(AFeatureValue, 0);
                    break;
            }
        }

        private void TrackEvent(FenvoNia.FeatureID AID, uint AFeatureValue)
        {
            // Maps each tracked uint feature to its reporting method with event value 0. Any
            // feature not listed is ignored.
            switch (AID)
            {
                case FenvoNia.FeatureID.SpeakerActiveProfile:
                    TrackSpeakerActiveProfile(AFeatureValue, 0);
                    break;
                case FenvoNia.FeatureID.SmartVolumePlusMode:
                    TrackSmartVolumePlusMode(AFeatureValue, 0);
                    break;
                case FenvoNia.FeatureID.MicSmartVolumeMode:
                    TrackMicSmartVolumeMode(AFeatureValue, 0);
                    break;
                case FenvoNia.FeatureID.VoiceFXActivePreset:
                    TrackVoiceFXActivePreset(AFeatureValue, 0);
                    break;
                case FenvoNia.FeatureID.GraphicEQActivePreset:
                    TrackGraphicEQActivePreset(AFeatureValue, 0);
                    break;
                case FenvoNia.FeatureID.SurroundMode:
                    TrackSurroundMode(AFeatureValue, 0);
                    break;
                case FenvoNia.FeatureID.DialogPlusMode:
                    TrackDialogPlusMode(AFeatureValue, 0);
                    break;
                case FenvoNia.FeatureID.AudioPromptControlActiveMode:
                    TrackAudioPromptMode(AFeatureValue, 0);
                    break;
            }
        }

        private void TrackRoarEnable(bool AEnable, Int64 AEventValue)
        {
            string AActionLabel = "";
            // A true value is reported with the strGALbActive label and false with
            // strGALbDisabled, under the strGAActRoar action.
            if (AEnable)
            {
                AActionLabel = CTGoogleAnalytic.strGALbActive;
            }
            else
            {
                AActionLabel = CTGoogleAnalytic.strGALbDisabled;
            }
            CTGoogleAnalytic.SendEvent(CTGoogleAnalytic.strGACatPresetSelection, CTGoogleAnalytic.strGAActRoar, AActionLabel, AEventValue);
        }

        private void TrackVoiceFocusEnable(bool AEnable, Int64 AEventValue)
        {
            string AActionLabel = "";
            // Note the pairing: true maps to strGALbPrivate and false to strGALb360, under the
            // strGAActMicBeam action.
            if (AEnable)
            {
                AActionLabel = CTGoogleAnalytic.strGALbPrivate;
            }
            else
            {
                AActionLabel = CTGoogleAnalytic.strGALb360;
            }
            CTGoogleAnalytic.SendEvent(CTGoogleAnalytic.strGACatPresetSelection, CTGoogleAnalytic.strGAActMicBeam, AActionLabel, AEventValue);
        }

        private void TrackSpeakerActiveProfile(uint AFeatureValue, Int64 AEventValue)
        {
            // The raw value is cast to ProfileID. Any value without a case returns before anything
            // is sent, so unknown profiles are never reported.
            FenvoNia.ProfileID AActiveProfileID = (FenvoNia.ProfileID)AFeatureValue;
            string AActionLabel = "";
            switch (AActiveProfileID)
            {
                case FenvoNia.ProfileID.WelleTro:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbWelleTro;
                        break;
                    }
                case FenvoNia.ProfileID.LiveConcert:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbLiveConcert;
                        break;
                    }
                case FenvoNia.ProfileID.AudiophileBliss:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbAudiophileBliss;
                        break;
                    }
                case FenvoNia.ProfileID.GameOn:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbGameOn;
                        break;
                    }
                case FenvoNia.ProfileID.SonicBass:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbSonicBass;
                        break;
                    }
                case FenvoNia.ProfileID.Cinemania:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbCinemania;
                        break;
                    }
                case FenvoNia.ProfileID.PersonalSound:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbPersonalSound;
                        break;
                    }
                default:
                    {
                        return;
                    }
            }
            CTGoogleAnalytic.SendEvent(CTGoogleAnalytic.strGACatPresetSelection, CTGoogleAnalytic.strGAActSoundExperience, AActionLabel, AEventValue);
        }

        private void TrackSmartVolumePlusMode(uint AFeatureValue, Int64 AEventValue)
        {
            // Only Auto and NightMode produce an event; any other value is dropped.
            FenvoNia.SmartVolumePlusModeID ASVPModeID = (FenvoNia.SmartVolumePlusModeID)AFeatureValue;
            string AActionLabel = "";
            switch (ASVPModeID)
            {
                case FenvoNia.SmartVolumePlusModeID.Auto:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbAuto;
                        break;
                    }
                case FenvoNia.SmartVolumePlusModeID.NightMode:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbNightmode;
                        break;
                    }
                default:
                    {
                        return;
                    }
            }
            CTGoogleAnalytic.SendEvent(CTGoogleAnalytic.strGACatPresetSelection, CTGoogleAnalytic.strGAActSmartVolume, AActionLabel, AEventValue);
        }

        private void TrackMicSmartVolumeMode(uint AFeatureValue, Int64 AEventValue)
        {
            // Only Near and Far are reported; any other value returns without sending.
            FenvoNia.MicSmartVolumeModeID AMicSVModeID = (FenvoNia.MicSmartVolumeModeID)AFeatureValue;
            string AActionLabel = "";
            switch (AMicSVModeID)
            {
                case FenvoNia.MicSmartVolumeModeID.Near:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbNear;
                        break;
                    }
                case FenvoNia.MicSmartVolumeModeID.Far:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbFar;
                        break;
                    }
                default:
                    {
                        return;
                    }
            }
            CTGoogleAnalytic.SendEvent(CTGoogleAnalytic.strGACatPresetSelection, CTGoogleAnalytic.strGAActSmartVoice, AActionLabel, AEventValue);
        }

        private void TrackVoiceFXActivePreset(uint AFeatureValue, Int64 AEventValue)
        {
            // Each listed voice preset maps to its own label under the strGAActVoiceMorph action.
            // Unlisted values are not sent.
            FenvoNia.VoiceFXPresetID AVoiceFXPreseID = (FenvoNia.VoiceFXPresetID)AFeatureValue;
            string AActionLabel = "";
            switch (AVoiceFXPreseID)
            {
                case FenvoNia.VoiceFXPresetID.Neutral:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbNeutral;
                        break;
                    }
                case FenvoNia.VoiceFXPresetID.Male:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbMale;
                        break;
                    }
                case FenvoNia.VoiceFXPresetID.Female:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbFemale;
                        break;
                    }
                case FenvoNia.VoiceFXPresetID.Kid:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbKid;
                        break;
                    }
                case FenvoNia.VoiceFXPresetID.Elderly:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbElderly;
                        break;
                    }
                case FenvoNia.VoiceFXPresetID.DeepVoice:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbDeepVoice;
                        break;
                    }
                case FenvoNia.VoiceFXPresetID.Yell:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbYell;
                        break;
                    }
                case FenvoNia.VoiceFXPresetID.Unstable:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbUnstable;
                        break;
                    }
                case FenvoNia.VoiceFXPresetID.Emo:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbEmo;
                        break;
                    }
                case FenvoNia.VoiceFXPresetID.Elf:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbElf;
                        break;
                    }
                case FenvoNia.VoiceFXPresetID.Dwarf:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbDwarf;
                        break;
                    }
                case FenvoNia.VoiceFXPresetID.Demon:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbDemon;
                        break;
                    }
                case FenvoNia.VoiceFXPresetID.InFiltrator:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbInfiltrator;
                        break;
                    }
                case FenvoNia.VoiceFXPresetID.Brute:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbBrute;
                        break;
                    }
                case FenvoNia.VoiceFXPresetID.Orc:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbOrc;
                        break;
                    }
                case FenvoNia.VoiceFXPresetID.Marine:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbMarine;
                        break;
                    }
                case FenvoNia.VoiceFXPresetID.Chipmunk:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbChipmunk;
                        break;
                    }
                case FenvoNia.VoiceFXPresetID.Robot:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbRobot;
                        break;
                    }
                default:
                    {
                        return;
                    }
            }
            CTGoogleAnalytic.SendEvent(CTGoogleAnalytic.strGACatPresetSelection, CTGoogleAnalytic.strGAActVoiceMorph, AActionLabel, AEventValue);
        }

        private void TrackGraphicEQActivePreset(uint AFeatureValue, Int64 AEventValue)
        {
            // Equalizer presets are reported under the strGACatPersonalSound category rather than
            // preset selection. Custom has its own label, strGALbCustomEQ.
            FenvoNia.GraphicEQPresetID AGEQPreseID = (FenvoNia.GraphicEQPresetID)AFeatureValue;
            string AActionLabel = "";
            switch (AGEQPreseID)
            {
                case FenvoNia.GraphicEQPresetID.Custom:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbCustomEQ;
                        break;
                    }
                case FenvoNia.GraphicEQPresetID.Flat:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbFlat;
                        break;
                    }
                case FenvoNia.GraphicEQPresetID.WelleTro:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbWelleTro;
                        break;
                    }
                case FenvoNia.GraphicEQPresetID.GameOn:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbGameOn;
                        break;
                    }
                case FenvoNia.GraphicEQPresetID.Cinemania:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbCinemania;
                        break;
                    }
                case FenvoNia.GraphicEQPresetID.SonicBass:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbSonicBass;
                        break;
                    }
                case FenvoNia.GraphicEQPresetID.Acoustic:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbAcoustic;
                        break;
                    }
                case FenvoNia.GraphicEQPresetID.Classical:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbClassical;
                        break;
                    }
                case FenvoNia.GraphicEQPresetID.Country:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbCountry;
                        break;
                    }
                case FenvoNia.GraphicEQPresetID.Dance:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbDance;
                        break;
                    }
                case FenvoNia.GraphicEQPresetID.Jazz:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbJazz;
                        break;
                    }
                case FenvoNia.GraphicEQPresetID.NewAge:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbNewAge;
                        break;
                    }
                case FenvoNia.GraphicEQPresetID.Pop:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbPop;
                        break;
                    }
                case FenvoNia.GraphicEQPresetID.Rock:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbRock;
                        break;
                    }
                case FenvoNia.GraphicEQPresetID.Vocal:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbVocal;
                        break;
                    }
                case FenvoNia.GraphicEQPresetID.RnB:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbRnB;
                        break;
                    }
                case FenvoNia.GraphicEQPresetID.HipHop:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbHipHop;
                        break;
                    }
                default:
                    {
                        return;
                    }
            }
            CTGoogleAnalytic.SendEvent(CTGoogleAnalytic.strGACatPersonalSound, CTGoogleAnalytic.strGAActEqualizer, AActionLabel, AEventValue);
        }

        private void TrackSurroundMode(uint AFeatureValue, Int64 AEventValue)
        {
            // The Normal, Wide and UltraWide surround modes map to labels under strGAActSurround;
            // any other value is dropped.
            FenvoNia.SurroundModeID ASAModeID = (FenvoNia.SurroundModeID)AFeatureValue;
            string AActionLabel = "";
            switch (ASAModeID)
            {
                case FenvoNia.SurroundModeID.Normal:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbNormal;
                        break;
                    }
                case FenvoNia.SurroundModeID.Wide:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbWide;
                        break;
                    }
                case FenvoNia.SurroundModeID.UltraWide:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbUltraWide;
                        break;
                    }
                default:
                    {
                        return;
                    }
            }
            CTGoogleAnalytic.SendEvent(CTGoogleAnalytic.strGACatPersonalSound, CTGoogleAnalytic.strGAActSurround, AActionLabel, AEventValue);
        }

        private void TrackDialogPlusMode(uint AFeatureValue, Int64 AEventValue)
        {
            // DialogPlusModeID.Normal reuses the same strGALbNormal label as the surround Normal
            // mode. The two are told apart by the strGAActDialogPlus action.
            FenvoNia.DialogPlusModeID ADPModeID = (FenvoNia.DialogPlusModeID)AFeatureValue;
            string AActionLabel = "";
            switch (ADPModeID)
            {
                case FenvoNia.DialogPlusModeID.Normal:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbNormal;
                        break;
                    }
                case FenvoNia.DialogPlusModeID.Balanced:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbBalanced;
                        break;
                    }
                case FenvoNia.DialogPlusModeID.DialogFocus:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbDialogFocus;
                        break;
                    }
                default:
                    {
                        return;
                    }
            }
            CTGoogleAnalytic.SendEvent(CTGoogleAnalytic.strGACatPersonalSound, CTGoogleAnalytic.strGAActDialogPlus, AActionLabel, AEventValue);
        }

        private void TrackAudioPromptMode(uint AFeatureValue, Int64 AEventValue)
        {
            // The only reporting method here that uses the strGACatSpeakerSettings category. None
            // is a reported value with its own label, not a skip.
            FenvoNia.AudioPromptControlModeID AAPModeID = (FenvoNia.AudioPromptControlModeID)AFeatureValue;
            string AActionLabel = "";
            switch (AAPModeID)
            {
                case FenvoNia.AudioPromptControlModeID.VoiceTones:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbVoiceTones;
                        break;
                    }
                case FenvoNia.AudioPromptControlModeID.Tones:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbTones;
                        break;
                    }
                case FenvoNia.AudioPromptControlModeID.None:
                    {
                        AActionLabel = CTGoogleAnalytic.strGALbNone;
                        break;
                    }
                default:
                    {
                        return;
                    }
            }
            CTGoogleAnalytic.SendEvent(CTGoogleAnalytic.strGACatSpeakerSettings, CTGoogleAnalytic.strGAActAudioPrompts, AActionLabel, AEventValue);
        }
    }
}
