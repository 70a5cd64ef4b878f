/*
 * The two planes, normal to a direction, that bound an element's geometry along it.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.WorkshopDrawings.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    public static class ElementBoundingPlanesExtensions
    {
        /// <summary>Plane1 through the element's nearest point along the direction, Plane2 through its farthest; null without geometry.</summary>
        public static TwoBoundingPlanes GetFromElementByDirection(this Element element, XYZ direction)
        {
            ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(element, direction, out XYZ farthest, out XYZ nearest);
            if (farthest == null || nearest == null)
            {
                return null;
            }

            return new[] { nearest, farthest }.GetFromPointsByDirection(direction);
        }
    }
}
