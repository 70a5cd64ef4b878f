/*
 * Adds nothing to XamlImageButton but its own default style key, so WPF looks up the default style
 * keyed to this type instead of the base's.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.IconButtons
{
    public class XamlImageButtonFullyTransparent : XamlImageButton
    {
        static XamlImageButtonFullyTransparent()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(XamlImageButtonFullyTransparent),
                new FrameworkPropertyMetadata(typeof(XamlImageButtonFullyTransparent))
            );
        }
    }
}
