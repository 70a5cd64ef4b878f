/*
 * A pass-through converter for tooltip bindings. Markup creates it inline through ProvideValue,
 * Convert returns the bound value as it is, and converting back throws.
 */
namespace LanmeNo.Wpf.Controls.Converters;

using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

public class TooltipConverter : MarkupExtension, IValueConverter
{
    /// <summary>
    /// standard constructor
    /// </summary>
    public TooltipConverter()
    {
    }

    /// <summary>
    /// returns the object unchanged
    /// </summary>
    /// <param name="value">the object to convert</param>
    /// <param name="targetType">target type</param>
    /// <param name="parameter">parameter (not used)</param>
    /// <param name="culture">culture to format</param>
    /// <returns>the converted value</returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Nothing is formatted or handled by culture, so a null or non-string value reaches the
        // tooltip unchanged.
        return value;
    }

    /// <summary>
    /// converting back is not supported
    /// </summary>
    /// <param name="value">the object to convert</param>
    /// <param name="targetType">target type</param>
    /// <param name="parameter">parameter</param>
    /// <param name="culture">culture to format</param>
    /// <returns>never returns</returns>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A TwoWay binding that writes a value back would throw here, so only one-way bindings can
        // use this converter.
        throw new NotImplementedException();
    }

    /// <summary>
    /// provides the converter s an inline xaml value
    /// </summary>
    /// <param name="serviceProvider">service provider to use</param>
    /// <returns>the converter instance</returns>
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        // Unlike MainWindowIconProvider, each markup use gets its own instance, the one the parser
        // created.
        return this;
    }
}
