/*
 * A value converter from a bool to a Visibility: true shows the element, false hides it while it
 * keeps its place in the layout.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LanmeNo.Wpf.Extensions.Converters
{
    public class BoolToVisibleOrHidden : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isVisible && isVisible ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Visibility visibility && visibility == Visibility.Visible;
        }
    }
}
