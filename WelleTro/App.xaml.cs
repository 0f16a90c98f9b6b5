using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace WelleTro
{
    /// <summary>
    /// The program's start: it reads the developer flags, binds the last chosen device and shows the
    /// supported devices, to choose from, and the current one's speaker and microphone features in the
    /// main window.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The software ID under which the adapter choice is kept.
        /// </summary>
        public static string AppID = "{6F1C3B52-8D47-4E0A-9B1E-3C5D2A7F9E41}";

        private DeviceManager DeviceMgr;
        private List<StDeviceInfo> SupportedDevices = new List<StDeviceInfo>();
        private ComboBox DeviceList;
        private MainFeatureListbox SpeakerFeatureList;
        private MainFeatureListbox MicrophoneFeatureList;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            Util.CheckShowDebugText();
            Util.CheckInternalTest();

            DeviceMgr = new DeviceManager();
            // Demo mode shows every feature until InitializeCurrentDevice finds a real adapter,
            // which revokes it.
            DeviceMgr.EnableDemoMode(DeviceMgr.IsDemoModeSupported());
            DeviceMgr.InitializeCurrentDevice(false);
            DeviceMgr.InitializeFeatureList();

            SpeakerFeatureList = CreateFeatureList(MainFeaturesListType.SpeakerFeaturesList);
            MicrophoneFeatureList = CreateFeatureList(MainFeaturesListType.MicrophoneFeaturesList);
            DeviceMgr.DeviceManagerStatusChanged += OnDeviceManagerStatusChanged;
            DeviceList = new ComboBox();
            DeviceList.SelectionChanged += OnDeviceListSelectionChanged;
            FillDeviceList();

            StackPanel Lists = new StackPanel();
            Lists.Children.Add(DeviceList);
            Lists.Children.Add(SpeakerFeatureList);
            Lists.Children.Add(MicrophoneFeatureList);
            MainWindow = new Window() { Title = "WelleTro", Width = 400, SizeToContent = SizeToContent.Height, Content = Lists };
            MainWindow.Show();
            ShowFeatureLists();
        }

        private MainFeatureListbox CreateFeatureList(MainFeaturesListType AListType)
        {
            MainFeatureListbox FeatureList = new MainFeatureListbox();
            FeatureList.FeaturesListType = AListType;
            FeatureList.InitializeFeatures(DeviceMgr, Visibility.Collapsed);
            return FeatureList;
        }

        /// <summary>
        /// Reveals the items of both lists one by one.
        /// </summary>
        private void ShowFeatureLists()
        {
            SpeakerFeatureList.ShowAllFeatures();
            MicrophoneFeatureList.ShowAllFeatures();
        }

        /// <summary>
        /// Fills the device box with the supported devices by name and selects the current one.
        /// </summary>
        private void FillDeviceList()
        {
            DeviceMgr.GetSupportedDeviceList(SupportedDevices, true);
            DeviceList.ItemsSource = SupportedDevices.ConvertAll(AInfo => AInfo.DisplayName);
            DeviceList.SelectedIndex = SupportedDevices.FindIndex(AInfo => AInfo.DeviceID == DeviceMgr.GetCurrentDevice().DeviceID);
        }

        /// <summary>
        /// Binds the device the user chose. Selecting the current device again, as a refill does,
        /// binds nothing.
        /// </summary>
        private void OnDeviceListSelectionChanged(object ASender, SelectionChangedEventArgs AArgs)
        {
            if (DeviceList.SelectedIndex >= 0 && SupportedDevices[DeviceList.SelectedIndex].DeviceID != DeviceMgr.GetCurrentDevice().DeviceID)
            {
                DeviceMgr.SetCurrentDevice(SupportedDevices[DeviceList.SelectedIndex]);
            }
        }

        /// <summary>
        /// A new device or reset settings reload all values and features; a permission change only
        /// changes which features are supported.
        /// </summary>
        private void OnDeviceManagerStatusChanged(DeviceManagerStatusID AStatusID)
        {
            if (AStatusID == DeviceManagerStatusID.SupportedDeviceListChanged || AStatusID == DeviceManagerStatusID.CurrentDeviceChanged)
            {
                FillDeviceList();
            }
            if (AStatusID == DeviceManagerStatusID.CurrentDeviceChanged || AStatusID == DeviceManagerStatusID.RefreshCurrentDeviceSettings)
            {
                DeviceMgr.InitializeFeatureList();
                SpeakerFeatureList.ClearAllFeatures();
                MicrophoneFeatureList.ClearAllFeatures();
            }
            if (AStatusID == DeviceManagerStatusID.CurrentDeviceChanged || AStatusID == DeviceManagerStatusID.RefreshCurrentDeviceSettings || AStatusID == DeviceManagerStatusID.ControlPermissionChanged)
            {
                SpeakerFeatureList.RefreshList(Visibility.Collapsed);
                MicrophoneFeatureList.RefreshList(Visibility.Collapsed);
                ShowFeatureLists();
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            DeviceMgr.TrackFinalEvents();
            // Detached first: the reset in Uninitialize would otherwise rebuild the closed window's lists.
            DeviceMgr.DeviceManagerStatusChanged -= OnDeviceManagerStatusChanged;
            DeviceMgr.Uninitialize();
            base.OnExit(e);
        }
    }
}
