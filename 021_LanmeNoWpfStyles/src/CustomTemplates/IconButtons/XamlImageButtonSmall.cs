/*
 * Subclasses XamlImageButton and makes its own type the default style key, so the style keyed to
 * this type applies by default.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.IconButtons
{
    public class XamlImageButtonSmall : XamlImageButton
    {
        static XamlImageButtonSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(XamlImageButtonSmall),
                new FrameworkPropertyMetadata(typeof(XamlImageButtonSmall))
            );
        }
    }
}
