/*
 * Hosts a list of device-feature items and an optional master switch, and keeps them in step with
 * the device manager. The caller first chooses a speaker or microphone feature list through
 * FeaturesListType, then calls InitializeFeatures. That call subscribes to device feature changes
 * and fills the listbox with one MainFeatureControl for each feature the device supports. Device
 * value changes then flow back into each item's displayed state and the master toggle, and item
 * page events are re-raised to the host. A 50 ms dispatcher timer reveals or collapses the items
 * one at a time.
 */
using FenvoNia;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace WelleTro
{
    /// <summary>
    /// Interaction logic for MainFeatureListbox.xaml
    /// </summary>
    public partial class MainFeatureListbox : UserControl
    {
        #region public events / properties

        /// <summary>
        /// Re-raised from the inner listbox with this control as sender and the original event
        /// arguments.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;
        /// <summary>
        /// Raised for page events forwarded from any feature item and after a failed master-switch
        /// write in demo mode.
        /// </summary>
        public event PageStateChangedEvent PageStateChanged;

        /// <summary>
        /// Returns the whole configured list, including features the device does not support, so it
        /// can be longer than ItemCount.
        /// </summary>
        public MainFeatureListItemID[] FeaturesList
        {
            get { return CurrentFeaturesList; }
        }
        public int ItemCount
        {
            get { return lbMainFeature.Items.Count; }
        }

        /// <summary>
        /// Must be set before InitializeFeatures or RefreshList, which both read
        /// CurrentFeaturesList. Both handled list types turn the master control off. Any other
        /// value leaves the current list and master setting unchanged.
        /// </summary>
        public MainFeaturesListType FeaturesListType
        {
            set
            {
                switch (value)
                {
                    case MainFeaturesListType.SpeakerFeaturesList:
                        CurrentFeaturesList = SpeakerFeatureIDList;
                        ShowMasterControl = false;
                        break;
                    case MainFeaturesListType.MicrophoneFeaturesList:
                        CurrentFeaturesList = MicrophoneFeatureIDList;
                        ShowMasterControl = false;
                        break;
                }
            }
        }

        public MainFeatureListItemID SelectedItemID
        {
            // Returns Unknown when nothing is selected or the selected item is not a
            // MainFeatureControl.
            get
            {
                if (lbMainFeature.SelectedItem != null && lbMainFeature.SelectedItem is MainFeatureControl)
                {
                    return ((MainFeatureControl)lbMainFeature.SelectedItem).ID;
                }

                return MainFeatureListItemID.Unknown;
            }

            // Every item is scanned without stopping, so the last match wins. If no item has the
            // ID, the current selection is kept.
            set
            {
                for (int i = 0; i < lbMainFeature.Items.Count; i++)
                {
                    if (lbMainFeature.Items[i] is MainFeatureControl &&
                        ((MainFeatureControl)lbMainFeature.Items[i]).ID == value)
                    {
                        lbMainFeature.SelectedIndex = i;
                    }
                }
            }
        }

        public int SelectedIndex
        {
            get { return lbMainFeature.SelectedIndex; }
            // An out-of-range index is ignored silently rather than clearing the selection.
            set
            {
                if (value >= 0 && value < lbMainFeature.Items.Count)
                {
                    lbMainFeature.SelectedIndex = value;
                }
            }
        }
        #endregion

        #region private members / func
        /// <summary>
        /// Set while code writes btnMasterCtrl.IsChecked, so that OnMasterCtrlChecked ignores the
        /// Checked events this causes and does not write the value back to the device.
        /// </summary>
        bool bUpdateUI;
        DeviceManager DeviceMgr;
        bool ShowMasterControl;

        /// <summary>
        /// Device feature read and written by the master toggle. Its value changes also trigger
        /// UpdateMasterControl.
        /// </summary>
        FeatureID MasterCtrlFeatureID = FeatureID.XVoiceMasterEnable;

        MainFeatureListItemID[] SpeakerFeatureIDList = new MainFeatureListItemID[] {
            MainFeatureListItemID.SpkProfile,
            MainFeatureListItemID.SpkRoar,
            MainFeatureListItemID.SpkSmartVolume};

        MainFeatureListItemID[] MicrophoneFeatureIDList = new MainFeatureListItemID[] {
            MainFeatureListItemID.MicCallPrivacy,
            MainFeatureListItemID.MicVoiceMorph};

        /// <summary>
        /// Starts empty, so InitializeFeatures adds no items until FeaturesListType is set.
        /// </summary>
        MainFeatureListItemID[] CurrentFeaturesList = new MainFeatureListItemID[] { };

        #region Members of timer to show/hide FP items
        DispatcherTimer ShowHideTimer;
        /// <summary>
        /// Direction of the current timer animation, read on every tick.
        /// </summary>
        bool TimerToShowOrHide;     //True == show, False == Hide
        /// <summary>
        /// Cursor of the animation. Showing runs it up from 0 past Items.Count, and hiding runs it
        /// down from Items.Count past 0.
        /// </summary>
        int TimerCurrentIndex;
        /// <summary>
        /// True from the start of an animation until its final tick, so a second show or hide
        /// request is ignored rather than restarting the cursor.
        /// </summary>
        bool TimerBusy;
        #endregion

        #region Init / Release
        public MainFeatureListbox()
        {

            InitializeComponent();

            // Created stopped. It only runs between ShowAllFeatures or HideAllFeatures and the
            // tick that ends the pass.
            ShowHideTimer = new DispatcherTimer();
            ShowHideTimer.Tick += ShowHideTimer_Tick;
            ShowHideTimer.Interval = TimeSpan.FromMilliseconds(50);

        }
        #endregion

        #region Features Item handling
        /// <summary>
        /// Rebuilds the listbox from scratch. An item's ListIndex is its position in
        /// CurrentFeaturesList, not in the listbox, so unsupported features leave gaps. For
        /// example, Roar unsupported in the speaker list gives items with indexes 0 and 2.
        /// InsertFeatureItem later relies on these indexes to keep the order.
        /// </summary>
        public void InitializeFeatures(DeviceManager ADeviceMgr, Visibility AItemInitialVisibility)
        {
            DeviceMgr = ADeviceMgr;
            // The handler is added on every call, and nothing here removes it.
            DeviceMgr.FeatureStatusChanged += OnDeviceFeatureStatusChanged;

            ClearItems();

            for (int i = 0; i < CurrentFeaturesList.Length; i++)
            {
                MainFeatureListItemID id = CurrentFeaturesList[i];
                FeatureID DvCtrlID;

                if (SupportFeaturePage(id, out DvCtrlID))
                {
                    AddFeatureItem(id, DvCtrlID, i, AItemInitialVisibility);
                }
            }

            // The master grid is shown only when the list type allows it and the device supports
            // the master feature. UpdateMasterControl checks this visibility, so it is set first.
            if (ShowMasterControl && DeviceMgr.SupportFeatureID(MasterCtrlFeatureID))
            {
                gridMasterCtrl.Visibility = Visibility.Visible;
                UpdateMasterControl();
            }
            else
            {
                gridMasterCtrl.Visibility = Visibility.Collapsed;
            }
        }

        private void OnDeviceFeatureStatusChanged(DeviceControlFeatureChangedID AChangedID, MainFeatureID AMainID, FeatureID AID)
        {
            // Only value changes refresh the UI. Other kinds of change are ignored.
            if (AChangedID == DeviceControlFeatureChangedID.DevFeatureValue)
            {
                UpdateFeatureListItem(AID);

                if (AID == MasterCtrlFeatureID)
                {
                    UpdateMasterControl();
                }
            }
        }

        /// <summary>
        /// Used when the device rejected a write in demo mode. It re-syncs the master toggle from
        /// the device value, then asks the host to show a notice with parameter 0.
        /// </summary>
        void HandleDemoModeFeatureValueChanged(FeatureID AID)
        {
            bUpdateUI = true;

            if (AID == MasterCtrlFeatureID)
            {
                UpdateMasterControl();
            }

            bUpdateUI = false;

            NotifyPageStateChanged(PageStateChangedID.FlashAppMessage, 0);
        }

        protected virtual void NotifyPageStateChanged(PageStateChangedID AEventID, int AParam)
        {
            if (PageStateChanged != null)
            {
                PageStateChanged(AEventID, AParam);
            }
        }

        /// <summary>
        /// Does nothing while the grid is hidden. If the read fails, the toggle keeps its current
        /// state. bUpdateUI wraps the write so the resulting Checked event is not echoed back to
        /// the device.
        /// </summary>
        void UpdateMasterControl()
        {
            if (gridMasterCtrl.Visibility == Visibility.Visible)
            {
                bUpdateUI = true;

                bool bValue = false;
                if (DeviceMgr.GetFeatureValue(MasterCtrlFeatureID, ref bValue))
                {
                    btnMasterCtrl.IsChecked = bValue;
                }

                bUpdateUI = false;
            }
        }

        /// <summary>
        /// Finds the item bound to the changed feature and recomputes its ItemID. The
        /// speaker-profile item also gets a chance to handle other feature IDs through
        /// UpdateSpeakerProfileSettings. The scan stops at the first item that consumes the change.
        /// </summary>
        public void UpdateFeatureListItem(FeatureID AID)
        {
            for (int i = 0; i < lbMainFeature.Items.Count; i++)
            {
                if (lbMainFeature.Items[i] is MainFeatureControl)
                {
                    if (((MainFeatureControl)lbMainFeature.Items[i]).DvCtrlFeatureID == AID)
                    {
                        ((MainFeatureControl)lbMainFeature.Items[i]).ItemID = GetItemControlID(AID);
                        break;
                    }
                    else if (((MainFeatureControl)lbMainFeature.Items[i]).DvCtrlFeatureID == FeatureID.SpeakerActiveProfile)
                    {
                        if(((MainFeatureControl)lbMainFeature.Items[i]).UpdateSpeakerProfileSettings(DeviceMgr, AID))
                        {
                            break;
                        }
                    }
                }
            }
        }

        public void ClearAllFeatures()
        {
            ClearItems();
        }
        /// <summary>
        /// Removes the items only. Event subscriptions on the removed controls and on the device
        /// manager stay in place.
        /// </summary>
        void ClearItems()
        {
            lbMainFeature.Items.Clear();
        }

        /// <summary>
        /// The item's initial ItemID comes from the device's current value. Its page events are
        /// forwarded to this control's PageStateChanged. Only the speaker-profile item loads extra
        /// profile settings.
        /// </summary>
        MainFeatureControl CreateFeatureItem(MainFeatureListItemID AID, FeatureID DvCtrlID, int AListIndex, Visibility AInitialVisibility)
        {
            MainFeatureControl MFControl = new MainFeatureControl(AID, DvCtrlID, AListIndex, AInitialVisibility);

            MFControl.ItemID = GetItemControlID(DvCtrlID);

            MFControl.PageStateChanged += OnMainFeatureControlPageStateChanged;

            if (AID == MainFeatureListItemID.SpkProfile)
            {
                MFControl.InitializeSpeakerProfileSettings(DeviceMgr);
            }

            return MFControl;
        }

        private void OnMainFeatureControlPageStateChanged(PageStateChangedID AEventID, int AParam)
        {
            NotifyPageStateChanged(AEventID, AParam);
        }

        /// <summary>
        /// Maps a device feature's current value to the state shown on its item. For the unsigned
        /// features the read result is not checked, so a failed read keeps the initial value. That
        /// is ProfileID.Default for the profile, and 0 for the others. For example, smart volume
        /// reads 0 as Auto and any other value, such as 2, as NightMode. Feature IDs not listed
        /// fall back to Profile_WelleTro.
        /// </summary>
        WelleTroUtil.ItemControlID GetItemControlID(FeatureID AID)
        {
            switch (AID)
            {
                case FeatureID.SpeakerActiveProfile:
                    UInt32 nProfileID = (UInt32)ProfileID.Default;
                    DeviceMgr.GetFeatureValue(AID, ref nProfileID);
                    return WelleTroUtil.ConvetToItemControlID((ProfileID)nProfileID);

                case FeatureID.RoarEnable:
                    bool bRoar = false;
                    if (DeviceMgr.GetFeatureValue(AID, ref bRoar))
                    {
                        return bRoar ? WelleTroUtil.ItemControlID.Roar_Active : WelleTroUtil.ItemControlID.Roar_Disabled;
                    }
                    return WelleTroUtil.ItemControlID.Roar_Disabled;

                case FeatureID.SmartVolumePlusMode:
                    UInt32 nsmartvolume = 0;
                    DeviceMgr.GetFeatureValue(AID, ref nsmartvolume);
                    if (nsmartvolume == 0)
                        return WelleTroUtil.ItemControlID.SmartVolume_Auto;
                    else
                        return WelleTroUtil.ItemControlID.SmartVolume_NightMode;

                case FeatureID.MicSmartVolumeMode:
                    UInt32 nsmartvoice = 0;
                    DeviceMgr.GetFeatureValue(FeatureID.MicSmartVolumeMode, ref nsmartvoice);
                    if (nsmartvoice == 0)
                        return WelleTroUtil.ItemControlID.SmartVoice_Near;
                    else
                        return WelleTroUtil.ItemControlID.SmartVoice_Far;

                case FeatureID.VoiceFocusButtonEnable:
                    bool bCallPrivacy = false;
                    if (DeviceMgr.GetFeatureValue(AID, ref bCallPrivacy))
                    {
                        return bCallPrivacy ? WelleTroUtil.ItemControlID.CallPrivacy_Private : WelleTroUtil.ItemControlID.CallPrivacy_360;
                    }
                    return WelleTroUtil.ItemControlID.CallPrivacy_360;

                case FeatureID.VoiceFXActivePreset:
                    UInt32 nVoiceMorph = 0;
                    DeviceMgr.GetFeatureValue(FeatureID.VoiceFXActivePreset, ref nVoiceMorph);
                    return WelleTroUtil.ConvetToItemControlID((VoiceFXPresetID)nVoiceMorph);
            }

            return WelleTroUtil.ItemControlID.Profile_WelleTro;
        }

        /// <summary>
        /// Reconciles the existing listbox with current device support without clearing it.
        /// Supported features that are missing are inserted in list order, and unsupported ones are
        /// removed. Items already present keep their state and are not recreated.
        /// </summary>
        public void RefreshList(Visibility AItemInitialVisibility)
        {
            for (int i = 0; i < CurrentFeaturesList.Length; i++)
            {
                MainFeatureListItemID id = CurrentFeaturesList[i];
                FeatureID DvCtrlID;
                if (SupportFeaturePage(id, out DvCtrlID))
                {
                    InsertFeatureItem(id, DvCtrlID, i, AItemInitialVisibility);
                }
                else
                {
                    RemoveFeatureItem(id);
                }
            }
        }

        void AddFeatureItem(MainFeatureListItemID AID, FeatureID DvCtrlID, int AListIndex, Visibility AInitialVisibility)
        {
            lbMainFeature.Items.Add(CreateFeatureItem(AID, DvCtrlID, AListIndex, AInitialVisibility));
        }

        /// <summary>
        /// Assumes the items are sorted by ListIndex. The scan stops at a matching ID, meaning
        /// nothing is inserted, or at the first item with a larger ListIndex, which becomes the
        /// insert point. For example, with items at indexes 0 and 2, inserting index 1 stops at
        /// position 1 and goes between them. With no larger index it appends.
        /// </summary>
        void InsertFeatureItem(MainFeatureListItemID AID, FeatureID DvCtrlID, int AListIndex, Visibility AInitialVisibility)
        {
            bool Exist = false;
            int NewIndex = lbMainFeature.Items.Count;
            for (int i = 0; i < lbMainFeature.Items.Count; i++)
            {
                if (lbMainFeature.Items[i] is MainFeatureControl)
                {
                    if (((MainFeatureControl)lbMainFeature.Items[i]).ID == AID)
                    {
                        Exist = true;
                        break;
                    }
                    else if (((MainFeatureControl)lbMainFeature.Items[i]).ListIndex > AListIndex)
                    {
                        NewIndex = i;
                        break;
                    }
                }
            }

            if (!Exist)
            {
                lbMainFeature.Items.Insert(NewIndex, CreateFeatureItem(AID, DvCtrlID, AListIndex, AInitialVisibility));
            }
        }

        /// <summary>
        /// Removes only the first item with the ID. A missing ID is a no-op.
        /// </summary>
        void RemoveFeatureItem(MainFeatureListItemID AID)
        {
            for (int i = 0; i < lbMainFeature.Items.Count; i++)
            {
                if (lbMainFeature.Items[i] is MainFeatureControl &&
                    ((MainFeatureControl)lbMainFeature.Items[i]).ID == AID)
                {
                    lbMainFeature.Items.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Collapses every other item but does not change the named item's own visibility.
        /// </summary>
        public void ShowOneFeatureItem(MainFeatureListItemID AID)
        {
            for (int i = 0; i < lbMainFeature.Items.Count; i++)
            {
                if (lbMainFeature.Items[i] is MainFeatureControl &&
                    ((MainFeatureControl)lbMainFeature.Items[i]).ID != AID)
                {
                    ((MainFeatureControl)lbMainFeature.Items[i]).Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Collapses the items from last to first, one per 50 ms tick. The cursor starts at Count,
        /// so three items are collapsed on ticks 1 to 3 and the timer stops on tick 4.
        /// </summary>
        public void HideAllFeatures()
        {
            if (TimerBusy) return;

            TimerBusy = true;
            TimerToShowOrHide = false;
            TimerCurrentIndex = lbMainFeature.Items.Count;
            ShowHideTimer.Start();
        }

        /// <summary>
        /// Reveals the items from first to last, one per tick. With three items, ticks 1 to 3 show
        /// indexes 0 to 2, and tick 4 sees the cursor at 4, above Count, and stops.
        /// </summary>
        public void ShowAllFeatures()
        {
            if (TimerBusy) return;

            TimerBusy = true;
            TimerToShowOrHide = true;
            TimerCurrentIndex = 0;
            ShowHideTimer.Start();
        }

        void ShowHideTimer_Tick(object sender, EventArgs e)
        {
            // Showing increments before use, so the item shown is at cursor minus 1.
            if (TimerToShowOrHide == true)
            {
                TimerCurrentIndex++;

                // Items.Count is read on each tick, so the bound follows the listbox if items are
                // added or removed during the animation.
                if (TimerCurrentIndex > lbMainFeature.Items.Count)
                {
                    ShowHideTimer.Stop();
                    TimerBusy = false;
                }
                else if (TimerCurrentIndex > 0)
                {
                    ((MainFeatureControl)lbMainFeature.Items[TimerCurrentIndex - 1]).Visibility = Visibility.Visible;
                }
            }
            else
            {
                // Hiding decrements before use, so the item collapsed is the one at the cursor
                // itself. The extra tick that reaches -1 only stops the timer.
                TimerCurrentIndex--;

                if (TimerCurrentIndex < 0)
                {
                    ShowHideTimer.Stop();
                    TimerBusy = false;
                }
                else
                {
                    ((MainFeatureControl)lbMainFeature.Items[TimerCurrentIndex]).Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// A feature counts as supported only when the device reports both its main feature group
        /// and its specific control feature. Unlisted IDs return false with SpeakerActiveProfile as
        /// a placeholder, because the out parameter must always be assigned.
        /// </summary>
        bool SupportFeaturePage(MainFeatureListItemID AID, out FeatureID ADvCtrlFeatureID)
        {
            bool bSupport = false;

            switch (AID)
            {
                case MainFeatureListItemID.SpkProfile:
                    ADvCtrlFeatureID = FeatureID.SpeakerActiveProfile;
                    bSupport = DeviceMgr.SupportFeatureMainID(MainFeatureID.SpeakerProfile) && DeviceMgr.SupportFeatureID(ADvCtrlFeatureID);
                    break;
                case MainFeatureListItemID.SpkRoar:
                    ADvCtrlFeatureID = FeatureID.RoarEnable;
                    bSupport = DeviceMgr.SupportFeatureMainID(MainFeatureID.Roar) && DeviceMgr.SupportFeatureID(ADvCtrlFeatureID);
                    break;
                case MainFeatureListItemID.SpkSmartVolume:
                    ADvCtrlFeatureID = FeatureID.SmartVolumePlusMode;
                    bSupport = DeviceMgr.SupportFeatureMainID(MainFeatureID.SmartVolumePlus) && DeviceMgr.SupportFeatureID(ADvCtrlFeatureID);
                    break;
                case MainFeatureListItemID.MicSmartVoice:
                    ADvCtrlFeatureID = FeatureID.MicSmartVolumeMode;
                    bSupport = DeviceMgr.SupportFeatureMainID(MainFeatureID.MicSmartVolume) && DeviceMgr.SupportFeatureID(ADvCtrlFeatureID);
                    break;
                case MainFeatureListItemID.MicCallPrivacy:
                    ADvCtrlFeatureID = FeatureID.VoiceFocusButtonEnable;
                    bSupport = DeviceMgr.SupportFeatureMainID(MainFeatureID.VoiceFocus) && DeviceMgr.SupportFeatureID(ADvCtrlFeatureID);
                    break;
                case MainFeatureListItemID.MicVoiceMorph:
                    ADvCtrlFeatureID = FeatureID.VoiceFXActivePreset;
                    bSupport = DeviceMgr.SupportFeatureMainID(MainFeatureID.VoiceFX) && DeviceMgr.SupportFeatureID(ADvCtrlFeatureID);
                    break;
                default:
                    ADvCtrlFeatureID = FeatureID.SpeakerActiveProfile;
                    bSupport = false;
                    break;
            }

            return bSupport;
        }
        #endregion
        #region event handler
        private void lbMainFeature_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Ignored while code is syncing the toggle. A null IsChecked is written as false. If the
        /// device rejects the write and demo mode is on, the toggle is re-synced from the device
        /// and the host is notified.
        /// </summary>
        private void OnMasterCtrlChecked(object sender, RoutedEventArgs e)
        {
            if (bUpdateUI) return;

            if (sender == btnMasterCtrl)
            {
                bool bRet = DeviceMgr.SetFeatureValue(MasterCtrlFeatureID, btnMasterCtrl.IsChecked == true);

                if (bRet == false && DeviceMgr.IsDemoModeEnabled())
                {
                    HandleDemoModeFeatureValueChanged(MasterCtrlFeatureID);
                }
            }
        }

        #endregion
        #endregion
    }
}
