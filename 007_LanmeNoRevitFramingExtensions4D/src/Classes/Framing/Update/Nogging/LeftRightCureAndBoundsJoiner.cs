/*
 * Orders opening bounds along a left-to-right direction and merges neighbours in two passes: first
 * bounds that overlap or contain one another, then bounds whose gap is below a join distance.
 * Sorting by each bound's Plane1 origin puts candidates for merging next to each other, so every
 * pass only compares adjacent items.
 */
using LanmeNo.Geometry.Comparers;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    public class LeftRightCureAndBoundsJoiner<T>
    {

        public static List<LeftRightCureAndBounds<T>> Join(List<LeftRightCureAndBounds<T>> bounds, XYZ leftToRight, double joinDistance)
        {
            bounds = SortByDirection(bounds, leftToRight);
            JoinOverlapping(bounds);
            bounds = SortByDirection(bounds, leftToRight);

            // The loop walks backward so RemoveAt(i) never shifts an index still to be visited,
            // and a true result means bounds[i-1] took over bounds[i]. An empty or one-item list
            // passes through unchanged.
            for (int i = bounds.Count - 1; i > 0; i--)
            {
                if (bounds[i - 1].Join(bounds[i], joinDistance))
                {
                    bounds.RemoveAt(i);
                }
            }

            return bounds;
        }

        private static List<LeftRightCureAndBounds<T>> SortByDirection(List<LeftRightCureAndBounds<T>> bounds, XYZ leftToRight)
        {
            return bounds
                .OrderBy(x => x.Plane1.Origin, new XYZ_ByDirectionComparer(leftToRight))
                .ToList();
        }

        private static void JoinOverlapping(List<LeftRightCureAndBounds<T>> bounds)
        {
            for (int i = bounds.Count - 1; i > 0; i--)
            {
                if (bounds[i - 1].JoinOverlappingAndContained(bounds[i]))
                {
                    bounds.RemoveAt(i);
                }
            }
        }

    }
}
