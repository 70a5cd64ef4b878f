/*
 * Derives from XamlImageButtonBig and keeps its behaviour, but registers its own default style
 * key, so this type's style replaces the parent's.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.IconButtons
{
    public class XamlImageButtonTransparentBig : XamlImageButtonBig
    {
        static XamlImageButtonTransparentBig()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(XamlImageButtonTransparentBig),
                new FrameworkPropertyMetadata(typeof(XamlImageButtonTransparentBig))
            );
        }
    }
}
