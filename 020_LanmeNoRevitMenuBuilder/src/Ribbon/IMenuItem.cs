/*
 * Common shape of every menu entry the builder accepts: name and title, parent name, images,
 * tooltip text, nested child items and visibility.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LanmeNo.Revit.MenuBuilder.Ribbon
{
    public interface IMenuItem
    {
        string Name { get; set; }
        string Title { get; set; }
        string Parent { get; set; }
        Bitmap SmallImage { get; set; }
        Bitmap LargeImage { get; set; }
        string ToolTip { get; set; }
        string LongDescription { get; set; }
        IList<IMenuItem> Items { get; set; }
        bool IsVisible { get; set; }
    }
}
