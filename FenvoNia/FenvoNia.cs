using System;

namespace FenvoNia
{

  /// <summary>
  /// Enumerations of AudioPromptControlMode ID
  /// </summary>
  public enum AudioPromptControlModeID : uint
  {
    VoiceTones = 0,
    Tones = 1,
    None = 2,
  }

  public enum CTDCRetCode
  {
    RetCode_Success,
    RetCode_Fail
  }

  /// <summary>
  /// Delegate type for device control feature change notifications.
  /// </summary>
  public delegate void DeviceControlFeatureChangedEvent(DeviceControlFeatureChangedID AChangedID, uint AFeatureID);

  public enum DeviceControlFeatureChangedID
  {
    DevFeatureValue,
    DeviceSettingsChanged
  }

  public enum DeviceType
  {
    Unknown_Device,
    USB_HID_Device,
    USB_SoundCore_Device,
    PCI_SoundCore_Device
  }

  /// <summary>
  /// Enumerations of DialogPlusMode ID
  /// </summary>
  public enum DialogPlusModeID : uint
  {
    /// <summary>
    /// Equals to DialogPlusModeID.Normal
    /// </summary>
    Default = Normal,
    Normal = 0,
    Balanced = 1,
    DialogFocus = 2,
  }

  public enum FeatureAvailability
  {
    Supported,
    NotSupported,
    Hidden,
    CurrentlyUnavailable
  }

  /// <summary>
  /// Enumerations of feature ID
  /// </summary>
  public enum FeatureID : uint
  {
    /// <summary>
    /// Each FeatureID divided by 100 gives its MainFeatureID. For example, 102 / 100 = 1
    /// (Surround), 10101 / 100 = 101 (SpeakerProfile), and 299901 / 100 = 2999 (Device). New IDs
    /// must keep this scheme.
    /// </summary>
    SurroundMode = 102,
    DialogPlusEnable = 201,
    DialogPlusValue = 202,
    DialogPlusMode = 203,
    SmartVolumePlusMode = 301,
    GraphicEQEnable = 401,
    GraphicEQActivePreset = 402,
    GraphicEQEnumPreset = 403,
    GraphicEQSavePreset = 404,
    GraphicEQRemovePreset = 405,
    GraphicEQPreampGain = 406,
    GraphicEQBand1Gain = 407,
    GraphicEQBand2Gain = 408,
    GraphicEQBand3Gain = 409,
    GraphicEQBand4Gain = 410,
    GraphicEQBand5Gain = 411,
    GraphicEQBand6Gain = 412,
    GraphicEQBand7Gain = 413,
    GraphicEQBand8Gain = 414,
    GraphicEQBand9Gain = 415,
    GraphicEQBand10Gain = 416,
    GraphicEQBassGain = 417,
    GraphicEQTrebleGain = 418,
    RoarEnable = 501,
    SpeakerActiveProfile = 10101,
    SpeakerEnumProfile = 10102,
    XVoiceMasterEnable = 100001,
    MicSmartVolumeEnable = 100101,
    MicSmartVolumeValue = 100102,
    MicSmartVolumeMode = 100103,
    VoiceFocusButtonEnable = 100201,
    VoiceFXActivePreset = 100301,
    VoiceFXEnumPreset = 100302,
    VoiceFXPlayVoice = 100303,
    FirmwareVersion = 200001,
    RestoreDefault = 200101,
    ControlPermissionEnable = 200201,
    AudioPromptControlEnumMode = 200301,
    AudioPromptControlActiveMode = 200302,
    DeviceDisplayTimeGetTime = 200401,
    DeviceDisplayTimeSetTime = 200402,
    DeviceReset = 299901,
    EndpointChanged = 299902,
  }

  /// <summary>
  /// The callback receives the struct by ref, so fields it writes, such as FeatureValue or
  /// HasValue, reach the caller.
  /// </summary>
  public delegate bool GetParamValue(ref FeatureInfo AFeatureInfo);
  /// <summary>
  /// FeatureInfo is a struct passed by value here, so changes the callback makes to its fields are
  /// not seen by the caller.
  /// </summary>
  public delegate bool SetParamValue(FeatureInfo AFeatureInfo);

