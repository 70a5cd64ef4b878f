/*
 * Describes a push button. MenuBuilder pairs ClassName with the builder's assembly path to bind
 * the command, and uses Parent to place it inside a named pulldown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace LanmeNo.Revit.MenuBuilder.Ribbon
{
    public class PushMenuItem : MenuItemBase, IMenuItem
    {
        public Type ClassType { get; set; }
        public string Parent { get; set; }
        public Bitmap SmallImage { get; set; }
        public Bitmap LargeImage { get; set; }
        public string ToolTip { get; set; }
        public string ClassName { get; set; }
        public string LongDescription { get; set; }
        public Bitmap ToolTipImage { get; set; }

        public IList<IMenuItem> Items { get; set; } = new List<IMenuItem>();
    }
}
