/*
 * Wraps one hardware device for the application: BindHardware records the product info, serial
 * number and endpoints, then asks DeviceUtil for a BaseControl, which is created only for USB HID
 * devices, and subscribes to its feature events. Feature events are filtered through the
 * DeviceControlPermitted flag before being re-raised as DeviceControlFeatureChanged.
 * Device-settings events are deferred to the WPF dispatcher, where an endpoint change tears down
 * and recreates the base control. Binding succeeds at most once per instance, and Uninitialize
 * releases the base control.
 */
using System.Collections.Generic;
using CTCmLib;
using static CTAudEpLibrary;

namespace FenvoNia
{
    public partial class CTDeviceControl
    {
        /// <summary>
        /// CheckVersion succeeds only for exactly this value.
        /// </summary>
        private int CTDCVersion = 0x00010000;
        /// <summary>
        /// Set on the first BindHardware call and never cleared here.
        /// </summary>
        private bool HasInitialized = false;

        List<CTAUDENDPOINT> AudioEndpointList = new List<CTAUDENDPOINT>();

        private CTPRODUCTIDINFO HWProductInfo = new CTPRODUCTIDINFO();
        private string DeviceSerialNumber = "";
        /// <summary>
        /// Null until a supported device is bound, and again after release or after a rebind that
        /// creates nothing; every use checks it.
        /// </summary>
        private BaseControl BSCtrl = null;

        public event DeviceControlFeatureChangedEvent DeviceControlFeatureChanged;


        // Check the object interface version.
        public bool CheckVersion(int AVersion)
        {
            return (AVersion == CTDCVersion);
        }

        public void Uninitialize()
        {
            ReleaseBaseControl();
        }


        // Analyze hardware. Get all structures and feature lists of the hardware.
        // Parameter AProductInfo is the product info structure.
        // Parameter ADeviceSerialNumber is the string for SerialNumber device only.
        // Parameter AEndpointList is the list of audio endpoints that bind to the hardware.
        // Parameter ADemoMode is for demo only.
        public CTDCRetCode BindHardware(CTPRODUCTIDINFO AProductInfo, string ADeviceSerialNumber, List<CTAUDENDPOINT> AEndpointList, bool ADemoMode)
        {
            // HasInitialized is set before InitializeBaseControl runs, so a second call fails even
            // when the first one could not create a control.
            if (HasInitialized == true)
                return CTDCRetCode.RetCode_Fail;

            HasInitialized = true;

            HWProductInfo = AProductInfo;
            DeviceSerialNumber = ADeviceSerialNumber;
            AudioEndpointList = AEndpointList;

            DemoMode = ADemoMode;

            if (InitializeBaseControl(DemoMode) == true)
                return CTDCRetCode.RetCode_Success;
            else
                return CTDCRetCode.RetCode_Fail;
        }

        public string GetProductName()
        {
            if (BSCtrl != null)
                return BSCtrl.GetProductName();

            return "";
        }

        // Initialize/Uninitialize device control
        private bool InitializeBaseControl(bool ADemoMode)
        {
            // Only USB HID devices get a control; SoundCore and unknown types leave BSCtrl null,
            // so binding them returns RetCode_Fail.
            DeviceType DevType = DeviceUtil.GetDeviceType(HWProductInfo);

            switch (DevType)
            {
                case DeviceType.USB_HID_Device:
                    BSCtrl = DeviceUtil.CreateHIDDevice(HWProductInfo, DeviceSerialNumber, ADemoMode);
                    break;

                case DeviceType.USB_SoundCore_Device:
                    // No HID Device
                    break;

                case DeviceType.PCI_SoundCore_Device:
                    // No HID Device
                    break;

                case DeviceType.Unknown_Device:
                    break;
            }

            if (BSCtrl != null)
            {
                // Because subscription happens here, each rebind also routes the new control's
                // events through OnBaseControlFeatureStatusChanged.
                BSCtrl.FeatureStatusChanged += new DeviceControlFeatureChangedEvent(OnBaseControlFeatureStatusChanged);
                return true;
            }
            else
                return false;
        }

