using static CTAudEpLibrary;

namespace CTCmLib
{
    public class CTCmLibUtil
    {
        /// <summary>
        /// Builds the hardware ID from the union member that matches the product type: USB gives
        /// "USB_VID_xxxx_PID_xxxx", PCI and HDA give the HDAUDIO form, CTL gives the product GUID.
        /// Any other type gives "".
        /// </summary>
        public static string GetHardwareID(CTPRODUCTIDINFO AProductInfo)
        {
            switch (AProductInfo.typeCTProductID)
            {
                case CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_USB:
                    return Util.GetDeviceID(AProductInfo.infoProduct.infoProductUSB.dwVendorID, AProductInfo.infoProduct.infoProductUSB.dwProductID);

                case CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_PCI:
                    return Util.GetDeviceID(AProductInfo.infoProduct.infoProductPCI.dwVendorID, AProductInfo.infoProduct.infoProductPCI.dwDeviceID, AProductInfo.infoProduct.infoProductPCI.dwSubSystemID);

                case CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_HDA:
                    return Util.GetDeviceID(AProductInfo.infoProduct.infoProductHDA.dwVendorID, AProductInfo.infoProduct.infoProductHDA.dwDeviceID, AProductInfo.infoProduct.infoProductHDA.dwSubSystemID);

                case CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_CTL:
                    return AProductInfo.infoProduct.infoProductCTL.guidCTProduct.ToString();
            }

            return "";
        }
    }
}
