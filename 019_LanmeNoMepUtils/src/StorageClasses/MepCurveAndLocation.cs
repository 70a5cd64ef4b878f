/*
 * Pairs a pipe or duct with the curve that stands for its location, so code can work with a curve
 * that differs from what the element reports.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.MepUtils.StorageClasses
{
    public class MepCurveAndLocation
    {
        public MEPCurve MepCurve { get; set; }
        /// <summary>
        /// This addittinal value is neccesary, beause of Revit bug with creating bent pipe curve
        /// </summary>
        public Curve MepCurveLocation { get; set; }

        /// <summary>
        /// Reads the element's location curve once, when the object is built.
        /// </summary>
        public MepCurveAndLocation(MEPCurve mepCurve)
        {
            MepCurve = mepCurve;
            MepCurveLocation = LocationUtils.GetLocationCurveCurve(mepCurve);
        }

        /// <summary>
        /// Takes the curve as given, without reading the element's location.
        /// </summary>
        public MepCurveAndLocation(MEPCurve mepCurve, Curve mepCurveLocation)
        {
            MepCurve = mepCurve;
            MepCurveLocation = mepCurveLocation;
        }

    }
}
