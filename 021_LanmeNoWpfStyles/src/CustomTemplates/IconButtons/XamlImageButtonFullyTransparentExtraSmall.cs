/*
 * Derives from XamlImageButtonExtraSmall with no added members. Its static constructor registers
 * this type as the default style key, so WPF resolves a separate default style.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.IconButtons
{
    public class XamlImageButtonFullyTransparentExtraSmall : XamlImageButtonExtraSmall
    {
        static XamlImageButtonFullyTransparentExtraSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(XamlImageButtonFullyTransparentExtraSmall),
                new FrameworkPropertyMetadata(typeof(XamlImageButtonFullyTransparentExtraSmall))
            );
        }
    }
}
