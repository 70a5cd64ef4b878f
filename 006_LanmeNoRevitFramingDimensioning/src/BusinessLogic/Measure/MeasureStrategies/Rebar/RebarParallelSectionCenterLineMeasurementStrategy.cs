/*
 * Collects dimension references for the rebar lines that run along the measure direction, for a
 * view cut parallel to the bar. The rebar's lines come from the shared RebarMeasurementStrategy
 * helpers. They are filtered by direction, cleared of overlaps, sorted across the view, and then
 * turned into point/reference pairs. Any exception gives null instead of a list.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar
{
    /// <summary>
    /// Линии центрального разреза параллельно направлению стержня
    /// </summary>
    public class RebarParallelSectionCenterLineMeasurementStrategy : ModelLineMeasurementStrategy
    {


        public RebarParallelSectionCenterLineMeasurementStrategy(XYZ measureDirection, XYZ measureOrderDirection, View view = null, bool isMeasuringTotal = false, bool isSectionMeasurement = false)
            : base(measureDirection, measureOrderDirection, view, isMeasuringTotal, isSectionMeasurement)
        {
        }

        protected override List<Tuple<XYZ, Reference>> GetModelLineReference(ElementMeasure measurable, XYZ measureDirection)
        {
            try
            {
                RebarPredimensionInfo rInfo = new RebarPredimensionInfo(measurable.Element.Instance, _view, true); 
       
                List<Line> linesAll = RebarMeasurementStrategy.GetLinesFromGeometry(rInfo);
                // Keeps lines that point either way along measureDirection.
                linesAll = linesAll.Where(x => x.Direction.IsVectorsEqualAnySide(measureDirection)).ToList();
                linesAll = RebarMeasurementStrategy.RemoveOverlaped(linesAll);
                linesAll = RebarMeasurementStrategy.RemoveOverlapedOnViewPlane(linesAll, measureDirection.CrossProduct(_view.ViewDirection).Normalize());
                
                // A step of 4 is lowered to 3 before references are picked. Any other value passes
                // through unchanged.
                if (rInfo.TakeEveryOtherLine == 4) 
                    rInfo.TakeEveryOtherLine = 3;

                linesAll.Sort(new LineByDirectionComparer(measureDirection.CrossProduct(_view.ViewDirection).Normalize(), null));

                // The helper reads rInfo's stepping settings, so they must be final before this
                // call.
                return RebarMeasurementStrategy.GetReferenceArrayNotSingleLR(rInfo, linesAll);
            }
            catch
            { }

            return null;
        }     
    }
}
