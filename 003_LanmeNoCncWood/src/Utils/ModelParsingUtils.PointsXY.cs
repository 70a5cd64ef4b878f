/*
 * A point's X and Y measured from two planes, taken as an extension of the point: the side in front
 * of a plane's normal counts negative, as RecalculatePointByPlanes counts it; with
 * roundToMilimeters both coordinates are rounded to whole millimetres (still in internal units).
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Revit.UnitUtilities;

namespace LanmeNo.CncWood.Utils
{
    internal static partial class ModelParsingUtils
    {
        public static XYZ RecalculatePointByPlanesXY(this XYZ point, Plane xPlane, Plane yPlane, bool roundToMilimeters = false)
        {
            var recalculated = RecalculatePointByPlanesXY(point, xPlane, yPlane, -1, -1);
            if (!roundToMilimeters)
                return recalculated;

            return new XYZ(
                Math.Round(recalculated.X.ConvertFromInternalUnitsToMillimeters()).DUT_MILLIMETERS_ToApi(),
                Math.Round(recalculated.Y.ConvertFromInternalUnitsToMillimeters()).DUT_MILLIMETERS_ToApi(),
                0);
        }
    }
}
