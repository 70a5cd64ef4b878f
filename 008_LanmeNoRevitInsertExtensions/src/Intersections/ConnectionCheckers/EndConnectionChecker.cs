/*
 * Reports an end connection when the two lines are parallel or opposite and the end point lies on
 * the other line; the unjoined variant ignores the host and reuses this test.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Utilities;
using System;

namespace LanmeNo.Revit.InsertExtensions.Intersections.ConnectionCheckers
{
    public class EndConnectionChecker : IButtConnectionChecker
    {
        public bool HasConnection(Line mainLine, Line otherLine, XYZ endPoint)
        {
            // The angle divided by pi is near 0 or 1 only for parallel or opposite lines; a right
            // angle gives 0.5 and returns false.
            double numberAngle = mainLine.Direction.AngleTo(otherLine.Direction) / Math.PI;
            if (!DoubleUtilities.IsDoublesEqual(numberAngle, Math.Round(numberAngle)))
            {
                return false;
            }

            return LineUtils.IsPointInLine(otherLine, endPoint);
        }

        public bool HasConnectionForUnjoined(Line mainLine, Line otherLine, XYZ endPoint, ElementHost elementHost)
        {
            return HasConnection(mainLine, otherLine, endPoint);
        }
    }
}
