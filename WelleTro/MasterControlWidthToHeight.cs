/*
 * Converts a bound width into a height at a fixed 40 to 300 ratio for WPF bindings, one way only.
 */
using System;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace WelleTro
{
    public class MasterControlWidthToHeight : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Example: 300 gives 40 and 150 gives 20; a value that is not a boxed double
                // throws, is caught, and comes back unchanged.
                return (((double)value / 300.0) * 40.0);
            }
            catch (Exception)
            {
            }

            return (value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
