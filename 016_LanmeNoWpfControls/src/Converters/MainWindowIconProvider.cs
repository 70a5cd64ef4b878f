/*
 * Supplies the standard window icon to markup. The extension returns one shared converter, and
 * when that converter receives a window it sets the window's Icon to the default image and returns
 * that image. Each instance loads five images from the LanmeNo.Wpf.Controls assembly's resources
 * when it is constructed. GetIcon builds a separate System.Drawing icon from the same default
 * image for code that has no converter.
 */
namespace LanmeNo.Wpf.Controls.Converters;

using System;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using LanmeNo.Utilities;

public class MainWindowIconProvider : MarkupExtension, IValueConverter
{
    /// <summary>
    /// Created on the first ProvideValue call and reused after that, so every markup use shares one
    /// set of loaded images.
    /// </summary>
    private static MainWindowIconProvider _converter;
    private readonly BitmapImage _default;
    private readonly BitmapImage _draftingAndDocumentation;
    private readonly BitmapImage _modelingAndDesign;
    private readonly BitmapImage _designDataAndExchange;
    private readonly BitmapImage _platforms;

    public MainWindowIconProvider()
    {
        _default = 
            new BitmapImage(new Uri("pack://application:,,,/LanmeNo.Wpf.Controls;component/Resources/default_icon16.ico", 
                UriKind.RelativeOrAbsolute));
        _modelingAndDesign = 
            new BitmapImage(new Uri("pack://application:,,,/LanmeNo.Wpf.Controls;component/Resources/3d_modeling_icon16.ico", 
                UriKind.RelativeOrAbsolute));
        _draftingAndDocumentation =
            new BitmapImage(new Uri("pack://application:,,,/LanmeNo.Wpf.Controls;component/Resources/2d_drafting_icon16.ico", 
                UriKind.RelativeOrAbsolute));
        _designDataAndExchange =
            new BitmapImage(new Uri("pack://application:,,,/LanmeNo.Wpf.Controls;component/Resources/data_managament_icon16.ico",
                UriKind.RelativeOrAbsolute));
        _platforms =
            new BitmapImage(new Uri("pack://application:,,,/LanmeNo.Wpf.Controls;component/Resources/default_icon16.ico", 
                UriKind.RelativeOrAbsolute));
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        // Ignores the instance the markup parser created and returns the shared one.
        return _converter ??= new MainWindowIconProvider();
    }

    /// <summary>
    /// Every parameter defaults to null, so code can call this directly with only a window, as in
    /// Convert(myWindow).
    /// </summary>
    public object Convert(object value = null, Type targetType = null, object parameter = null, CultureInfo culture = null)
    {
        try
        {
            var result = _default;
            result = _default;

            // Any other value, including null, is left as it is but still gets the default image
            // back.
            if (value is Window window)
                window.Icon = result;

            return result;
        }
        catch (Exception)
        {
        }

        // Reached only if setting the icon throws; the original value is then returned instead of
        // the image.
        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Converting back is not supported, so only one-way bindings can use this converter.
        throw new NotImplementedException();
    }

    public static Icon GetIcon()
    {
        // Creates a new image on every call rather than reading the instance fields.
        return new BitmapImage(new Uri("pack://application:,,,/LanmeNo.Wpf.Controls;component/Resources/default_icon16.ico", UriKind.RelativeOrAbsolute)).ToIcon16();
    }
}
