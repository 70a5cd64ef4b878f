using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>The corners of the part of an element a tag is placed at (its preferred edge), in view coordinates.</summary>
    public class PlacePointInPrefferedElementEdgePosition
    {
        public XYZ bottomLeft;

        public XYZ topRight;

        public PlacePointInPrefferedElementEdgePosition(XYZ bottomLeft, XYZ topRight)
        {
            this.bottomLeft = bottomLeft;
            this.topRight = topRight;
        }
    }
}
