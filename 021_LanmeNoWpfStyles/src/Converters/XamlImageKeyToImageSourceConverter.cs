/*
 * Turns a string resource key into a bitmap. It looks up a control template by that key in the
 * application resources and applies it to a detached XamlImage coloured with a theme brush. That
 * element is laid out by hand at the configured size and rendered into a RenderTargetBitmap. As a
 * markup extension it hands out a new instance per use, and conversion works in one direction only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LanmeNo.Wpf.Styles.Controls;

namespace LanmeNo.Wpf.Styles.Converters
{
    /// <summary>
    /// Converts a string XamlImage resource key to an ImageSource that can be used in an Image Control
    /// </summary>
    public class XamlImageKeyToImageSourceConverter : MarkupExtension, IValueConverter
    {
        #region Properties
        /// <summary>
        /// The ThemeResourceKey for the brush used for the XamlImage
        /// </summary>
        /// <remarks>
        /// Must be one of the values in the ThemeResourceKey enum
        /// </remarks>
        public string ForegroundResourceKey { get; set; } = "GlyphForeground";
        /// <summary>
        /// The height of the XamlImage used to generate the ImageSource
        /// </summary>
        public double Height { get; set; } = 16D;
        /// <summary>
        /// The width of the XamlImage used to generate the ImageSource
        /// </summary>
        public double Width { get; set; } = 16D;
        #endregion Properties

        #region Constructor
        /// <summary>
        /// Constructs a new XamlImageKeyToImageSourceConverter
        /// </summary>
        public XamlImageKeyToImageSourceConverter() { }

        /// <summary>
        /// Constructs a new XamlImageKeyToImageSourceConverter
        /// </summary>
        /// <param name="foregroundResourceKey"><inheritdoc cref="ForegroundResourceKey" /></param>
        /// <param name="height"><inheritdoc cref="Height"/></param>
        /// <param name="width"><inheritdoc cref="Width"/></param>
        public XamlImageKeyToImageSourceConverter(string foregroundResourceKey, double height, double width)
        {
            // ProvideValue calls this overload to copy one markup use's settings into that use's
            // converter.
            ForegroundResourceKey = foregroundResourceKey;
            Height = height;
            Width = width;
        }
        #endregion Constructor

        #region Operations
        /// <summary>
        /// Provides a XamlImageKeyToImageSourceConverter instance with this use's settings
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider) => 
            new XamlImageKeyToImageSourceConverter(ForegroundResourceKey, Height, Width);

        /// <inheritdoc cref="IValueConverter.Convert(object, Type, object, CultureInfo)" />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Enum.TryParse is case-sensitive here and also accepts numeric strings. For example,
            // "GlyphForeground" parses, "glyphforeground" fails and a null key fails, and on
            // failure Convert returns null.
            bool validResourceKey = Enum.TryParse(ForegroundResourceKey, out ThemeResourceKey resourceKey);
            // A null or non-string value also yields null, so the bound image shows nothing
            // instead of throwing.
            if (value is not string key || !validResourceKey)
                return null;   

            // TryFindResource returns null for an unknown key, which leaves the template null and
            // renders an empty, transparent bitmap of the requested size. A resource that is not a
            // ControlTemplate makes the cast throw.
            var image = new XamlImage
            {
                Template = (ControlTemplate)Application.Current.TryFindResource(key),
                Foreground = (Brush)Theme.GetResource(resourceKey),
                Height = Height,
                Width = Width
            };
            // The element is never placed in a visual tree, so no layout pass runs for it; this
            // manual measure and arrange sets ActualWidth and ActualHeight, which the bitmap size
            // depends on. The casts truncate, so a Width of 16.7 gives 16.
            image.Measure(new Size((int)image.Width, (int)image.Height));
            image.Arrange(new Rect(new Size((int)image.Width, (int)image.Height)));

            // DPI reported for the detached element; it becomes the bitmap's resolution in both
            // axes.
            DpiScale scale = VisualTreeHelper.GetDpi(image);

            // The pixel size equals the layout size, so at 96 DPI a 16 by 16 image yields a 16 by
            // 16 pixel bitmap. RenderTargetBitmap supports only Pbgra32.
            var target = new RenderTargetBitmap(
                (int)image.ActualWidth,
                (int)image.ActualHeight,
                scale.PixelsPerInchX,
                scale.PixelsPerInchY,
                PixelFormats.Pbgra32
            );

            // A new bitmap is rendered on every Convert call; nothing is cached between bindings.
            target.Render(image);
            return target;
        }

        /// <inheritdoc cref="IValueConverter.ConvertBack(object, Type, object, CultureInfo)" />
        /// <remarks>
        /// Always returns an Binding.DoNothing
        /// </remarks>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
        #endregion Operations
    }
}
