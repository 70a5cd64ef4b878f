// Stands in for Autodesk.Windows.RibbonPanelSource (AdWindows): a panel's id and items.
using System.Collections.Generic;

namespace Autodesk.Windows
{
    public class RibbonPanelSource
    {
        public string Id { get; set; } = string.Empty;

        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }
}
