/*
 * Holds the four corner points of a beam outline. Draw traces them as a closed loop, from
 * bottom-left to top-left to top-right to bottom-right and back, then regenerates and refreshes
 * the active view. TransformTo maps all four corners through one transform.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.CncUtils.OrcaCnc.Model
{
    public class BeamModel
    {
        public XYZ BottomLeft;
        public XYZ TopLeft;
        public XYZ TopRight;
        public XYZ BottomRight;

        public BeamModel(XYZ bottomLeft, XYZ topLeft, XYZ topRight, XYZ bottomRight)
        {
            this.BottomLeft = bottomLeft;
            this.TopLeft = topLeft;
            this.TopRight = topRight;
            this.BottomRight = bottomRight;
        }

        /// <summary>
        /// Each edge is drawn as a separate line, and the view is refreshed only once, after the
        /// fourth edge.
        /// </summary>
        internal void Draw(Document doc)
        {
            LanmeNo.Geometry.DrawUtils.DrawLine(doc, BottomLeft, TopLeft);

            LanmeNo.Geometry.DrawUtils.DrawLine(doc, TopLeft, TopRight);

            LanmeNo.Geometry.DrawUtils.DrawLine(doc, TopRight, BottomRight);

            LanmeNo.Geometry.DrawUtils.DrawLine(doc, BottomRight, BottomLeft);
            LanmeNo.ElementUtils.DocumentRefreshUtils.RegenerateWithRefreshActiveView(doc);
        }

        /// <summary>
        /// Returns a new model with all four corners transformed, and leaves this instance's points
        /// as they were.
        /// </summary>
        public BeamModel TransformTo(Transform toZeroOrigin)
        {
            return new BeamModel(
                 toZeroOrigin.OfPoint(BottomLeft),
                 toZeroOrigin.OfPoint(TopLeft),
                 toZeroOrigin.OfPoint(TopRight),
                 toZeroOrigin.OfPoint(BottomRight)

             );
        }
    }
}
