/*
 * Groups two or three other entries, named by Item1 to Item3, into one vertical stack on the
 * panel; the named entries are not built as separate buttons.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LanmeNo.Revit.MenuBuilder.Ribbon
{
    public class StackMenuItem : MenuItemBase, IMenuItem
    {
        public string Parent { get; set; }
        public Bitmap SmallImage { get; set; }
        public Bitmap LargeImage { get; set; }
        /// <summary>
        /// A stack needs both Item1 and Item2; Item3 counts only when both are set. Each name
        /// resolves to the first entry with that Name.
        /// </summary>
        public string Item1 { get; set; }
        public string Item2 { get; set; }
        public string Item3 { get; set; }
        public bool? IsSplitItem1 { get; set; }
        public bool? IsSplitItem2 { get; set; }
        public bool? IsSplitItem3 { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public bool? ShowMenuItemTitle { get; set; }
        public bool? UseMenuItemLargeImage { get; set; }
        public IList<IMenuItem> Items { get; set; } = new List<IMenuItem>();
    }
}
