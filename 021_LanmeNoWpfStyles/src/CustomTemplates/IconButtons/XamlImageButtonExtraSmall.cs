/*
 * Subclasses XamlImageButton only to make its own type the default style key, so WPF looks up the
 * default style keyed to this type.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.IconButtons
{
    public class XamlImageButtonExtraSmall : XamlImageButton
    {
        static XamlImageButtonExtraSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(XamlImageButtonExtraSmall),
                new FrameworkPropertyMetadata(typeof(XamlImageButtonExtraSmall))
            );
        }
    }
}
