/*
 * Extension methods on Revit Outline: grow it along its diagonal, turn the diagonal into a curve,
 * and measure its length.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.Extensions
{
    using LanmeNo.Utilities;
    using LanmeNo.Utilities.Comparers;


    public static class OutlineExtensions
    {
        /// <summary>
        /// Both corners move along the min-to-max vector from GetVector, not per axis. The minimum
        /// moves backwards by minOffset times that vector and the maximum moves forwards by
        /// maxOffset times it.
        /// </summary>
        public static Outline Extend(this Outline outline, double minOffset, double maxOffset)
        {
            var directionVector = outline.MinimumPoint.GetVector(outline.MaximumPoint);
            XYZ minOutline = outline.MinimumPoint + directionVector.Negate() * minOffset;
            XYZ maxOutline = outline.MaximumPoint + (directionVector * maxOffset);
            return new Outline(minOutline, maxOutline);
        }

        /// <summary>
        /// Returns null for a null outline or for coincident corners, since no line can be built
        /// between equal points.
        /// </summary>
        public static Curve GetCurve(this Outline outline)
        {
            if (outline == null)
            {
                return null;
            }

            if (outline.MinimumPoint.ArePointsEqual(outline.MaximumPoint))
            {
                return null;
            }
            
            return outline.MinimumPoint.NewLine(outline.MaximumPoint);
        }

        /// <summary>The distance between the outline's two corners.</summary>
        public static double GetDiagonalLength(this Outline outline) => outline.MinimumPoint.DistanceTo(outline.MaximumPoint);
    }
}
