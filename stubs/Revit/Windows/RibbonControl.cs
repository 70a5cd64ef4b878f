// Stands in for Autodesk.Windows.RibbonControl (AdWindows): the ribbon, a list of tabs.
using System.Collections.Generic;

namespace Autodesk.Windows
{
    public class RibbonControl
    {
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();
    }
}
