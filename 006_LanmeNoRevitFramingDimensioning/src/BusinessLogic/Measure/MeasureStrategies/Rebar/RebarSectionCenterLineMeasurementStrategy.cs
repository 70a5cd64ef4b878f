/*
 * Collects dimension references for the center lines of a round bar seen in section. It gathers
 * all of the rebar's geometry lines, keeps those running along the bar's driving curve, and drops
 * overlaps in space and on the view plane. The rest go to the shared reference builder, and any
 * exception returns null.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar
{
    /// <summary>
    /// Линии центрального разреза цилиндрического стержня. 
    /// </summary>
    public class RebarSectionCenterLineMeasurementStrategy : ModelLineMeasurementStrategy
    {
        public RebarSectionCenterLineMeasurementStrategy(XYZ measureDirection, XYZ measureOrderDirection, View view = null, bool isMeasuringTotal = false, bool isSectionMeasurement = false)
            : base(measureDirection, measureOrderDirection, view, isMeasuringTotal, isSectionMeasurement)
        {

        }

        protected override List<Tuple<XYZ, Reference>> GetModelLineReference(ElementMeasure measurable, XYZ measureDirection)
        {
            try
            {
                RebarPredimensionInfo rInfo = new RebarPredimensionInfo(measurable.Element.Instance, _view, true);
                // These two values replace whatever the info object set up. The helper calls below
                // read them, so they are set before the lines are collected.
                rInfo.TakeEveryOtherLine = 1;
                rInfo.StartTakingLinesFromIndex = 0;
                List<Line> linesSorted = RebarMeasurementStrategy.GetLinesFromGeometry(rInfo);
                // The parallel strategy filters by measureDirection, but this one filters by the
                // bar's own driving direction.
                linesSorted.RemoveAll(x => !x.Direction.IsVectorsEqualAnySide(rInfo.RebarDrivingCurveVec));  

                List<Line> linesAll = RebarMeasurementStrategy.RemoveOverlaped(linesSorted);
                // The overlap axis is measureDirection crossed with the view direction, which
                // fails with a null _view and ends in null.
                linesAll = RebarMeasurementStrategy.RemoveOverlapedOnViewPlane(linesAll, measureDirection.CrossProduct(_view.ViewDirection).Normalize());
                
                return RebarMeasurementStrategy.GetReferenceArrayNotSingleLR(rInfo, linesAll);
            }
            catch
            { }

            return null;
        }     
    }
}
