// Stands in for Autodesk.Windows.RibbonRowPanel (AdWindows): items stacked in one place on a panel.
using System.Collections.Generic;

namespace Autodesk.Windows
{
    public class RibbonRowPanel : RibbonItem
    {
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }
}
