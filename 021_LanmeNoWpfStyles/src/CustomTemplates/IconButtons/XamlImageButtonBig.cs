/*
 * Adds no behaviour to XamlImageButton. The static constructor makes this type its own default
 * style key for style lookup.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.IconButtons
{
    public class XamlImageButtonBig : XamlImageButton
    {
        static XamlImageButtonBig()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(XamlImageButtonBig),
                new FrameworkPropertyMetadata(typeof(XamlImageButtonBig))
            );
        }
    }
}
