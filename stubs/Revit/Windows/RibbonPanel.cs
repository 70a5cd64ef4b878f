// Stands in for Autodesk.Windows.RibbonPanel (AdWindows): a panel on a tab, whose items are in its Source.
namespace Autodesk.Windows
{
    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }
    }
}
