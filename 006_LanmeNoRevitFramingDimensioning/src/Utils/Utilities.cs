/*
 * Checks on pairs of intersection points before they are carried over to arc (curved frame)
 * coordinates. Written from its caller (007 StudLineModifier).
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.Utils
{
    public static class Utilities
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// A pair converts correctly when both points can be carried over and they are two points,
        /// not one.
        /// </summary>
        public static bool IsConvertibilityCorrect(XYZ first, XYZ second)
        {
            return ArcUtils.IsConvertableToArc(first) && ArcUtils.IsConvertableToArc(second)
                   && first.DistanceTo(second) > Tolerance;
        }
    }
}
