/*
 * Keeps a list of graphic EQ presets for one device and works out which of them matches the
 * device's live enable flag and ten band gains. Factory presets come from a file in the
 * application folder and user presets from a per-hardware file under Common Documents. The active
 * preset is remembered by unique id in the registry under the hardware ID. When nothing matches,
 * the current device values are saved as a single "Custom EQ" preset, which is reloaded and
 * becomes active. The search runs lazily: FirstCheckActivePresetID marks that it is due,
 * feature-change events set it again, and bUpdatePresetSettings mutes those events while
 * SetActivePreset writes values.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace FenvoNia
{
    public class GraphicEQManager
    {
        /// <summary>
        /// Marks the Custom EQ preset. The event handler, SetActivePreset and Uninitialize compare
        /// the active unique id with it to decide whether device values must be re-saved to the
        /// user file.
        /// </summary>
        private const String CustomFactoryGraphicEQPresetUniqueID = "2E91FFDA-5669-4F60-B1C1-67FA01E8037C";
        private const String AppendPresetFilename = "_GraphicEQ.xml";
        private const String RegKeyEQPreset = "GraphicEQPreset";
        /// <summary>
        /// Base for IDs given to presets loaded without an id attribute. GetNextPresetID increments
        /// before returning, so the first such preset gets 1001, the next 1002.
        /// </summary>
        private const UInt32 UserPresetStartID = 1000;

        /// <summary>
        /// Raised with PresetListChanged when a lazy search created the user file, and with
        /// ActivePresetChanged when the active preset switches.
        /// </summary>
        public event PresetStatusChangedEvent PresetStatusChanged;

        private BaseControl BSCtrl;
        private String CurrentHardwareID;
        /// <summary>
        /// Preset last matched, applied or recreated. CheckIDModified compares single feature
        /// changes against it; a default value means no preset has been found yet.
        /// </summary>
        private GraphicEQPresetInfo CurrentPresetInfo;
        /// <summary>
        /// Set once by InitializePresetList. Until then feature events are ignored.
        /// </summary>
        private Boolean HasInitialized;
        /// <summary>
        /// Starts true so the first read of ActivePresetID or GetPresetList runs the search.
        /// Feature events set it back to true to force another search.
        /// </summary>
        private Boolean FirstCheckActivePresetID = true;
        /// <summary>
        /// True only while SetActivePreset runs, so feature events caused by its own writes are
        /// ignored.
        /// </summary>
        private Boolean bUpdatePresetSettings = false;
        /// <summary>
        /// Factory presets in file order, then user presets sorted by name. Whenever Custom EQ is
        /// recreated it is removed and appended again at the end.
        /// </summary>
        private List<GraphicEQPresetInfo> PresetInfoList;
        /// <summary>
        /// Index i pairs with BandList[i] and with the XML attribute band{i}, so Band1Gain maps to
        /// band0 and Band10Gain to band9.
        /// </summary>
        private FeatureID[] GraphicEQBandFeatureList = new FeatureID[]{FeatureID.GraphicEQBand1Gain, FeatureID.GraphicEQBand2Gain,
                        FeatureID.GraphicEQBand3Gain, FeatureID.GraphicEQBand4Gain, FeatureID.GraphicEQBand5Gain,  FeatureID.GraphicEQBand6Gain,
                        FeatureID.GraphicEQBand7Gain, FeatureID.GraphicEQBand8Gain, FeatureID.GraphicEQBand9Gain, FeatureID.GraphicEQBand10Gain};
        private UInt32 UserPresetID = UserPresetStartID;
        private String UserPresetFilename;
        private String FactoryPresetFilename;

        // Preset xml format - backward compatibility must be supported
        private const String CurrentXMLVersion = "1.0";
        // base element
        private const String strXMLHeader = "creative_presets";
        // root node : header
        private const String strXMLVersion = "version";
        // root node
        private const String strXMLGraphicEQ = "graphic_eq";
        // root node : graphic_eq
        private const String strXMLPreset = "preset";
        /// <summary>
        /// Attribute names on each preset element. Only unique_id is required; the others default
        /// when absent.
        /// </summary>
        private const String strXMLID = "id";
        private const String strXMLName = "name";
        private const String strXMLUniqueID = "unique_id";
        private const String strXMLEnable = "enable";
        private const String strXMLBand0 = "band0";
        private const String strXMLBand1 = "band1";
        private const String strXMLBand2 = "band2";
        private const String strXMLBand3 = "band3";
        private const String strXMLBand4 = "band4";
        private const String strXMLBand5 = "band5";
        private const String strXMLBand6 = "band6";
        private const String strXMLBand7 = "band7";
        private const String strXMLBand8 = "band8";
        private const String strXMLBand9 = "band9";
        /// <summary>
        /// Written only by SearchActivePresetID, SetActivePreset and CreateUniqueFactoryPreset.
        /// </summary>
        private UInt32 _activepresetid;
        private String _activepresetuniqueid;
        /// <summary>
        /// Reading the property can run the pending search first, which may create Custom EQ and
        /// raise PresetListChanged before the id is returned. Setting it applies that preset to the
        /// device.
        /// </summary>
        public UInt32 ActivePresetID
        {
            get
            {
                if (DoFirstCheckActivePresetID())
                    NotifyPresetStatusChanged(PresetStatusID.PresetListChanged);
                return _activepresetid;
            }

            set
            {
                SetActivePreset(value);
            }
        }
        /// <summary>
        /// Read-only view used to detect whether a search changed the active preset.
        /// </summary>
        private String ActivePresetUniqueID
        {
            get
            {
                return _activepresetuniqueid;
            }
        }

        /// <summary>
        /// Subscribes to feature events before anything is loaded; the handler drops them until
        /// HasInitialized is set. No file is read here, only the two paths are built.
        /// </summary>
        public GraphicEQManager(BaseControl ABaseCtrl)
        {
            BSCtrl = ABaseCtrl;
            BSCtrl.FeatureStatusChanged += new DeviceControlFeatureChangedEvent(OnBaseControlFeatureStatusChanged);

            CurrentHardwareID = BSCtrl.HardwareID();
            // For hardware ID "X" this gives "preset\X\X_GraphicEQ.xml" under the application
            // folder. The user file goes under Common Documents at
            // "Creative\FenvoNia\preset\X\X_GraphicEQ.xml".
            String strpath = "preset\\" + CurrentHardwareID + "\\" + CurrentHardwareID + AppendPresetFilename;
            FactoryPresetFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strpath);
            strpath = "Creative\\FenvoNia\\preset\\" + CurrentHardwareID + "\\" + CurrentHardwareID + AppendPresetFilename;
            UserPresetFilename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), strpath);

            PresetInfoList = new List<GraphicEQPresetInfo>();
        }

        /// <summary>
        /// Filters events down to GraphicEQ enable and band changes made by something other than
        /// this class. If Custom EQ is active, every such change re-runs the search, which may land
        /// on a stored preset or re-save Custom EQ. Otherwise the search runs only when the changed
        /// value differs from the active preset. For example, with a preset storing 2.0 for band 3,
        /// a Band3Gain reading of 2.0 returns early, while 4.0 triggers a search.
        /// </summary>
        private void OnBaseControlFeatureStatusChanged(DeviceControlFeatureChangedID AChangedID, UInt32 AFeatureID)
        {
            if (!HasInitialized)
                return;

            // prevent ourselves from notifying changes restore custom eq preset
            if (bUpdatePresetSettings)
                return;

            if (DeviceUtil.GetMainFeatureID((FeatureID)AFeatureID) != MainFeatureID.GraphicEQ)
                return;

            // The bass and treble gains never trigger preset matching.
            if ((AFeatureID == (UInt32)FeatureID.GraphicEQBassGain) || (AFeatureID == (UInt32)FeatureID.GraphicEQTrebleGain))
                return;

            // automatically switch to custom eq for restore default or change eq values
            if (ActivePresetUniqueID == CustomFactoryGraphicEQPresetUniqueID)
            {
                // Without resetting the flag, DoFirstCheckActivePresetID would return false and no
                // search would happen.
                FirstCheckActivePresetID = true;
                UpdateCurrentActivePresetID();
                return;
            }

            // search the updated feature id to check if any preset match before
            // or switch to custom eq, and automatically search preset match for custom eq in next preset set
            if (CheckIDModified(CurrentPresetInfo, (FeatureID)AFeatureID))
                return;

            FirstCheckActivePresetID = true;
            UpdateCurrentActivePresetID();
        }

        #region Public Methods

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public void NotifyPresetStatusChanged(PresetStatusID AChangedID)
        {
            if (PresetStatusChanged != null)
                PresetStatusChanged(AChangedID);
        }
        /// <summary>
        /// Loads the factory file before the user file, so factory presets come first in the list.
        /// Later calls return true without reloading. The ID counter is reset so auto-assigned IDs
        /// start again at 1001.
        /// </summary>
        public Boolean InitializePresetList()
        {
            if (!HasInitialized)
            {
                PresetInfoList.Clear();
                UserPresetID = UserPresetStartID;

                LoadPresetList(FactoryPresetFilename, PresetInfoList, true);
                LoadPresetList(UserPresetFilename, PresetInfoList, false);

                HasInitialized = true;
            }
            return HasInitialized;
        }
        /// <summary>
        /// If Custom EQ is active, writes the current device values to the user file so they
        /// survive.
        /// </summary>
        public void Uninitialize()
        {
            if (_activepresetuniqueid == CustomFactoryGraphicEQPresetUniqueID)
                CreateUniqueFactoryPreset(false);
        }
        /// <summary>
        /// Always returns true and changes nothing.
        /// </summary>
        public Boolean RestoreDefault()
        {
            return true;
        }
        /// <summary>
        /// Returns true only when no preset matched and the user file did not exist before the
        /// Custom EQ save. A successful match, or overwriting an existing file, returns false, so
        /// callers raise PresetListChanged only for a newly created file.
        /// </summary>
        private Boolean SearchOrCreateUniqueFactoryPreset(Boolean ASetAsActivePreset)
        {
            Boolean bsuccess = false;
            if (!SearchActivePresetID())
                bsuccess = CreateUniqueFactoryPreset(ASetAsActivePreset);
            return bsuccess;
        }
        /// <summary>
        /// Runs the pending search first so Custom EQ is present if it is needed. Returns the
        /// manager's own list instance, so callers see later changes to it.
        /// </summary>
        public List<GraphicEQPresetInfo> GetPresetList()
        {
            DoFirstCheckActivePresetID();
            return PresetInfoList;
        }
        /// <summary>
        /// Clears the flag before searching, so each reset allows exactly one search. The result is
        /// passed through from SearchOrCreateUniqueFactoryPreset.
        /// </summary>
        private Boolean DoFirstCheckActivePresetID()
        {
            if (FirstCheckActivePresetID)
            {
                FirstCheckActivePresetID = false;
                return SearchOrCreateUniqueFactoryPreset(true);
            }
            return false;
        }
        /// <summary>
        /// Captures the unique id before the search so a change can be detected. It raises
        /// PresetListChanged before ActivePresetChanged.
        /// </summary>
        private void UpdateCurrentActivePresetID()
        {
            String CurrentActivePresetUniqueID = ActivePresetUniqueID;

            if (DoFirstCheckActivePresetID())
                NotifyPresetStatusChanged(PresetStatusID.PresetListChanged);

            if (CurrentActivePresetUniqueID != ActivePresetUniqueID)
                NotifyPresetStatusChanged(PresetStatusID.ActivePresetChanged);
        }

        #endregion

        #region Preset Methods

        /// <summary>
        /// Appends to the given list and never clears it. Returns false only for a missing file.
        /// Parse exceptions are swallowed, and whatever presets were read before the failure are
        /// still appended with a true result. Only user presets are sorted, and only on full
        /// success.
        /// </summary>
        private Boolean LoadPresetList(String APresetFilename, List<GraphicEQPresetInfo> APresetInfoList, Boolean AIsFactoryProfile)
        {
            if (!File.Exists(APresetFilename))
                return false;

            //  read all presets
            List<GraphicEQPresetInfo> PresetList = new List<GraphicEQPresetInfo>();
            try
            {
                // load preset xml
                PresetLoadStatusID status = LoadPresetFromXML(APresetFilename, AIsFactoryProfile, PresetList);
                if ((status == PresetLoadStatusID.Success)
                         && (!AIsFactoryProfile))
                    PresetList.Sort(PresetComparisonFunction);
            }
            catch
            {
            }
            APresetInfoList.AddRange(PresetList);
            return true;
        }

        /// <summary>
        /// Works in two stages. First it tries the unique id stored in the registry; if that preset
        /// exists and matches the device, it is adopted without rewriting the registry. Otherwise
        /// it scans every preset in list order, and the first exact match on enable and all ten
        /// gains becomes active and is stored. On no match it returns false and leaves the active
        /// fields unchanged.
        /// </summary>
        private Boolean SearchActivePresetID()
        {
            String defaultuuid = "";
            Boolean bactivepresetmatch = false;
            //search current activepresetid
            String storeduuid = RegistryUtil.GetAppCurrentUserRegistryKey(CurrentHardwareID, RegKeyEQPreset, defaultuuid);
            // An empty value means nothing was stored for this hardware, so stage one is skipped.
            if (storeduuid != "")
            {
                GraphicEQPresetInfo activepreset = GetPresetInfo(storeduuid);
                // GetPresetInfo signals "not found" with a freshly constructed
                // GraphicEQPresetInfo, and the comparison with default(GraphicEQPresetInfo) tells
                // it apart from a real preset.
                if (!activepreset.Equals(default(GraphicEQPresetInfo)) && CheckMatchPresetInfo(activepreset))
                {
                    _activepresetid = activepreset.PresetID;
                    _activepresetuniqueid = activepreset.UniqueID;
                    CurrentPresetInfo = activepreset;
                    bactivepresetmatch = true;
                }
            }

            //search preset match and store to current activepresetid
            if (!bactivepresetmatch)
            {
                Util.PrintDebug("Searching for matching Graphic EQ preset"); 
                // This stage reads unreadable bands as 0, while stage one's CompareFeatureSettings
                // skips them. A preset can therefore match here but not there, or the reverse.
                Boolean enableVal = GetCurrentEnableValue();
                Single[] FloatList = GetCurrentValueList();
                for (int i = 0; i < PresetInfoList.Count; i++)
                {
                    //skip what we've checked
                    if (PresetInfoList[i].UniqueID == storeduuid)
                        continue;

                    if (CheckPresetInfoList(enableVal, 0, FloatList, PresetInfoList[i]))
                    {
                        _activepresetid = PresetInfoList[i].PresetID;
                        _activepresetuniqueid = PresetInfoList[i].UniqueID;
                        CurrentPresetInfo = PresetInfoList[i];
                        StoreActivePresetID(_activepresetuniqueid);
                        bactivepresetmatch = true;
                        break;
                    }
                }
                Util.PrintDebug("Searching preset completed");
            }

            return bactivepresetmatch;
        }

        /// <summary>
        /// A failed read counts as disabled.
        /// </summary>
        private Boolean GetCurrentEnableValue()
        {
            Boolean returnValue = false;
            if (BSCtrl.GetFeatureValue(FeatureID.GraphicEQEnable, ref returnValue) == true)
                return returnValue;
            return false;
        }

        /// <summary>
        /// Returns the ten gains in band order. A band whose read fails stays 0, so it matches a
        /// preset gain of 0. A tempValue left over from an earlier band is never copied, because
        /// assignment happens only on success.
        /// </summary>
        private Single[] GetCurrentValueList()
        {
            Single[] returnValue = new Single[10];
            Single tempValue = 0;
            if (BSCtrl.GetFeatureValue(FeatureID.GraphicEQBand1Gain, ref tempValue) == true)
                returnValue[0] = tempValue;
            if (BSCtrl.GetFeatureValue(FeatureID.GraphicEQBand2Gain, ref tempValue) == true)
                returnValue[1] = tempValue;
            if (BSCtrl.GetFeatureValue(FeatureID.GraphicEQBand3Gain, ref tempValue) == true)
                returnValue[2] = tempValue;
            if (BSCtrl.GetFeatureValue(FeatureID.GraphicEQBand4Gain, ref tempValue) == true)
                returnValue[3] = tempValue;
            if (BSCtrl.GetFeatureValue(FeatureID.GraphicEQBand5Gain, ref tempValue) == true)
                returnValue[4] = tempValue;
            if (BSCtrl.GetFeatureValue(FeatureID.GraphicEQBand6Gain, ref tempValue) == true)
                returnValue[5] = tempValue;
            if (BSCtrl.GetFeatureValue(FeatureID.GraphicEQBand7Gain, ref tempValue) == true)
                returnValue[6] = tempValue;
            if (BSCtrl.GetFeatureValue(FeatureID.GraphicEQBand8Gain, ref tempValue) == true)
                returnValue[7] = tempValue;
            if (BSCtrl.GetFeatureValue(FeatureID.GraphicEQBand9Gain, ref tempValue) == true)
                returnValue[8] = tempValue;
            if (BSCtrl.GetFeatureValue(FeatureID.GraphicEQBand10Gain, ref tempValue) == true)
                returnValue[9] = tempValue;
            return returnValue;
        }

        /// <summary>
        /// Uses exact float equality. A gain of 1.0 against a stored 1.0001 fails. The preset's
        /// BandList must hold at least AFloatList.Length entries; loaded presets always hold ten.
        /// </summary>
        private Boolean CheckPresetInfoList(Boolean AEnableValue, UInt32 AModeID, Single[] AFloatList, GraphicEQPresetInfo APresetInfo)
        {
            if (AEnableValue != APresetInfo.Enable)
                return false;

            for (int i = 0; i < AFloatList.Length; i++)
                if (AFloatList[i] != APresetInfo.BandList[i])
                    return false;

            return true;
        }

        /// <summary>
        /// Does nothing if the ID is already active or no preset has that ID. Otherwise it saves
        /// Custom EQ if leaving it, applies the first preset with the ID, then updates the active
        /// fields, registry and listeners. PresetInfoListIndex is read only after a successful
        /// apply, so its starting 0 is never used.
        /// </summary>
        private void SetActivePreset(UInt32 APresetID)
        {
            Boolean activepresetchanged = false;
            int PresetInfoListIndex = 0;

            // flag to avoid OnBaseControlFeatureStatusChanged deal with GraphicEQ updated by self
            bUpdatePresetSettings = true;

            //set activepresetid
            if (APresetID != _activepresetid)
            {
                // Must run before the lookup. It re-saves Custom EQ's live values before they are
                // overwritten, and it re-appends Custom EQ to the list, which the loop then scans.
                if (_activepresetuniqueid == CustomFactoryGraphicEQPresetUniqueID)
                    CreateUniqueFactoryPreset(false);

                for (int i = 0; i < PresetInfoList.Count; i++)
                {
                    if (PresetInfoList[i].PresetID == APresetID)
                    {
                        activepresetchanged = ApplyPresetSettings(PresetInfoList[i]);
                        PresetInfoListIndex = i;
                        break;
                    }
                }
            }

            if (activepresetchanged)
            {
                _activepresetid = APresetID;
                _activepresetuniqueid = PresetInfoList[PresetInfoListIndex].UniqueID;
                CurrentPresetInfo =  PresetInfoList[PresetInfoListIndex];
                StoreActivePresetID(_activepresetuniqueid);
                NotifyPresetStatusChanged(PresetStatusID.ActivePresetChanged);
            }

            bUpdatePresetSettings = false;
        }

        /// <summary>
        /// Stored under the hardware ID key, so each device remembers its own preset.
        /// </summary>
        private void StoreActivePresetID(String AUniqueID)
        {
            RegistryUtil.SetAppCurrentUserRegistryKey(CurrentHardwareID, RegKeyEQPreset, AUniqueID);
        }

        /// <summary>
        /// Case-insensitive and returns the first match. With no match it returns a new, default
        /// GraphicEQPresetInfo.
        /// </summary>
        private GraphicEQPresetInfo GetPresetInfo(String AUniqueID)
        {
            for (int i = 0; i < PresetInfoList.Count; i++)
                if (PresetInfoList[i].UniqueID.ToUpper() == AUniqueID.ToUpper())
                    return PresetInfoList[i];

            return new GraphicEQPresetInfo();
        }

        /// <summary>
        /// Removes only the first case-insensitive match. With no match it does nothing.
        /// </summary>
        private void RemovePresetInfo(String AUniqueID)
        {
            Int32 index = -1;
            for (int i = 0; i < PresetInfoList.Count; i++)
            {
                if (PresetInfoList[i].UniqueID.ToUpper() == AUniqueID.ToUpper())
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0)
                PresetInfoList.RemoveAt(index);
        }

        /// <summary>
        /// Compares the preset with live device values.
        /// </summary>
        private Boolean CheckMatchPresetInfo(GraphicEQPresetInfo APresetInfo)
        {
            // compare xml stored features first
            return CompareFeatureSettings(APresetInfo);
        }

        /// <summary>
        /// The counter is reset only by InitializePresetList. Custom EQ is saved with id "0", so
        /// its reloads do not consume counter values.
        /// </summary>
        private UInt32 GetNextPresetID()
        {
            UserPresetID++;
            return UserPresetID;
        }

        /// <summary>
        /// Orders factory presets before user presets, and by name within a category using
        /// String.CompareTo. It is applied only to user file contents, so in practice it sorts by
        /// name.
        /// </summary>
        private int PresetComparisonFunction(GraphicEQPresetInfo p1, GraphicEQPresetInfo p2)
        {
            if (p1.Category == p2.Category)
                return p1.PresetName.CompareTo(p2.PresetName);
            if (p1.Category == PresetCategory.Factory)
                return -1;

            return 1;
        }

        /// <summary>
        /// Expects a creative_presets root with a version attribute accepted by
        /// Util.CheckVersionCompatiblity, then reads preset elements inside graphic_eq. Returns
        /// FileNotFound for a missing file, SyntaxError when the root check fails, and Success
        /// otherwise, even with zero presets. Preset elements with no unique_id, or an empty one,
        /// are skipped. A missing name becomes "", a missing enable becomes false, and a missing
        /// band becomes 0.
        /// </summary>
        private PresetLoadStatusID LoadPresetFromXML(String AFilename, Boolean AIsFactoryPreset, List<GraphicEQPresetInfo> APresetList)
        {
            PresetLoadStatusID status = PresetLoadStatusID.SyntaxError;

            // ensure file exist
            if (File.Exists(AFilename))
            {
                XmlParserUtil.XMLElementInfo RootInfo = new XmlParserUtil.XMLElementInfo();
                RootInfo.Attributes = new System.Collections.Hashtable();
                RootInfo.ElementList = new List<XmlParserUtil.XMLElementInfo>();
                if ((XmlParserUtil.LoadXmlFile(AFilename, ref RootInfo)) &&
                     (RootInfo.Key == strXMLHeader) &&
                     (RootInfo.Attributes.ContainsKey(strXMLVersion)) &&
                     (Util.CheckVersionCompatiblity(CurrentXMLVersion, (String)RootInfo.Attributes[strXMLVersion]) >= 0))
                {
                    status = PresetLoadStatusID.Success;
                    // parse root nodes
                    for (int i = 0; i < RootInfo.ElementList.Count; i++)
                    {
                        if (RootInfo.ElementList[i].Key == strXMLGraphicEQ)
                        {
                            // parse preset nodes
                            List<XmlParserUtil.XMLElementInfo> info = RootInfo.ElementList[i].ElementList;
                            for (int j = 0; j < info.Count; j++)
                            {
                                if ((info[j].Key == strXMLPreset) &&
                                     (info[j].Attributes.ContainsKey(strXMLUniqueID)))
                                {
                                    String UniqueID = (String)info[j].Attributes[strXMLUniqueID];
                                    if (UniqueID != "")
                                    {
                                        String pid = (info[j].Attributes.ContainsKey(strXMLID)) ? (String)info[j].Attributes[strXMLID] : "";
                                        GraphicEQPresetInfo p = new GraphicEQPresetInfo();
                                        p.UniqueID = UniqueID;

                                        // assign presetid sequentially for userpresets
                                        if (String.IsNullOrEmpty(pid)) p.PresetID = GetNextPresetID();
                                        else p.PresetID = Util.ConvertStringToUInt(pid);

                                        p.PresetName = (info[j].Attributes.ContainsKey(strXMLName)) ? (String)info[j].Attributes[strXMLName] : "";
                                        // Category depends only on which file was read, not on
                                        // file contents.
                                        p.Category = (AIsFactoryPreset) ? PresetCategory.Factory : PresetCategory.User;

                                        // eq properties
                                        p.Enable = (info[j].Attributes.ContainsKey(strXMLEnable)) ? Util.ConvertStringToBool((String)info[j].Attributes[strXMLEnable]) : false;
                                        p.BandList = new float[10];
                                        p.BandList[0] = (info[j].Attributes.ContainsKey(strXMLBand0)) ? Util.ConvertStringToFloat((String)info[j].Attributes[strXMLBand0]) : 0;
                                        p.BandList[1] = (info[j].Attributes.ContainsKey(strXMLBand1)) ? Util.ConvertStringToFloat((String)info[j].Attributes[strXMLBand1]) : 0;
                                        p.BandList[2] = (info[j].Attributes.ContainsKey(strXMLBand2)) ? Util.ConvertStringToFloat((String)info[j].Attributes[strXMLBand2]) : 0;
                                        p.BandList[3] = (info[j].Attributes.ContainsKey(strXMLBand3)) ? Util.ConvertStringToFloat((String)info[j].Attributes[strXMLBand3]) : 0;
                                        p.BandList[4] = (info[j].Attributes.ContainsKey(strXMLBand4)) ? Util.ConvertStringToFloat((String)info[j].Attributes[strXMLBand4]) : 0;
                                        p.BandList[5] = (info[j].Attributes.ContainsKey(strXMLBand5)) ? Util.ConvertStringToFloat((String)info[j].Attributes[strXMLBand5]) : 0;
                                        p.BandList[6] = (info[j].Attributes.ContainsKey(strXMLBand6)) ? Util.ConvertStringToFloat((String)info[j].Attributes[strXMLBand6]) : 0;
                                        p.BandList[7] = (info[j].Attributes.ContainsKey(strXMLBand7)) ? Util.ConvertStringToFloat((String)info[j].Attributes[strXMLBand7]) : 0;
                                        p.BandList[8] = (info[j].Attributes.ContainsKey(strXMLBand8)) ? Util.ConvertStringToFloat((String)info[j].Attributes[strXMLBand8]) : 0;
                                        p.BandList[9] = (info[j].Attributes.ContainsKey(strXMLBand9)) ? Util.ConvertStringToFloat((String)info[j].Attributes[strXMLBand9]) : 0;

                                        APresetList.Add(p);
                                    }
                                }
                            }
                            // Only the first graphic_eq element is read; any later ones are
                            // ignored.
                            break;
                        }
                    }
                }
            }
            else
            {
                status = PresetLoadStatusID.FileNotFound;
            }
            return status;
        }

        /// <summary>
        /// Bands the device cannot read are skipped and count as matching. The enable flag is
        /// compared even when its read fails, and a failed read counts as false.
        /// </summary>
        private Boolean CompareFeatureSettings(GraphicEQPresetInfo APresetInfo)
        {
            Boolean EnableValue = GetCurrentEnableValue();
            if (EnableValue != APresetInfo.Enable)
                return false;

            Single tempValue = 0;
            for (int i = 0; i < GraphicEQBandFeatureList.Length; i++)
            {
                if ((BSCtrl.GetFeatureValue(GraphicEQBandFeatureList[i], ref tempValue) == true)
                    && (tempValue != APresetInfo.BandList[i]))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Returns true when no re-search is needed: no current preset, an unreadable value, a
        /// value equal to the preset's, or a feature outside enable and the ten bands. It returns
        /// false only when a readable value differs.
        /// </summary>
        private Boolean CheckIDModified(GraphicEQPresetInfo APresetInfo, FeatureID AID)
        {
            //bail out if cannot find any preset
            if (APresetInfo.Equals(default(GraphicEQPresetInfo)))
                return true;

            Boolean ReturnValue = false;
            Single FloatValue = 0;
            switch (AID)
            {
                case FeatureID.GraphicEQEnable:
                    return (BSCtrl.GetFeatureValue(AID, ref ReturnValue) == true) ? ReturnValue == APresetInfo.Enable : true;
                case FeatureID.GraphicEQBand1Gain:
                    return (BSCtrl.GetFeatureValue(AID, ref FloatValue) == true) ? FloatValue == APresetInfo.BandList[0] : true;
                case FeatureID.GraphicEQBand2Gain:
                    return (BSCtrl.GetFeatureValue(AID, ref FloatValue) == true) ? FloatValue == APresetInfo.BandList[1] : true;
                case FeatureID.GraphicEQBand3Gain:
                    return (BSCtrl.GetFeatureValue(AID, ref FloatValue) == true) ? FloatValue == APresetInfo.BandList[2] : true;
                case FeatureID.GraphicEQBand4Gain:
                    return (BSCtrl.GetFeatureValue(AID, ref FloatValue) == true) ? FloatValue == APresetInfo.BandList[3] : true;
                case FeatureID.GraphicEQBand5Gain:
                    return (BSCtrl.GetFeatureValue(AID, ref FloatValue) == true) ? FloatValue == APresetInfo.BandList[4] : true;
                case FeatureID.GraphicEQBand6Gain:
                    return (BSCtrl.GetFeatureValue(AID, ref FloatValue) == true) ? FloatValue == APresetInfo.BandList[5] : true;
                case FeatureID.GraphicEQBand7Gain:
                    return (BSCtrl.GetFeatureValue(AID, ref FloatValue) == true) ? FloatValue == APresetInfo.BandList[6] : true;
                case FeatureID.GraphicEQBand8Gain:
                    return (BSCtrl.GetFeatureValue(AID, ref FloatValue) == true) ? FloatValue == APresetInfo.BandList[7] : true;
                case FeatureID.GraphicEQBand9Gain:
                    return (BSCtrl.GetFeatureValue(AID, ref FloatValue) == true) ? FloatValue == APresetInfo.BandList[8] : true;
                case FeatureID.GraphicEQBand10Gain:
                    return (BSCtrl.GetFeatureValue(AID, ref FloatValue) == true) ? FloatValue == APresetInfo.BandList[9] : true;
            }
            return true;
        }

        #endregion

        #region Custom Methods

        /// <summary>
        /// Writes enable, then the ten gains in band order. It ignores SetFeatureValue results and
        /// always returns true. Each write can raise FeatureStatusChanged, which is why
        /// SetActivePreset raises bUpdatePresetSettings around this call.
        /// </summary>
        private Boolean ApplyPresetSettings(GraphicEQPresetInfo APresetInfo)
        {
            BSCtrl.SetFeatureValue(FeatureID.GraphicEQEnable, APresetInfo.Enable);

            for (int i = 0; i < GraphicEQBandFeatureList.Length; i++)
                BSCtrl.SetFeatureValue(GraphicEQBandFeatureList[i], APresetInfo.BandList[i]);

            return true;
        }

        /// <summary>
        /// Replaces the user file with one holding only Custom EQ built from live device values,
        /// then swaps the list entry for the reloaded one. Other user presets stay in the list but
        /// are no longer in the file. It returns true when the file did not exist beforehand,
        /// whatever the save result. The registry is not written here. CurrentPresetInfo is updated
        /// even when ASetAsActivePreset is false.
        /// </summary>
        private Boolean CreateUniqueFactoryPreset(Boolean ASetAsActivePreset)
        {
            Boolean bnew = false;
            // overwrite current settings into first factory preset
            String filename = UserPresetFilename;
            if (File.Exists(filename))
                File.Delete(filename);
            else
                bnew = true;

            if (SaveCurrentSettingsToPreset(filename, CustomFactoryGraphicEQPresetUniqueID, "Custom EQ"))
            {
                // Removing first keeps the list from holding two Custom EQ entries after the
                // reload appends one.
                RemovePresetInfo(CustomFactoryGraphicEQPresetUniqueID);
                if (LoadPresetList(UserPresetFilename, PresetInfoList, false) && (PresetInfoList.Count > 0) &&
                    (PresetInfoList[PresetInfoList.Count - 1].UniqueID == CustomFactoryGraphicEQPresetUniqueID))
                {
                    // The reloaded file contains only the Custom EQ preset, so it is the last
                    // entry appended to the list; a file saved without it changes nothing here.
                    CurrentPresetInfo = PresetInfoList[PresetInfoList.Count - 1];
                    if (ASetAsActivePreset)
                    {
                        _activepresetid = CurrentPresetInfo.PresetID;
                        _activepresetuniqueid = CurrentPresetInfo.UniqueID;
                    }
                }
            }
            return bnew;
        }

        #endregion

        #region Save Methods

        /// <summary>
        /// Creates the per-hardware folder on first save, since the path under Common Documents may
        /// not exist yet.
        /// </summary>
        private Boolean SaveCurrentSettingsToPreset(String AFilename, String AUniqueID, String APresetName)
        {
            String theDir = Path.GetDirectoryName(AFilename);
            if (!Directory.Exists(theDir))
                Directory.CreateDirectory(theDir);
            return SaveCurrentSettingsToXML(AFilename, AUniqueID, APresetName);
        }

        /// <summary>
        /// Builds an element whose single child is a text node, giving
        /// &lt;ATitle&gt;AValue&lt;/ATitle&gt;.
        /// </summary>
        private static XmlElement CreateChildTextNode(XmlDocument AxmlDoc, String ATitle, String AValue)
        {
            XmlElement xEle;
            xEle = AxmlDoc.CreateElement(ATitle);
            XmlText titleText = AxmlDoc.CreateTextNode("");
            titleText.Value = AValue;
            xEle.AppendChild(titleText);
            return xEle;
        }

        /// <summary>
        /// Because the file is deleted first, Load always throws FileNotFoundException, so a fresh
        /// header with version 1.0 is always written. Any other failure, including one from Save,
        /// is caught and returns false after a debug print.
        /// </summary>
        private Boolean SaveCurrentSettingsToXML(String AFilename, String AUniqueID, String AProfileName)
        {
            Boolean FileSaved = false;
            try
            {
                if (File.Exists(AFilename))
                    File.Delete(AFilename);

                XmlDocument xmlDoc = new XmlDocument();

                // try load xml file, create xml with header if failed
                try { xmlDoc.Load(AFilename); }
                catch (FileNotFoundException)
                {
                    // used xmlTextwriter to create a simple hierarchy
                    XmlTextWriter xmlTWriter = new XmlTextWriter(AFilename, Encoding.UTF8);
                    xmlTWriter.Formatting = System.Xml.Formatting.Indented;
                    xmlTWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                    xmlTWriter.WriteStartElement(strXMLHeader);
                    xmlTWriter.WriteAttributeString(strXMLVersion, CurrentXMLVersion);
                    xmlTWriter.Close();

                    // load the newly created file
                    xmlDoc.Load(AFilename);
                }

                // attach effect to root node
                XmlNode root = xmlDoc.DocumentElement;

                // save set of similar features into <graphic_eq>
                XmlElement equalizer = xmlDoc.CreateElement(strXMLGraphicEQ);
                root.AppendChild(equalizer);

                // The "0" becomes the preset's id attribute, so the reloaded Custom EQ gets its ID
                // from the file rather than from the counter.
                InsertPresetSettings(xmlDoc, equalizer, "0");
                xmlDoc.Save(AFilename);
                FileSaved = true;
            }
            catch { Util.PrintDebug("Error in saving profile name: " + AFilename); }
            return FileSaved;
        }

        /// <summary>
        /// Writes a preset element with the fixed "Custom EQ" name and unique id, plus the given
        /// id. Enable and gain attributes are written only for values the device returns as
        /// strings; any left out load back as false or 0.
        /// </summary>
        private void InsertPresetSettings(XmlDocument xmlDoc, XmlElement xmlEle, String APresetID)
        {
            // The preset node is written only when the device supports GraphicEQ. Otherwise the
            // file gets an empty graphic_eq element.
            if (BSCtrl.ValidateFeatureMainID(MainFeatureID.GraphicEQ) == FeatureAvailability.Supported)
            {
                String value = "";
                // build preset node
                XmlElement preset = xmlDoc.CreateElement(strXMLPreset);
                preset.SetAttribute(strXMLName, "Custom EQ");
                if (APresetID != "") preset.SetAttribute(strXMLID, APresetID);

                // set feature values
                if (BSCtrl.GetFeatureValueInString(FeatureID.GraphicEQEnable, ref value))
                    preset.SetAttribute(strXMLEnable, value);
                if (BSCtrl.GetFeatureValueInString(FeatureID.GraphicEQBand1Gain, ref value))
                    preset.SetAttribute(strXMLBand0, value);
                if (BSCtrl.GetFeatureValueInString(FeatureID.GraphicEQBand2Gain, ref value))
                    preset.SetAttribute(strXMLBand1, value);
                if (BSCtrl.GetFeatureValueInString(FeatureID.GraphicEQBand3Gain, ref value))
                    preset.SetAttribute(strXMLBand2, value);
                if (BSCtrl.GetFeatureValueInString(FeatureID.GraphicEQBand4Gain, ref value))
                    preset.SetAttribute(strXMLBand3, value);
                if (BSCtrl.GetFeatureValueInString(FeatureID.GraphicEQBand5Gain, ref value))
                    preset.SetAttribute(strXMLBand4, value);
                if (BSCtrl.GetFeatureValueInString(FeatureID.GraphicEQBand6Gain, ref value))
                    preset.SetAttribute(strXMLBand5, value);
                if (BSCtrl.GetFeatureValueInString(FeatureID.GraphicEQBand7Gain, ref value))
                    preset.SetAttribute(strXMLBand6, value);
                if (BSCtrl.GetFeatureValueInString(FeatureID.GraphicEQBand8Gain, ref value))
                    preset.SetAttribute(strXMLBand7, value);
                if (BSCtrl.GetFeatureValueInString(FeatureID.GraphicEQBand9Gain, ref value))
                    preset.SetAttribute(strXMLBand8, value);
                if (BSCtrl.GetFeatureValueInString(FeatureID.GraphicEQBand10Gain, ref value))
                    preset.SetAttribute(strXMLBand9, value);
                // Always the Custom EQ id, whatever unique id the caller passed to
                // SaveCurrentSettingsToXML.
                preset.SetAttribute(strXMLUniqueID, CustomFactoryGraphicEQPresetUniqueID);
                xmlEle.AppendChild(preset);
            }
        }
        #endregion
    }
}
