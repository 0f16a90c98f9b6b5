using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Forms;


using CreativeQuickControl;

namespace WelleTro
{
    public partial class VoiceMorphPageControl : CTPageControl
    {

    }
}
