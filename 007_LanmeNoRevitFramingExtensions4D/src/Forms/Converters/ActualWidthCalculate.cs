/*
 * Gives a menu item the width it is bound to (the ActualWidth of its data context's element), so
 * the items of a menu are as wide as it; a value that is not a width leaves the target as it is.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.Converters
{
    public class ActualWidthCalculate : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double width && !double.IsNaN(width) && !double.IsInfinity(width) && width > 0)
                return width;
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
