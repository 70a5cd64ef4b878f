/*
 * Derives from XamlImageButtonSmall and keeps its behaviour, but registers its own default style
 * key, so this type's style replaces the parent's.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.IconButtons
{
    public class XamlImageButtonTransparentSmall : XamlImageButtonSmall
    {
        static XamlImageButtonTransparentSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(XamlImageButtonTransparentSmall),
                new FrameworkPropertyMetadata(typeof(XamlImageButtonTransparentSmall))
            );
        }
    }
}
