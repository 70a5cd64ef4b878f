/*
 * A line carried by a transform (for instance from a linked document into the model).
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods
{
    public static class TransformExtensions
    {
        public static Line OfLine(this Transform transform, Line line)
        {
            return line?.CreateTransformed(transform) as Line;
        }
    }
}
