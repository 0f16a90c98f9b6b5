/*
 * Declares a CTPageControl subclass whose only behavior is building its generated content by
 * calling InitializeComponent when constructed.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Forms;


using CreativeQuickControl;

namespace WelleTro
{
    public partial class SpeakerProfileSettingsPageControl : CTPageControl
    {
        public SpeakerProfileSettingsPageControl()
        {
            InitializeComponent();
        }
    }
}
