/*
 * Control whose visuals come entirely from its template, such as the one the converter sets from a
 * resource key. It has its own default style key and is left out of tab order.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanmeNo.Wpf.Styles.Controls
{
    /// <summary>
    /// Allows for placing a Canvas directly as the content of a Control without the need to provide a default Style.
    /// </summary>
    public class XamlImage : Control
    {
        #region Constructor
        public XamlImage() : base() { }

        static XamlImage()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(XamlImage), new FrameworkPropertyMetadata(typeof(XamlImage)));
            // Overrides Control's inherited default of true, so Tab navigation skips these icons
            // instead of stopping on them.
            IsTabStopProperty.OverrideMetadata(typeof(XamlImage), new FrameworkPropertyMetadata(false));
        }
        #endregion Constructor
    }
}
