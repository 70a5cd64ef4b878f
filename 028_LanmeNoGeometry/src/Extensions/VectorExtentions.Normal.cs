/*
 * IsOnLeft for a plane given by its normal alone, as the CNC exporter (003) calls it.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.Extensions
{
    public static partial class VectorExtentions
    {
        /// <summary>Whether other lies to the left of vector, seen from the side the normal points to.</summary>
        public static bool IsOnLeft(this XYZ vector, XYZ other, XYZ normal) => vector.CrossProduct(other).DotProduct(normal) > 0;
    }
}
