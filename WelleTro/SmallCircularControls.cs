using System.Windows.Controls;

namespace WelleTro
{
    /// <summary>
    /// The small bass and treble slider of MainFeatureControl. Step is the slider's small change, and
    /// ValueText reads the value out as the tool tip.
    /// </summary>
    public class SmallCircularSignSliderControl : Slider
    {
        public double Step
        {
            get { return SmallChange; }
            set { SmallChange = value; }
        }

        public string ValueText
        {
            get { return ToolTip as string; }
            set { ToolTip = value; }
        }
    }

    /// <summary>
    /// The small surround and Dialog+ mode indicator of MainFeatureControl: the same control, shown
    /// but not moved by the user.
    /// </summary>
    public class SmallCircularProgressBarControl : SmallCircularSignSliderControl
    {
        public SmallCircularProgressBarControl()
        {
            IsHitTestVisible = false;
        }
    }
}
