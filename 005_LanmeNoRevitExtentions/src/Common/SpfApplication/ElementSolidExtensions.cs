/*
 * Solids of an element for the interference checks, at fine detail.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.Extentions.Common.SpfApplication
{
    public static class ElementSolidExtensions
    {
        /// <summary>
        /// The element's solids that have volume. With isOpaque only the visible geometry counts;
        /// without it the geometry not shown (as invisible family geometry) counts too.
        /// </summary>
        public static List<Solid> GetSolids(this Element element, bool isOpaque)
        {
            List<Solid> solids = SolidUtilities.GetSolids(element, includeNotVisible: !isOpaque) ?? new List<Solid>();
            solids.RemoveAll(solid => solid == null || solid.Volume <= 0);
            return solids;
        }
    }
}
