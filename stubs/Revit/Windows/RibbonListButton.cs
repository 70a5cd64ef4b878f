// Stands in for Autodesk.Windows.RibbonListButton (AdWindows): a button with a drop-down list of items.
using System.Collections.Generic;

namespace Autodesk.Windows
{
    public class RibbonListButton : RibbonButton
    {
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();

        public bool IsSynchronizedWithCurrentItem { get; set; } = true;
    }
}
