using static CTAudEpLibrary;

namespace FenvoNia
{
    /// <summary>
    /// Static helpers that map product information and feature IDs, and create the device control
    /// for a hardware type.
    /// </summary>
    public class DeviceUtil
    {
        /// <summary>
        /// Each FeatureID divided by 100 gives its MainFeatureID, as FeatureID documents.
        /// </summary>
        public static MainFeatureID GetMainFeatureID(FeatureID AID)
        {
            return (MainFeatureID)((uint)AID / 100);
        }

        public static DeviceType GetDeviceType(CTPRODUCTIDINFO AInfo)
        {
            switch (AInfo.typeCTProductID)
            {
                case CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_USB:
                    return DeviceType.USB_HID_Device;

                case CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_PCI:
                case CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_HDA:
                    return DeviceType.PCI_SoundCore_Device;

                case CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_CTL:
                    return DeviceType.USB_SoundCore_Device;
            }

            return DeviceType.Unknown_Device;
        }

        public static BaseControl CreateHIDDevice(CTPRODUCTIDINFO AProductInfo, string ADeviceSerialNumber, bool ADemoMode)
        {
            return new XPlusConfig.XPlusHIDControl(AProductInfo, ADeviceSerialNumber, ADemoMode);
        }
    }
}
