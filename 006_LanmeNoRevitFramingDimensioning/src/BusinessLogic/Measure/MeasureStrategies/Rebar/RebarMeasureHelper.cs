/*
 * Reports whether a rebar element's normal is parallel to the view normal and its shape has more
 * than one browser curve.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar
{
    public class RebarMeasureHelper
    {
        public static bool IsRebarParallelInView(Element r, XYZ viewNormal) => r != null && viewNormal != null && (VectorUtils.IsVectorsEqualAnySide(r.GetNormal(), viewNormal) && r.GetShape()?.GetCurvesForBrowser()?.Count > 1);
    }
}
