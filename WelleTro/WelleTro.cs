/*
 * Declares shared identifiers for app pages, device-manager notifications, update-download
 * decisions, feature lists and page-state changes, plus the callback signatures that pass them. It
 * holds no behaviour of its own.
 */
namespace WelleTro
{
    public enum CTPageID
    {
        /// <summary>
        /// Blank is first and so has value 0, which makes it the value of default(CTPageID) and of
        /// any unassigned field of this type.
        /// </summary>
        Blank,
        SpeakerProfile,
        SpeakerProfileSettings,
        Roar,
        SmartVolume,
        Equalizer,
        Surround,
        DialogPlus,
        SmartVoice,
        CallPrivacy,
        VoiceMorph,
        SpeakerSettings,
        Language,
        About
    }

    public delegate void DeviceManagerFeatureChangedEvent(FenvoNia.DeviceControlFeatureChangedID AChangedID, FenvoNia.MainFeatureID AMainID, FenvoNia.FeatureID AID);
    public delegate void DeviceManagerStatusChangedEvent(DeviceManagerStatusID AID);

    public enum DeviceManagerStatusID
    {
        SupportedDeviceListChanged,
        CurrentDeviceChanged,
        CurrentEndpointListChanged,
        ControlPermissionChanged,
        RefreshCurrentDeviceSettings,
    }

    public enum DownloadUpdateStatus
    {
        ProceedDownload,
        ProceedInstall,
        CancelDownload,
        CancelUpdate,
        /// <summary>
        /// Unknown is last and so has value 4, while default(DownloadUpdateStatus) is 0, which is
        /// ProceedDownload.
        /// </summary>
        Unknown
    }

    public delegate void DownloadUpdateStatusChangedEvent(WelleTro.DownloadUpdateStatus AStatus);

    public enum MainFeatureListItemID
    {
        /// <summary>
        /// The values are set explicitly, so reordering the members keeps their numbers. Unknown is
        /// 0, which is also the default.
        /// </summary>
        Unknown = 0,
        SpkProfile = 1, 
        SpkRoar = 2,
        SpkSmartVolume = 3,
        MicSmartVoice = 4,
        MicCallPrivacy = 5,
        MicVoiceMorph = 6,
    }

    public enum MainFeaturesListType
    {
        SpeakerFeaturesList,
        MicrophoneFeaturesList,
    }

    public delegate void PageStateChangedEvent(PageStateChangedID AEventID, int AParam);

    public enum PageStateChangedID
    {
        LaunchPage,
        FreezePageNavigation,
        UnfreezePageNavigation,
        FlashAppMessage,
        EnableRevertButton,
        DisableRevertButton,
        HideMenuSelection,
        ShowMenuSelection,
        CloseOptionPage
    }

    /// <summary>
    /// As a struct, a default instance has both DeviceID and DisplayName null, not empty.
    /// </summary>
    public struct StDeviceInfo
    {
        public string DeviceID;
        public string DisplayName;
    }

    public enum UpdateCheckStatus
    {
        /// <summary>
        /// NoUpdateIsAvailable has value 0 and is the default.
        /// </summary>
        NoUpdateIsAvailable,
        UpdateIsAvailable,
        FailToCheck
    }
}
