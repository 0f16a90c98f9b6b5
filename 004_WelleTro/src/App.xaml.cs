using System.Windows;
using System.Windows.Controls;

namespace WelleTro
{
    /// <summary>
    /// The program's start: it reads the developer flags, binds the last chosen device and shows its
    /// speaker and microphone features in the main window.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The software ID under which the adapter choice is kept.
        /// </summary>
        public static string AppID = "{6F1C3B52-8D47-4E0A-9B1E-3C5D2A7F9E41}";

        private DeviceManager DeviceMgr;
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

            StackPanel Lists = new StackPanel();
            Lists.Children.Add(SpeakerFeatureList);
            Lists.Children.Add(MicrophoneFeatureList);
            MainWindow = new Window() { Title = "WelleTro", Width = 400, SizeToContent = SizeToContent.Height, Content = Lists };
            MainWindow.Show();
        }

        private MainFeatureListbox CreateFeatureList(MainFeaturesListType AListType)
        {
            MainFeatureListbox FeatureList = new MainFeatureListbox();
            FeatureList.FeaturesListType = AListType;
            FeatureList.InitializeFeatures(DeviceMgr, Visibility.Visible);
            return FeatureList;
        }

        private void OnDeviceManagerStatusChanged(DeviceManagerStatusID AStatusID)
        {
            if (AStatusID == DeviceManagerStatusID.CurrentDeviceChanged || AStatusID == DeviceManagerStatusID.RefreshCurrentDeviceSettings)
            {
                DeviceMgr.InitializeFeatureList();
                SpeakerFeatureList.RefreshList(Visibility.Visible);
                MicrophoneFeatureList.RefreshList(Visibility.Visible);
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            DeviceMgr.TrackFinalEvents();
            DeviceMgr.Uninitialize();
            base.OnExit(e);
        }
    }
}
