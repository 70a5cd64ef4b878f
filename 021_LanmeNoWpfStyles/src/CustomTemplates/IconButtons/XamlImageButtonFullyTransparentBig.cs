/*
 * Derives from XamlImageButtonBig with no added members. Its static constructor registers this
 * type as the default style key, so WPF resolves a separate default style.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.IconButtons
{
    public class XamlImageButtonFullyTransparentBig : XamlImageButtonBig
    {
        static XamlImageButtonFullyTransparentBig()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(XamlImageButtonFullyTransparentBig),
                new FrameworkPropertyMetadata(typeof(XamlImageButtonFullyTransparentBig))
            );
        }
    }
}
