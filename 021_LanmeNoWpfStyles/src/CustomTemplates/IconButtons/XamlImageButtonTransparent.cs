/*
 * Adds no behaviour to XamlImageButton. It only registers this type as its own default style key,
 * so WPF looks up a separate default style.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.IconButtons
{
    public class XamlImageButtonTransparent : XamlImageButton
    {
        static XamlImageButtonTransparent()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(XamlImageButtonTransparent),
                new FrameworkPropertyMetadata(typeof(XamlImageButtonTransparent))
            );
        }
    }
}
