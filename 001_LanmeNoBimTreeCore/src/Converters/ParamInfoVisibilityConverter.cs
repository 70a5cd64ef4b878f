/*
 * Shows element-dependent UI only for elements that a parameter applies to. Convert returns
 * Visible when the bound value is a BimElementDisplayModel whose element passes
 * Param.IsValidForElement, and Collapsed for null, unset, other types or any exception.
 * VisibilityBinding builds a one-way binding to the whole data context, with a new converter that
 * already carries the parameter.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimTreeCore.ViewModels.ModelPropertiesViewModels;

namespace LanmeNo.BimTreeCore.Converters
{
    public class ParamInfoVisibilityConverter : MarkupExtension, IValueConverter
    {
        public IParamInfo Param { get; set; }

        public ParamInfoVisibilityConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Param must be set first; if it is null the call throws and the catch returns
                // Collapsed.
                if (value != null && !ReferenceEquals(value, DependencyProperty.UnsetValue) &&
                    value is BimElementDisplayModel bimElementVm && Param.IsValidForElement(bimElementVm.Value))
                {
                    return Visibility.Visible;
                }
            }
            catch (Exception e)
            {
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public static Binding VisibilityBinding(IParamInfo pI)
        {
            return new Binding()
            {
                ConverterParameter = pI,
                Converter = new ParamInfoVisibilityConverter { Param = pI },
                Path = new PropertyPath("."),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                NotifyOnSourceUpdated = true,
                NotifyOnTargetUpdated = true
            };
        }
    }
}