  public struct FeatureInfo
  {
    public FeatureID ID;
    public FeatureAvailability Availability;
    public GetParamValue GetParamValueFunc;
    public SetParamValue SetParamValueFunc;

    public FeatureValueType ValueType;
    public bool HasValue;
    /// <summary>
    /// This holds a boxed value whose runtime type should match ValueType. Check HasValue before
    /// reading it.
    /// </summary>
    public object FeatureValue;
    public float MaxFloat;
    public float MinFloat;
    public float StepFloat;
    public ulong BitmaskInfoFlag;
  }

  public enum FeatureValueType
  {
    Boolean, UnsignedInteger, Float, List, Long, String, Command
  }

  /// <summary>
  /// Enumerations of GraphicEQ PresetID
  /// </summary>
  public enum GraphicEQPresetID : uint
  {
    /// <summary>
    /// Equals to GraphicEQPresetID.WelleTro
    /// </summary>
    Default = GraphicEQPresetID.WelleTro,
    /// <summary>
    /// Default shares the value 2 with WelleTro. Enum.ToString and Enum.GetName may return either
    /// name for that value, so compare numbers rather than names.
    /// </summary>
    Custom = 0,
    Acoustic = 1,
    WelleTro = 2,
    Cinemania = 3,
    Classical = 4,
    Country = 5,
    Dance = 6,
    Flat = 7,
    GameOn = 8,
    HipHop = 9,
    Jazz = 10,
    NewAge = 11,
    Pop = 12,
    RnB = 13,
    Rock = 14,
    SonicBass = 15,
    Vocal = 16
  }

  public struct GraphicEQPresetInfo
  {
    public string UniqueID;
    /// <summary>
    /// This is uint rather than GraphicEQPresetID, so it can hold values that are not members of
    /// that enum.
    /// </summary>
    public uint PresetID;
    public string PresetName;
    public PresetCategory Category;
    public bool Enable;
    /// <summary>
    /// This array is reference-typed, so copying the struct shares the same array.
    /// </summary>
    public float[] BandList;
  }

  /// <summary>
  /// Enumerations of main feature ID
  /// </summary>
  public enum MainFeatureID : uint
  {
    Surround = 1,
    /// <summary>
    /// Members without an explicit value take the previous value plus one, so DialogPlus is 2 and
    /// Roar is 5. Inserting or reordering members here shifts those numbers and breaks the
    /// FeatureID / 100 mapping.
    /// </summary>
    DialogPlus,
    SmartVolumePlus,
    GraphicEQ,
    Roar,
    SpeakerProfile = 101,
    XVoice = 1000,
    /// <summary>
    /// MicSmartVolume, VoiceFocus and VoiceFX take the values 1001 to 1003 implicitly. Their
    /// FeatureIDs start at 100101, 100201 and 100301.
    /// </summary>
    MicSmartVolume,
    VoiceFocus,
    VoiceFX,
    Firmware = 2000,
    /// <summary>
    /// Restore through DeviceDisplayTime take the values 2001 to 2004 implicitly.
    /// </summary>
    Restore,
    ControlPermission,
    AudioPromptControl,
    DeviceDisplayTime,
    Device = 2999
  }
  public struct MainFeatureInfo
  {
    public MainFeatureID MainID;
    public FeatureAvailability Availability;
    /// <summary>
    /// This is a non-generic Hashtable, so keys and values come back as object and need casting.
    /// </summary>
    public System.Collections.Hashtable FeatureList;
  }

  /// <summary>
  /// Enumerations of MicSmartVolumePlusMode ID
  /// </summary>
  public enum MicSmartVolumeModeID : uint
  {
    /// <summary>
    /// Equals to MicSmartVolumeModeID.Near
    /// </summary>
    Default = MicSmartVolumeModeID.Near,
    /// <summary>
    /// Default duplicates Near (0), which is also the zero value of any uninitialized field of this
    /// type.
    /// </summary>
    Near = 0,
    Far = 1,
  }

  public enum PresetCategory
  {
    Factory,
    User
  }
  public struct PresetInfo
  {
    public UInt32 PresetID;
    public string PresetName;
    public PresetCategory Category;
  }

  public enum PresetLoadStatusID
  {
    Success,
    FileNotFound,
    SyntaxError
  }

