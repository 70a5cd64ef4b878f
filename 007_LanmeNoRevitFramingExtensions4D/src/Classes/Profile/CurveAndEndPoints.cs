/*
 * Wraps a Revit curve together with its two endpoints, which are read once at construction, so
 * that callers can test whether the curve touches a given point.
 */
using Autodesk.Revit.DB;

using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile
{
    public class CurveAndEndPoints
    {
        public Curve Curve { get; set; }
        public XYZ StartPoint { get; set; }
        public XYZ EndPoint { get; set; }

        public CurveAndEndPoints(Curve curve)
        {
            Curve = curve;

            StartPoint = CurveUtils.GetEndPoint(curve, 0);
            EndPoint = CurveUtils.GetEndPoint(curve, 1);
        }

        /// <summary>
        /// Returns true when either endpoint matches point by IsTwoPointsEqual; reassigning Curve
        /// later does not refresh the stored endpoints.
        /// </summary>
        public bool JoinsToPoint(XYZ point)
        {
            return StartPoint.IsTwoPointsEqual(point) || EndPoint.IsTwoPointsEqual(point);
        }
    }
}
