/*
 * Gates every feature query and write on the device behind the cached DeviceControlPermitted flag,
 * and forwards the calls that pass to the base control BSCtrl. Every method checks permission
 * first and BSCtrl second, so the answer for a refused call depends on that order: validators give
 * CurrentlyUnavailable for no permission and NotSupported for no base control, and the value and
 * range methods give false for both. The flag starts false, so until InitializeFeatureList
 * succeeds with permission, only the ControlPermission main feature, the ControlPermissionEnable
 * feature and its bool write reach the device.
 */
using System.Collections.Generic;
using CTCmLib;
using static CTAudEpLibrary;

namespace FenvoNia
{
    public partial class CTDeviceControl
    {
        /// <summary>
        /// Permission is refreshed after the feature list loads, so the result reflects the
        /// device's current grant. A loaded list without permission still returns false.
        /// </summary>
        public bool InitializeFeatureList()
        {
            // A missing base control or a failed list load returns false at once, and the
            // permission is then not refreshed at all.
            if (BSCtrl != null && BSCtrl.InitializeFeatureList() == true)
            {
                UpdateDeviceControlPermission();

                // The flag is read after the refresh, so a list that loads on a device without a
                // grant still yields false.
                return DeviceControlPermitted;
            }

            return false;

        }

        /// <summary>
        /// Shared gate for every method in this file; the bool GetFeatureValue for
        /// ControlPermissionEnable reports this cached value rather than asking the device.
        /// </summary>
        private bool DeviceControlPermitted = false;
        private bool DemoMode = false;


        public FeatureAvailability ValidateFeatureMainID(MainFeatureID AMainID)
        {
            // Without permission, every main feature except ControlPermission reports
            // CurrentlyUnavailable instead of the device's answer.
            if (DeviceControlPermitted == false && AMainID != MainFeatureID.ControlPermission)
                return FeatureAvailability.CurrentlyUnavailable;

            // The permission check runs before this null check, so an unpermitted instance with no
            // base control reports CurrentlyUnavailable, not NotSupported, for any main feature
            // other than ControlPermission.
            if (BSCtrl != null)
                return BSCtrl.ValidateFeatureMainID(AMainID);

            // Reached only when the call passed the permission gate but no base control is bound.
            return FeatureAvailability.NotSupported;
        }

        public FeatureAvailability ValidateFeatureID(FeatureID AID)
        {
            // The permission feature itself is always validated through the device, so callers can
            // see whether permission exists at all.
            if (DeviceControlPermitted == false && AID != FeatureID.ControlPermissionEnable)
                return FeatureAvailability.CurrentlyUnavailable;

            if (BSCtrl != null)
                return BSCtrl.ValidateFeatureID(AID);

            return FeatureAvailability.NotSupported;
        }

        /// <summary>
        /// On any false return from this class the three ref values are left exactly as the caller
        /// passed them.
        /// </summary>
        public bool GetFeatureRange(FeatureID AID, ref float AMaxValue, ref float AMinValue, ref float AStepValue)
        {
            // Unlike the validators and the bool setter, this method has no exception for the
            // permission feature.
            if (DeviceControlPermitted == false)
                return false;

            if (BSCtrl != null)
                return BSCtrl.GetFeatureRange(AID, ref AMaxValue, ref AMinValue, ref AStepValue);

            return false;
        }

        public bool GetFeatureValue(FeatureID AID, ref bool AValue)
        {
            // The permission value comes from the cache, not the device. This works even with no
            // base control bound, and then returns the default false.
            if (AID == FeatureID.ControlPermissionEnable)
            {
                // Written before any check, so this path never depends on BSCtrl.
                AValue = DeviceControlPermitted;
                return true;
            }

            if (DeviceControlPermitted == false)
                return false;

            if (BSCtrl != null)
                return BSCtrl.GetFeatureValue(AID, ref AValue);

            return false;
        }

        public bool SetFeatureValue(FeatureID AID, bool AValue)
        {
            // The permission feature may be written while not permitted, so the application can
            // request control. Only the bool overload allows this.
            if (DeviceControlPermitted == false && AID != FeatureID.ControlPermissionEnable)
                return false;

            if (BSCtrl != null)
                return BSCtrl.SetFeatureValue(AID, AValue);

            return false;
        }


        /// <summary>
        /// The typed overloads from here on share one pattern: refuse without permission, forward
        /// to BSCtrl, else false, leaving the ref value unchanged on refusal.
        /// </summary>
        public bool GetFeatureValue(FeatureID AID, ref uint AValue)
        {
            if (DeviceControlPermitted == false)
                return false;

            if (BSCtrl != null)
                return BSCtrl.GetFeatureValue(AID, ref AValue);

            return false;
        }

        public bool SetFeatureValue(FeatureID AID, uint AValue)
        {
            if (DeviceControlPermitted == false)
                return false;

            if (BSCtrl != null)
                return BSCtrl.SetFeatureValue(AID, AValue);

            return false;
        }

        public bool GetFeatureValue(FeatureID AID, ref float AValue)
        {
            if (DeviceControlPermitted == false)
                return false;

            if (BSCtrl != null)
                return BSCtrl.GetFeatureValue(AID, ref AValue);

            return false;
        }

        public bool SetFeatureValue(FeatureID AID, float AValue)
        {
            if (DeviceControlPermitted == false)
                return false;

            if (BSCtrl != null)
                return BSCtrl.SetFeatureValue(AID, AValue);

            return false;
        }

        /// <summary>
        /// The caller's list is handed straight to the base control; this class neither clears nor
        /// fills it.
        /// </summary>
        public bool GetFeatureValue(FeatureID AID, List<object> AObjectList)
        {
            if (DeviceControlPermitted == false)
                return false;

            if (BSCtrl != null)
                return BSCtrl.GetFeatureValue(AID, AObjectList);

            return false;
        }

        public bool GetFeatureValue(FeatureID AID, ref long AValue)
        {
            if (DeviceControlPermitted == false)
                return false;

            if (BSCtrl != null)
                return BSCtrl.GetFeatureValue(AID, ref AValue);

            return false;
        }

        public bool SetFeatureValue(FeatureID AID, long AValue)
        {
            if (DeviceControlPermitted == false)
                return false;

            if (BSCtrl != null)
                return BSCtrl.SetFeatureValue(AID, AValue);

            return false;
        }

        public bool GetFeatureValue(FeatureID AID, ref string AValue)
        {
            if (DeviceControlPermitted == false)
                return false;

            if (BSCtrl != null)
                return BSCtrl.GetFeatureValue(AID, ref AValue);

            return false;
        }

        public bool SetFeatureValue(FeatureID AID, string AValue)
        {
            if (DeviceControlPermitted == false)
                return false;

            if (BSCtrl != null)
                return BSCtrl.SetFeatureValue(AID, AValue);

            return false;
        }

        /// <summary>
        /// The value-less write follows the same gate and forwards only the feature ID.
        /// </summary>
        public bool SetFeatureValue(FeatureID AID)
        {
            if (DeviceControlPermitted == false)
                return false;

            if (BSCtrl != null)
                return BSCtrl.SetFeatureValue(AID);

            return false;
        }




    }
}
