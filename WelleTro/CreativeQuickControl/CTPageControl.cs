using System.Windows.Controls;

namespace CreativeQuickControl
{
    /// <summary>
    /// The base of the program's page controls.
    /// </summary>
    public class CTPageControl : UserControl
    {
    }
}
