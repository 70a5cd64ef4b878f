// Stands in for Autodesk.Windows.RibbonTab (AdWindows): a ribbon tab and its panels.
using System.Collections.Generic;

namespace Autodesk.Windows
{
    public class RibbonTab
    {
        public string Id { get; set; } = string.Empty;

        public string Title { get; set; }

        /// <summary>Null on the tabs add-ins create.</summary>
        public string KeyTip { get; set; }

        public List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();
    }
}
