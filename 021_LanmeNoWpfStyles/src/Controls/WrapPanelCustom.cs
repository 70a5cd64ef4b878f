/*
 * Subclass of Ac.WpfControls.Panels.WrapPanel that adds no members and only calls its base
 * constructor.
 */
using Ac.WpfControls.Panels;

namespace LanmeNo.Wpf.Styles.Controls
{
    public class WrapPanelCustom : WrapPanel
    {
        public WrapPanelCustom() : base()
        {
        }
    }
}