        private void ReleaseBaseControl()
        {
            if (BSCtrl != null)
            {
                // Once the reference is cleared, GetProductName returns "" and
                // UpdateDeviceControlPermission changes nothing.
                BSCtrl.Uninitialize();
                BSCtrl = null;
            }
        }



        /// <summary>
        /// Returns true only when the supported permission feature is read successfully and differs
        /// from the stored flag. A failed read forces the flag to false and an unsupported feature
        /// forces it to true, both without reporting an update. Example: stored false, device reads
        /// true, the flag becomes true and the result is true.
        /// </summary>
        public bool UpdateDeviceControlPermission()
        {

            bool Updated = false;

            if (BSCtrl != null)
            {

                if (BSCtrl.ValidateFeatureID(FeatureID.ControlPermissionEnable) == FeatureAvailability.Supported)
                {
                    bool Value = false;

                    if (BSCtrl.GetFeatureValue(FeatureID.ControlPermissionEnable, ref Value) == true)
                    {
                        if (DeviceControlPermitted != Value)
                        {
                            DeviceControlPermitted = Value;
                            Updated = true;
                        }
                    }
                    else
                        DeviceControlPermitted = false;
                }
                else
                    DeviceControlPermitted = true;
            }

            return Updated;
        }


        /// <summary>
        /// Delegate type matching the handler signature, needed to hand the callback to
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void funcBaseControlDeviceSettingsNotify(DeviceControlFeatureChangedID AChangedID, uint AFeatureID);

        // Base control feature status changed event.

        // If app received DeviceSettingsChanged, all values and features need to be re-loaded.
        private void OnBaseControlFeatureStatusChanged(DeviceControlFeatureChangedID AChangedID, uint AFeatureID)
        {
            // WPF application cannot declare deletation handler with dispatcher parameter.
            // Need to call Dispatcher.BeginInvoke() instead.
            if (AChangedID == DeviceControlFeatureChangedID.DeviceSettingsChanged)
            {
                // Queues the handler on the application's dispatcher thread and returns at once;
                // the event is not forwarded from here.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new funcBaseControlDeviceSettingsNotify(HandleBaseControlDeviceSettingsNotifyCallback), AChangedID, AFeatureID);
                return;
            }
            else if (AFeatureID == (uint)FeatureID.ControlPermissionEnable)
            {
                // A permission event is forwarded only if the flag actually changed, so repeated
                // identical reports are swallowed.
                if (UpdateDeviceControlPermission() == false)
                    return;
            }
            else if (DeviceControlPermitted == false)
            {
                // Any other feature event is dropped while control is not permitted.
                return;
            }

            // Pass to app event handler
            if (DeviceControlFeatureChanged != null)
                DeviceControlFeatureChanged(AChangedID, AFeatureID);
        }


        // For WPF dispatcher handler use
        private void HandleBaseControlDeviceSettingsNotifyCallback(DeviceControlFeatureChangedID AChangedID, uint AFeatureID)
        {
            // Only EndpointChanged is acted on; other device-settings notifications end here
            // without reaching the app.
            if (AFeatureID == (uint)FeatureID.EndpointChanged)
            {
                if (BSCtrl != null)
                {
                    // The old control is released before a new one is created from the same stored
                    // product info; the permission flag is not re-read, so forwarding uses the
                    // value held before the rebind.
                    ReleaseBaseControl();

                    // The rebind keeps the demo mode the device was bound with.
                    if (InitializeBaseControl(DemoMode) == true)
                    {
                        // The app is told only if the rebind produced a control and control is
                        // permitted.
                        if (DeviceControlPermitted)
                        {
                            if (DeviceControlFeatureChanged != null)
                                DeviceControlFeatureChanged(AChangedID, AFeatureID);
                        }
                    }
                }
            }
        }

    }
}
