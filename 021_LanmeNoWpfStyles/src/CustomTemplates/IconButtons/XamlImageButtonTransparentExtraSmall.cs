/*
 * Derives from XamlImageButtonExtraSmall and keeps its behaviour, but registers its own default
 * style key, so WPF looks up this type's style, not the parent's.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.IconButtons
{
    public class XamlImageButtonTransparentExtraSmall : XamlImageButtonExtraSmall
    {
        static XamlImageButtonTransparentExtraSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(XamlImageButtonTransparentExtraSmall),
                new FrameworkPropertyMetadata(typeof(XamlImageButtonTransparentExtraSmall))
            );
        }
    }
}
