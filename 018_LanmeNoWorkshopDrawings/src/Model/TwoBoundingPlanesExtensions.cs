/*
 * Bounds of points along a direction: the two planes, normal to the direction, through the
 * first and the last point along it.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.WorkshopDrawings.Model
{
    public static class TwoBoundingPlanesExtensions
    {
        public static TwoBoundingPlanes GetFromPointsByDirection(this IEnumerable<XYZ> points, XYZ direction)
        {
            var ordered = points.Where(p => p != null).OrderBy(p => p.DotProduct(direction)).ToList();
            if (ordered.Count == 0)
            {
                return null;
            }

            return new TwoBoundingPlanes(
                Plane.CreateByNormalAndOrigin(direction, ordered[0]),
                Plane.CreateByNormalAndOrigin(direction, ordered[ordered.Count - 1]));
        }

        /// <summary>Bounds of the points along the height direction and along the width direction.</summary>
        public static HeightAndWidthBoundingPlanes GetFromPointsByDirection(this IEnumerable<XYZ> points, XYZ heightDirection, XYZ widthDirection)
        {
            var list = points.ToList();
            return new HeightAndWidthBoundingPlanes(list.GetFromPointsByDirection(heightDirection), list.GetFromPointsByDirection(widthDirection));
        }
    }
}
