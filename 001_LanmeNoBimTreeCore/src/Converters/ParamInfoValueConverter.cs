/*
 * Wraps one parameter known at construction: Convert passes the value through its FromApi
 * converter and ConvertBack through its ToApi converter, both with true as the second argument.
 * The parameter and both converters must be non-null.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using LanmeNo.BimCore.Models.Parameters;

namespace LanmeNo.BimTreeCore.Converters
{
    public class ParamInfoValueConverter : IValueConverter
    {
        private readonly IParamInfo _pi;

        public ParamInfoValueConverter(IParamInfo pi)
        {
            _pi = pi;
        }
        
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _pi.ValueConverterFromApi.Convert(value, true);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _pi.ValueConverterToApi.Convert(value, true);
        }
    }
}
