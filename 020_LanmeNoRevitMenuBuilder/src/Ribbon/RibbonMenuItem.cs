/*
 * Names a tab and panel through TabName and PanelName. AddPanel registers one, and BuildMenu
 * filters such entries out by type name before making buttons.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LanmeNo.Revit.MenuBuilder.Ribbon
{
    public class RibbonMenuItem : MenuItemBase, IMenuItem
    {
        public string Parent { get; set; }
        public Bitmap SmallImage { get; set; }
        public Bitmap LargeImage { get; set; }
        public string TabName { get; set; }
        public string PanelName { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public IList<IMenuItem> Items { get; set; } = new List<IMenuItem>();
    }
}
