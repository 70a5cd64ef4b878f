/*
 * Derives from XamlImageButtonSmall with no added members. Its static constructor registers this
 * type as the default style key, so WPF resolves a separate default style.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.IconButtons
{
    public class XamlImageButtonFullyTransparentSmall : XamlImageButtonSmall
    {
        static XamlImageButtonFullyTransparentSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(XamlImageButtonFullyTransparentSmall),
                new FrameworkPropertyMetadata(typeof(XamlImageButtonFullyTransparentSmall))
            );
        }
    }
}
