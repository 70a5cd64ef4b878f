/*
 * A value converter that passes values through unchanged, both ways.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LanmeNo.Wpf.Extensions.Converters
{
    public class EmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
    }
}
