/*
 * Drives one tile of the main feature list: a WPF user control that shows a title and an icon,
 * plus an expandable panel of equalizer, bass, treble, surround and dialog settings read from a
 * DeviceManager. The expand button for that panel is shown only on the speaker profile tile. The
 * constructor fixes the tile's identity and layout, and setting ItemID then pulls the icon title,
 * text, brush and picture from WelleTroUtil. InitializeSpeakerProfileSettings decides which
 * settings are shown and sets their scales. UpdateSpeakerProfileSettings refreshes one setting's
 * display from the device, so a caller can run it again when a single value changes. Button clicks
 * are passed up to the owner through PageStateChanged as page launch requests, and a small value
 * converter scales a bound width to a height.
 */
using System;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace WelleTro
{
    /// <summary>
    /// Scales a bound width by 2/376 for XAML bindings, one way only.
    /// </summary>
    public class MainFeatureControlWidthToGridBottomHeight : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Example: 376 gives 2.0 and 188 gives 1.0. The unbox throws for anything but a
                // boxed double, including null, and that case falls through to return the input
                // unchanged.
                return (((double)value / 376.0) * 2.0);
            }
            catch (Exception)
            {
            }

            return (value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Bindings that use this converter must be one-way, because a write-back throws.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Interaction logic for MainFeatureControl.xaml
    /// </summary>
    public partial class MainFeatureControl : UserControl
    {
        /// <summary>
        /// Raised with a page-state event ID and an integer parameter; the button handlers below
        /// use it to ask the owner to launch a page.
        /// </summary>
        public event PageStateChangedEvent PageStateChanged;

        MainFeatureListItemID _featureid;
        int _listindex;	// order in the parent's list
        WelleTroUtil.ItemControlID _itemcontrol_id;
        /// <summary>
        /// Feature ID passed to the constructor and exposed read-only through DvCtrlFeatureID.
        /// </summary>
        FenvoNia.FeatureID _dvctrlfeatureid;

        public MainFeatureListItemID ID { get { return (_featureid); } }

        public int ListIndex
        {
            get { return (_listindex); }
            set { _listindex = value; }
        }

        public string Title
        {
            get { return (this.tbTitle.Text); }
            set { this.tbTitle.Text = value; }
        }

        public string IconTitle
        {
            get { return ((string)this.lblIconTitle.Content); }
            set { this.lblIconTitle.Content = value; }
        }

        public string IconText
        {
            get { return (this.tbIconText.Text); }
            set { this.tbIconText.Text = value; }
        }

        public SolidColorBrush IconTitleBrush
        {
            // Returns null when no foreground is set; otherwise the explicit cast expects the
            // foreground to be a SolidColorBrush.
            get { return ((this.lblIconTitle.Foreground != null) ? (SolidColorBrush)this.lblIconTitle.Foreground : null); }
            set { this.lblIconTitle.Foreground = value; }
        }

        public Viewbox IconPicture
        {
            get {
                // Only a single Viewbox child counts as the picture; an empty grid or any other
                // content yields null.
                if ((this.gridIconPicture.Children.Count == 1) && (this.gridIconPicture.Children[0] is Viewbox))
                    return ((Viewbox)this.gridIconPicture.Children[0]);
                else
                    return (null);
            }
        
            set {
                // Clearing first keeps at most one child, which the getter relies on; assigning
                // null leaves the picture area empty.
                this.gridIconPicture.Children.Clear();
                if (value != null)
                    this.gridIconPicture.Children.Add(value);
            } 
        }

        public WelleTroUtil.ItemControlID ItemID
        {
            get { return (_itemcontrol_id); }
            set { 
                 _itemcontrol_id = value; 
                 // Setting the ID immediately reloads the icon parts, so the icon follows the
                 // latest ID.
                 InitializeFeatureControl();
            }
        }

        public FenvoNia.FeatureID DvCtrlFeatureID { get { return (_dvctrlfeatureid); } }

        public MainFeatureControl(MainFeatureListItemID AID, FenvoNia.FeatureID ADvCtrlFeatureID, int AListIndex, Visibility AInitialVisibility)
        {
            // Must run first, because the layout code and property setters below use the named
            // XAML elements it creates.
            InitializeComponent();

            _featureid = AID;
            _dvctrlfeatureid = ADvCtrlFeatureID;
            _listindex = AListIndex;
            this.Visibility = AInitialVisibility;

            InitializeFeatureLayout();
        }

        private void InitializeFeatureLayout()
        {
            // toggle button visible only in speaker profile
            this.gridExpand.Visibility = (_featureid == MainFeatureListItemID.SpkProfile) ? Visibility.Visible : Visibility.Collapsed;

            // The custom settings panel starts collapsed; only the expand button opens it.
            this.gridCustom.Visibility = Visibility.Collapsed;

            // IDs without a case keep whatever title the XAML sets.
            switch (_featureid)
            {
                case MainFeatureListItemID.SpkProfile:  this.Title = WelleTroUtil.GetResourceString("resStrTitleSoundExperience"); break;
                case MainFeatureListItemID.SpkRoar:  this.Title = WelleTroUtil.GetResourceString("resStrTitleRoar"); break;
                case MainFeatureListItemID.SpkSmartVolume: this.Title = WelleTroUtil.GetResourceString("resStrTitleSmartVolume"); break;
                case MainFeatureListItemID.MicSmartVoice: this.Title = WelleTroUtil.GetResourceString("resStrTitleSmartVoice"); break;
                case MainFeatureListItemID.MicCallPrivacy: this.Title = WelleTroUtil.GetResourceString("resStrTitleCallPrivacy"); break;
                case MainFeatureListItemID.MicVoiceMorph: this.Title = WelleTroUtil.GetResourceString("resStrTitleVoiceMorph"); break;
            }
        }

        private void btnExpand_Checked(object sender, RoutedEventArgs e)
        {
            // Reads IsChecked rather than assuming the checked state, so the panel follows the
            // button's actual state.
            this.gridCustom.Visibility = (this.btnExpand.IsChecked == true) ? Visibility.Visible : Visibility.Collapsed;
        }

        private void InitializeFeatureControl()
        {
            string icontitle;
            string icontext;
            SolidColorBrush icontitlebrush;
            Viewbox iconpicture;

            // When no info is found for the ID, the current icon parts are left as they are.
            if (WelleTroUtil.GetItemControlInfo(this._itemcontrol_id, out icontitle, out icontext, out icontitlebrush, out iconpicture))
            {
                // Any exception while assigning is swallowed, so parts set before the failing one
                // keep their new values.
                try
                {
                    this.IconTitle = icontitle;
                    this.IconText = icontext;
                    this.IconTitleBrush = icontitlebrush;
                    this.IconPicture = iconpicture;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Call once a DeviceManager is available. Each setting row is shown only if the device
        /// reports support for its feature, and supported rows get their scale and current value.
        /// Bass and treble values are loaded only in the range block at the end, not where their
        /// visibility is decided.
        /// </summary>
        public void InitializeSpeakerProfileSettings(DeviceManager ADeviceMgr)
        {
            if (ADeviceMgr.SupportFeatureID(FenvoNia.FeatureID.GraphicEQActivePreset) == true)
            {
                this.gridEqualizer.Visibility = Visibility.Visible;
                this.lblEqualizer.Visibility = Visibility.Visible;
                this.UpdateSpeakerProfileSettings(ADeviceMgr, FenvoNia.FeatureID.GraphicEQActivePreset);
            }
            else
            {
                this.gridEqualizer.Visibility = Visibility.Collapsed;
                this.lblEqualizer.Visibility = Visibility.Collapsed;
            }

            if (ADeviceMgr.SupportFeatureID(FenvoNia.FeatureID.GraphicEQBassGain) == true)
            {
                this.scssBass.Visibility = Visibility.Visible;
                this.lblBass.Visibility = Visibility.Visible;
            }
            else
            {
                this.scssBass.Visibility = Visibility.Collapsed;
                this.lblBass.Visibility = Visibility.Collapsed;
            }

            if (ADeviceMgr.SupportFeatureID(FenvoNia.FeatureID.GraphicEQTrebleGain) == true)
            {
                this.scssTreble.Visibility = Visibility.Visible;
                this.lblTreble.Visibility = Visibility.Visible;
            }
            else
            {
                this.scssTreble.Visibility = Visibility.Collapsed;
                this.lblTreble.Visibility = Visibility.Collapsed;
            }

            if (ADeviceMgr.SupportFeatureID(FenvoNia.FeatureID.SurroundMode) == true)
            {
                this.scpbSurround.Visibility = Visibility.Visible;
                this.lblSurround.Visibility = Visibility.Visible;
                // The 0..2 scale with step 1 is set before the value is loaded, giving three
                // positions, one per named mode.
                this.scpbSurround.Minimum = 0;
                this.scpbSurround.Maximum = 2;
                this.scpbSurround.Step = 1;
                this.UpdateSpeakerProfileSettings(ADeviceMgr, FenvoNia.FeatureID.SurroundMode);
            }
            else
            {
                this.scpbSurround.Visibility = Visibility.Collapsed;
                this.lblSurround.Visibility = Visibility.Collapsed;
            }

            if (ADeviceMgr.SupportFeatureID(FenvoNia.FeatureID.DialogPlusMode) == true)
            {
                this.scpbDialogPlus.Visibility = Visibility.Visible;
                this.lblDialogPlus.Visibility = Visibility.Visible;
                this.scpbDialogPlus.Minimum = 0;
                this.scpbDialogPlus.Maximum = 2;
                this.scpbDialogPlus.Step = 1;
                this.UpdateSpeakerProfileSettings(ADeviceMgr, FenvoNia.FeatureID.DialogPlusMode);
            }
            else
            {
                this.scpbDialogPlus.Visibility = Visibility.Collapsed;
                this.lblDialogPlus.Visibility = Visibility.Collapsed;
            }

            float fMax = 9.0f;
            float fMin = -9.0f;
            float fStepping = 0.0f;
            // Bass and treble get a fixed scale whenever the bass range query succeeds or demo
            // mode is on, and both values are then loaded; otherwise the sliders keep their prior
            // scale and values.
            if ((ADeviceMgr.GetFeatureRange(FenvoNia.FeatureID.GraphicEQBassGain, ref fMax, ref fMin, ref fStepping) == true)||
                (ADeviceMgr.IsDemoModeEnabled()))
            {
                fStepping = 1.0f;
                // 0..18 in steps of 1 matches the +9 offset applied when values are loaded, so
                // gains from -9 to +9 map onto it.
                this.scssBass.Maximum   = 18;
                this.scssBass.Minimum   = 0;
                this.scssBass.Step      = 1;
                this.scssTreble.Maximum = 18;
                this.scssTreble.Minimum = 0;
                this.scssTreble.Step    = 1;
                this.UpdateSpeakerProfileSettings(ADeviceMgr, FenvoNia.FeatureID.GraphicEQBassGain);
                this.UpdateSpeakerProfileSettings(ADeviceMgr, FenvoNia.FeatureID.GraphicEQTrebleGain);
            }
        }

        /// <summary>
        /// Refreshes the display of one setting from the device. Returns true for the five handled
        /// feature IDs even when the read fails, and the controls then keep their previous state.
        /// Any other ID returns false and changes nothing.
        /// </summary>
        public bool UpdateSpeakerProfileSettings(DeviceManager ADeviceMgr, FenvoNia.FeatureID AID)
        {
            bool ret = false;
            switch (AID)
            {
                case FenvoNia.FeatureID.GraphicEQActivePreset:
                    {
                        UInt32 uqEQMode = 2;
                        // On success the preset icon is replaced rather than added, keeping a
                        // single child in gridEQLogo.
                        if (ADeviceMgr.GetFeatureValue(AID, ref uqEQMode) == true)
                        {
                            this.gridEQLogo.Children.Clear();
                            this.gridEQLogo.Children.Add(WelleTroUtil.GetGraphicEQFactoryPresetIcon((FenvoNia.GraphicEQPresetID)uqEQMode));
                            this.lblEqualizer.Content = WelleTroUtil.GetGraphicEQFactoryPresetName((FenvoNia.GraphicEQPresetID)uqEQMode);
                        }
                    }
                    ret = true;
                    break;
                case FenvoNia.FeatureID.GraphicEQBassGain:
                    // Demo value in the UI design document.
                    float value0 = 0.0f;
                    if (ADeviceMgr.GetFeatureValue(AID, ref value0) == true)
                    {
                        // The value is read first; only when the read succeeds and no device is
                        // attached is it replaced by the fixed value below.
                        if (!ADeviceMgr.HasDevice())
                        {
                            value0 = 3.0f;
                        }
                        // Rounds to one decimal, parses back, then truncates toward zero: 3.0
                        // gives "3", then 3, so the slider sits at 12 and the text reads 3.
                        string format0 = string.Format("{0:0.#}", value0);
                        int value1 = (int)float.Parse(format0);
                        this.scssBass.Value = value1 + 9;	// Slider Offset [-9 ~ +9]
                        this.scssBass.ValueText = value1.ToString();
                    }
                    ret = true;
                    break;
                case FenvoNia.FeatureID.GraphicEQTrebleGain:
                    // Demo value in the UI design document.
                    float value2 = 0.0f;
                    if (ADeviceMgr.GetFeatureValue(AID, ref value2) == true)
                    {
                        if (!ADeviceMgr.HasDevice())
                        {
                            value2 = -2.083f;
                        }
                        // Example: -2.083 becomes "-2.1", then -2 after truncation, so the slider
                        // sits at 7 and the text reads -2.
                        string format1 = string.Format("{0:0.#}", value2);
                        int value3 = (int)float.Parse(format1);
                        this.scssTreble.Value = value3 + 9;		// Slider Offset [-9 ~ +9]
                        this.scssTreble.ValueText = value3.ToString();
                    }
                    ret = true;
                    break;
                case FenvoNia.FeatureID.SurroundMode:
                    UInt32 uqSurround = 0;
                    if (ADeviceMgr.GetFeatureValue(FenvoNia.FeatureID.SurroundMode, ref uqSurround) == true)
                    {
                        // The raw mode number sets the slider even when it has no known name; the
                        // text is then left empty.
                        this.scpbSurround.Value = (int)uqSurround;
                        switch ((FenvoNia.SurroundModeID)uqSurround)
                        {
                            case FenvoNia.SurroundModeID.Normal: this.scpbSurround.ValueText = WelleTroUtil.GetResourceString("resStrTitleSurroundNormal"); break;
                            case FenvoNia.SurroundModeID.Wide: this.scpbSurround.ValueText = WelleTroUtil.GetResourceString("resStrTitleSurroundWide"); break;
                            case FenvoNia.SurroundModeID.UltraWide: this.scpbSurround.ValueText = WelleTroUtil.GetResourceString("resStrTitleSurroundUltraWide"); break;
                            default: this.scpbSurround.ValueText = ""; break;
                        }
                    }
                    ret = true;
                    break;
                case FenvoNia.FeatureID.DialogPlusMode:
                    UInt32 uqDialog = 0;
                    if (ADeviceMgr.GetFeatureValue(FenvoNia.FeatureID.DialogPlusMode, ref uqDialog) == true)
                    {
                        // As with surround, the slider takes the raw mode number and only known
                        // modes get a text label.
                        this.scpbDialogPlus.Value = (int)uqDialog;
                        switch ((FenvoNia.DialogPlusModeID)uqDialog)
                        {
                            case FenvoNia.DialogPlusModeID.Normal: this.scpbDialogPlus.ValueText = WelleTroUtil.GetResourceString("resStrTitleDialogPlusNormal"); break;
                            case FenvoNia.DialogPlusModeID.Balanced: this.scpbDialogPlus.ValueText = WelleTroUtil.GetResourceString("resStrTitleDialogPlusBalanced"); break;
                            case FenvoNia.DialogPlusModeID.DialogFocus: this.scpbDialogPlus.ValueText = WelleTroUtil.GetResourceString("resStrTitleDialogPlusDialogFocus"); break;
                            default: this.scpbDialogPlus.ValueText = ""; break;
                        }
                    }
                    ret = true;
                    break;
            }

            return (ret);
        }

        protected virtual void NotifyPageStateChanged(PageStateChangedID AEventID, int AParam)
        {
            // The null check skips raising when no owner has subscribed.
            if (PageStateChanged != null)
                PageStateChanged(AEventID, AParam);
        }

        private void btnEqualizer_Click(object sender, RoutedEventArgs e)
        {
            // Asks the owner to open the equalizer page; the page ID travels as the integer
            // parameter.
            NotifyPageStateChanged(PageStateChangedID.LaunchPage, (int)CTPageID.Equalizer);
        }

        private void btnSurround_Click(object sender, RoutedEventArgs e)
        {
            // Same launch request, for the surround page.
            NotifyPageStateChanged(PageStateChangedID.LaunchPage, (int)CTPageID.Surround);
        }

        private void btnDialogPlus_Click(object sender, RoutedEventArgs e)
        {
            NotifyPageStateChanged(PageStateChangedID.LaunchPage, (int)CTPageID.DialogPlus);
        }
    }
}
