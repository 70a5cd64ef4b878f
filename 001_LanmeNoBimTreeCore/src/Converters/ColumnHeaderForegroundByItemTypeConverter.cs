/*
 * Picks the header text brush for a parameter column. DarkCyan is returned when the bound value is
 * a ParamInfoViewModel whose Pi implements IParamInfoCustom, and black in every other case,
 * including null, unset and any exception. Both brushes are created once per instance and reused
 * on every call. ProvideValue returns the instance itself, so XAML can use the class directly as a
 * converter.
 */
using System;
using System.Globalization;
using System.Windows.Markup;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimTreeCore.ViewModels.ModelPropertiesViewModels;

namespace LanmeNo.BimTreeCore.Converters
{
    public class ColumnHeaderForegroundByItemTypeConverter : MarkupExtension, IValueConverter
    {
        private SolidColorBrush _default = new SolidColorBrush(Colors.Black);
        private SolidColorBrush _custom = new SolidColorBrush(Colors.DarkCyan);
        public ColumnHeaderForegroundByItemTypeConverter()
        {
        }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null && !ReferenceEquals(value, DependencyProperty.UnsetValue) &&
                    value is ParamInfoViewModel paramInfoVm && paramInfoVm.Pi is IParamInfoCustom)
                {
                    return _custom;
                }
            }
            catch (Exception)
            {
            }

            return _default;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            // Conversion runs one way only, so a two-way binding that uses this converter throws
            // here.
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
