/*
 * A line as geometry holds it, with the transform that places it in the model.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Utilities
{
    public class LineWithTransform
    {
        public LineWithTransform(Line line, Transform transform)
        {
            L = line;
            T = transform;
        }

        public Line L { get; }

        public Transform T { get; }

        /// <summary>The line's direction in the model.</summary>
        public XYZ GetDirection() => T.OfVector(L.Direction);
    }
}
