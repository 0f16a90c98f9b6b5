/*
 * Provides the base for device controls: a two-level feature table, generic lookups over it, and
 * virtual typed get/set hooks that fail by default. A FeatureID is first mapped to its
 * MainFeatureID, whose entry in CurrentFeatureList holds a per-feature Hashtable that
 * CreateFeatureHashtable builds on first use. Lookups read FeatureInfo records from that table and
 * can fill a missing value through the record's GetParamValueFunc. String get and set pick a typed
 * path from the record's ValueType. Feature changes reach subscribers of FeatureStatusChanged
 * through NotifyFeatureValueChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using CTCmLib;

namespace FenvoNia
{
    public class BaseControl
    {
        /// <summary>
        /// Keyed by MainFeatureID with MainFeatureInfo values; each value's FeatureList is keyed by
        /// FeatureID with FeatureInfo values. Nothing in this class adds the main entries.
        /// </summary>
        protected Hashtable CurrentFeatureList = new Hashtable();
        /// <summary>
        /// Only read here, by HardwareID, and never assigned in this class.
        /// </summary>
        protected CTAudEpLibrary.CTPRODUCTIDINFO HWProductInfo;

        public string HardwareID()
        {
            return CTCmLibUtil.GetHardwareID(HWProductInfo);
        }

        /// <summary>
        /// Raised only through NotifyFeatureValueChanged, with the FeatureID passed as uint;
        /// CTDeviceControl subscribes to it when it creates the control.
        /// </summary>
        public event DeviceControlFeatureChangedEvent FeatureStatusChanged;

        public virtual void Uninitialize()
        {
        }

        public virtual string GetProductName()
        {
            return "";
        }

        /// <summary>
        /// The base version reports that no feature list was built.
        /// </summary>
        public virtual bool InitializeFeatureList()
        {
            return false;
        }

        /// <summary>
        /// Handlers run synchronously on the calling thread; with no subscriber the notification is
        /// dropped.
        /// </summary>
        public virtual void NotifyFeatureValueChanged(DeviceControlFeatureChangedID AChangedID, FeatureID AID)
        {
            // Pass to app event handler
            if (this.FeatureStatusChanged != null)
                this.FeatureStatusChanged(AChangedID, (uint)AID);
        }




        /// <summary>
        /// Both validators answer NotSupported unless overridden, so CTDeviceControl treats every
        /// feature, including ControlPermissionEnable, as unsupported for a plain BaseControl.
        /// </summary>
        public virtual FeatureAvailability ValidateFeatureMainID(MainFeatureID AMainID)
        {
            return FeatureAvailability.NotSupported;
        }




        public virtual FeatureAvailability ValidateFeatureID(FeatureID AID)
        {
            return FeatureAvailability.NotSupported;
        }




        /// <summary>
        /// Returns the stored record, or a default-constructed FeatureInfo when the group or
        /// feature is unknown. With AMustHasValue set and no value yet, GetParamValueFunc is asked
        /// to fill Info; only on success is the record written back to the table, so the next call
        /// skips the fetch.
        /// </summary>
        public FeatureInfo GetFeatureInfo(FeatureID AID, bool AMustHasValue)
        {
            Hashtable FeatureList = GetFeatureList(AID);

            if (FeatureList != null && FeatureList.ContainsKey(AID) == true)
            {
                FeatureInfo Info = (FeatureInfo)FeatureList[AID];

                if (AMustHasValue && Info.HasValue == false)
                    if (Info.GetParamValueFunc != null && Info.GetParamValueFunc(ref Info))
                        FeatureList[AID] = Info;

                return Info;
            }

            return new FeatureInfo();
        }



        /// <summary>
        /// Builds the per-feature table on first request and stores MainInfo back under the same
        /// key, so CreateFeatureHashtable runs once per group unless it returns null, in which case
        /// it is tried again next time. Returns null for a group not in CurrentFeatureList.
        /// </summary>
        protected Hashtable GetFeatureList(MainFeatureID AMainID)
        {

            if (CurrentFeatureList.ContainsKey(AMainID) == true)
            {
                MainFeatureInfo MainInfo = (MainFeatureInfo)CurrentFeatureList[AMainID];

                if (MainInfo.FeatureList == null)
                {
                    MainInfo.FeatureList = CreateFeatureHashtable(AMainID);
                    CurrentFeatureList[AMainID] = MainInfo;
                }

                return MainInfo.FeatureList;
            }

            return null;
        }




        /// <summary>
        /// Every feature-level lookup goes through this, so it always hits the group table and its
        /// on-demand build.
        /// </summary>
        protected Hashtable GetFeatureList(FeatureID AID)
        {
            MainFeatureID MainID = DeviceUtil.GetMainFeatureID(AID);

            return GetFeatureList(MainID);
        }




        /// <summary>
        /// The base returns null, which makes every lookup in this class report the feature as
        /// missing.
        /// </summary>
        protected virtual Hashtable CreateFeatureHashtable(MainFeatureID AMainID)
        {
            return null;
        }




        /// <summary>
        /// Succeeds only for Float features; for an unknown feature or another type it logs,
        /// returns false and leaves all three ref arguments as passed in.
        /// </summary>
        public bool GetFeatureRange(FeatureID AID, ref float AMaxValue, ref float AMinValue, ref float AStepValue)
        {
            Hashtable FeatureList = GetFeatureList(AID);

            if (FeatureList != null && FeatureList.ContainsKey(AID) == true)
            {
                FeatureInfo Info = (FeatureInfo)FeatureList[AID];

                if (Info.ValueType == FeatureValueType.Float)
                {
                    AMaxValue = Info.MaxFloat;
                    AMinValue = Info.MinFloat;
                    AStepValue = Info.StepFloat;

                    return true;
                }

            }

            Util.PrintDebug("Get feature range not supported: " + AID);

            return false;
        }




        /// <summary>
        /// Each typed Get, Set and Update overload fails by default; SetFeatureValueInString relies
        /// on the bool, uint and float Set overloads.
        /// </summary>
        public virtual bool GetFeatureValue(FeatureID AID, ref bool AValue)
        {
            return false;
        }




        public virtual bool SetFeatureValue(FeatureID AID, bool AValue)
        {
            return false;
        }




        public virtual bool UpdateFeatureValue(FeatureID AID, bool AValue)
        {
            return false;
        }




        public virtual bool GetFeatureValue(FeatureID AID, ref uint AValue)
        {
            return false;
        }




        public virtual bool SetFeatureValue(FeatureID AID, uint AValue)
        {
            return false;
        }




        public virtual bool UpdateFeatureValue(FeatureID AID, uint AValue)
        {
            return false;
        }




        public virtual bool GetFeatureValue(FeatureID AID, ref float AValue)
        {
            return false;
        }




        public virtual bool SetFeatureValue(FeatureID AID, float AValue)
        {
            return false;
        }




        public virtual bool UpdateFeatureValue(FeatureID AID, float AValue)
        {
            return false;
        }




        public virtual bool GetFeatureValue(FeatureID AID, List<object> AObjectList)
        {
            return false;
        }




        public virtual bool GetFeatureValue(FeatureID AID, ref long AValue)
        {
            return false;
        }




        public virtual bool SetFeatureValue(FeatureID AID, long AValue)
        {
            return false;
        }




        public virtual bool UpdateFeatureValue(FeatureID AID, long AValue)
        {
            return false;
        }




        public virtual bool GetFeatureValue(FeatureID AID, ref string AValue)
        {
            return false;
        }




        public virtual bool SetFeatureValue(FeatureID AID, string AValue)
        {
            return false;
        }




        public virtual bool SetFeatureValue(FeatureID AID)
        {
            return false;
        }




        public virtual bool ResetFeatureValue(FeatureID AID)
        {
            return false;
        }




        /// <summary>
        /// A missing value is fetched first, and the filled record written back only when the fetch
        /// succeeds.
        /// </summary>
        public virtual bool GetFeatureValueInString(FeatureID AID, ref string AValue)
        {
            Hashtable FeatureList = GetFeatureList(AID);

            if (FeatureList != null && FeatureList.ContainsKey(AID) == true)
            {
                FeatureInfo Info = (FeatureInfo)FeatureList[AID];

                if ((Info.HasValue == false) && (Info.GetParamValueFunc != null))
                {
                    if (Info.GetParamValueFunc(ref Info) == true)
                        FeatureList[AID] = Info;
                }

                try
                {
                    if (Info.HasValue == true)
                    {
                        // Bool becomes "true" or "false", uint plain decimal, float uses the
                        // invariant culture so 0.5 gives "0.5" on any locale. If the type tag and
                        // the stored object disagree, no branch runs and AValue keeps its incoming
                        // value.
                        if (Info.ValueType == FeatureValueType.Boolean && Info.FeatureValue is bool)
                            AValue = ((bool)(Info.FeatureValue)).ToString().ToLower();
                        else if (Info.ValueType == FeatureValueType.UnsignedInteger && Info.FeatureValue is uint)
                            AValue = ((uint)(Info.FeatureValue)).ToString();
                        else if (Info.ValueType == FeatureValueType.Float && Info.FeatureValue is float)
                            AValue = ((float)(Info.FeatureValue)).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                catch (Exception ex)
                {
                    Util.PrintDebug("Get Feature Value In String Error: " + AID.ToString() + " " + ex.Message);
                }

                // Reports HasValue even when no branch wrote AValue.
                return Info.HasValue;

            }

            Util.PrintDebug("Get feature not supported: " + AID);

            return false;
        }



        /// <summary>
        /// Converts the text according to the feature's ValueType and passes it to the matching
        /// typed SetFeatureValue overload. Unknown features, other value types and any exception
        /// from conversion or the setter leave Result false; exceptions are logged, not rethrown.
        /// </summary>
        public virtual bool SetFeatureValueInString(FeatureID AID, string AValue)
        {
            bool Result = false;
            Hashtable FeatureList = GetFeatureList(AID);

            if (FeatureList != null && FeatureList.ContainsKey(AID) == true)
            {
                FeatureInfo Info = (FeatureInfo)FeatureList[AID];

                try
                {
                    if (Info.ValueType == FeatureValueType.Boolean)
                        Result = SetFeatureValue(AID, Util.ConvertStringToBool(AValue));
                    else if (Info.ValueType == FeatureValueType.UnsignedInteger)
                        Result = SetFeatureValue(AID, Util.ConvertStringToUInt(AValue));
                    else if (Info.ValueType == FeatureValueType.Float)
                        Result = SetFeatureValue(AID, Util.ConvertStringToFloat(AValue));
                }

                catch (Exception ex)
                {
                    Util.PrintDebug("Set feature conversion error:" + AID.ToString() + " - " + ex.Message);
                }

            }

            return Result;
        }




    }
}
