/*
 * What a set comparison says about two geometries meeting.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.Extensions
{
    public static class SetComparisonResultExtensions
    {
        /// <summary>The geometries share something: they overlap, one holds the other or they are equal.</summary>
        public static bool IsIntersectingAnyWay(this SetComparisonResult result)
        {
            return result == SetComparisonResult.Overlap || result == SetComparisonResult.Subset
                   || result == SetComparisonResult.Superset || result == SetComparisonResult.Equal;
        }
    }
}
