/*
 * Geometry made through the application, written as extension calls on it.
 */
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.Extentions.Common.General
{
    public static class ApplicationGeometryExtensions
    {
        /// <summary>A circle (two half arcs) around point in the plane of basisX and basisY, as one loop.</summary>
        public static List<CurveLoop> GetCircle(this Application application, XYZ point, double radius, XYZ basisX, XYZ basisY) =>
            CurveArrayUtils.GetCircle(application, point, radius, basisX, basisY);
    }
}
