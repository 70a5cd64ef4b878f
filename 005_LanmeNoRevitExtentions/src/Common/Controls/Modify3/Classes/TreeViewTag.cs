using System.Drawing;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify3.Classes
{
    /// <summary>
    /// The tag of a node that a tree controller builds: the field and value the node groups by,
    /// as the browser's own nodes carry them, with the caption and colour the node is shown in.
    /// </summary>
    public class TreeViewTag : BidBrowserTreeViewTag
    {
        public Color Color = Color.Black;

        public TreeViewTag(string fieldName, object fieldValue)
            : base(fieldName, fieldValue)
        {
        }

        public TreeViewTag(string fieldName, object fieldValue, string caption, Color color)
            : base(fieldName, fieldValue, caption)
        {
            Color = color;
        }
    }
}