  /// <summary>
  /// Delegate type for preset status change notifications.
  /// </summary>
  public delegate void PresetStatusChangedEvent(PresetStatusID AID);

  /// <summary>
  /// Enumerations of preset status id
  /// </summary>
  public enum PresetStatusID
  {
    ActivePresetChanged,
    PresetListChanged
  }

  public enum ProfileCategory
  {
    Factory,
    User
  }

  /// <summary>
  /// Enumerations of ProfileID
  /// </summary>
  public enum ProfileID : UInt32
  {
    /// <summary>
    /// Same as ProfileID.WelleTro
    /// </summary>
    Default = WelleTro,
    /// <summary>
    /// Values start at 1, so a zero-initialized ProfileID field matches no member, including
    /// Default.
    /// </summary>
    WelleTro = 1,
    LiveConcert = 2,
    AudiophileBliss = 3,
    GameOn = 4,
    SonicBass = 5,
    Cinemania = 6,
    PersonalSound = 7,
  }
  public struct ProfileInfo
  {
    public UInt32 ProfileID;
    public string ProfileName;
    public ProfileCategory Category;
  }

  public enum ProfileLoadStatusID
  {
    Success,
    FileNotFound,
    SyntaxError,
    DeviceCheckFailed
  }

  /// <summary>
  /// Delegate type for profile status change notifications.
  /// </summary>
  public delegate void ProfileStatusChangedEvent(ProfileStatusID AID);

  /// <summary>
  /// Enumerations of profile status id
  /// </summary>
  public enum ProfileStatusID
  {
    ActiveProfileChanged,
    ProfileListChanged
  }
  public struct SWProfileInfo
  {
    public String UniqueID;
    /// <summary>
    /// This is a raw UInt32 and is not constrained to the ProfileID members.
    /// </summary>
    public UInt32 ProfileID;
    public string ProfileName;
    public ProfileCategory Category;
    public string Filename;
    /// <summary>
    /// Copying this struct shares the same Hashtable instance.
    /// </summary>
    public System.Collections.Hashtable ContentXMLList;
  }

  /// <summary>
  /// Enumerations of SmartVolumePlusMode ID
  /// </summary>
  public enum SmartVolumePlusModeID : uint
  {
    /// <summary>
    /// Equals to SmartVolumePlusModeID.Auto
    /// </summary>
    Default = SmartVolumePlusModeID.Auto,
    Auto = 0,
    NightMode = 1,
  }

  /// <summary>
  /// Enumerations of SurroundMode ID
  /// </summary>
  public enum SurroundModeID : uint
  {
    /// <summary>
    /// Equals to SurroundModeID.Normal, but you should specify one of the values instead of using it directly.
    /// </summary>
    Default = SurroundModeID.Normal,
    Normal = 0,
    Wide = 1,
    UltraWide = 2,
  }

  /// <summary>
  /// Enumerations of VoiceFXPreset ID
  /// </summary>
  public enum VoiceFXPresetID : uint
  {

    /// <summary>
    /// Equals to VoiceFXPresetID.Neutral
    /// </summary>
    Default = Neutral,
    /// <summary>
    /// The value 6 is not assigned, so casting 6 gives an undefined member. Use Enum.IsDefined to
    /// check such values.
    /// </summary>
    Neutral = 0,
    Male = 1,
    Female = 2,
    Kid = 3,
    Elderly = 4,
    DeepVoice = 5,
    Unstable = 7,
    Emo = 8,
    Elf = 9,
    Dwarf = 10,
    Demon = 11,
    InFiltrator = 12,
    Brute = 13,
    Orc = 14,
    Marine = 15,
    Chipmunk = 16,
    Robot = 17,
    Yell = 18,
  }

  /// <summary>
  /// Enumerations of VoiceFocusMode ID
  /// </summary>
  public enum VoiceFocusModeID : uint
  {
    /// <summary>
    /// Equals to VoiceFocusModeID.Private
    /// </summary>
    Default = VoiceFocusModeID.Private,
    /// <summary>
    /// Degree360 is 0, so a zero-initialized value is Degree360 and not Default, which is Private
    /// (1).
    /// </summary>
    Degree360 = 0,
    Private = 1,
  }
}
