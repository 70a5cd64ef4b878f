/*
 * Fixed vectors of the model's global coordinate system, and a comparison of points or vectors
 * component by component. Written from its caller (007 StudLineModifier, which compares a frame's top
 * vectors with -Global.ZVector).
 */
using System;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.Utils
{
    public static class XYZUtils
    {
        public static class Global
        {
            public static XYZ ZVector => XYZ.BasisZ;
        }

        /// <summary>Whether each of X, Y and Z differs by no more than the tolerance.</summary>
        public static bool IsAlmostEqualToByComponents(this XYZ vector, XYZ other, double tolerance = 1e-9)
        {
            return vector != null && other != null && Math.Abs(vector.X - other.X) <= tolerance
                   && Math.Abs(vector.Y - other.Y) <= tolerance && Math.Abs(vector.Z - other.Z) <= tolerance;
        }
    }
}
