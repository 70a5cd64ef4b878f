/*
 * Turns every line of the rebar geometry into endpoint references. All start points (end 0) come
 * first, then all end points (end 1), and pairs whose reference is null are dropped. For example,
 * 3 lines give up to 6 pairs. Any exception returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar
{
    public class RebarTotalsMeasurementStrategy : ModelLineMeasurementStrategy
    {


        public RebarTotalsMeasurementStrategy(XYZ measureDirection, XYZ measureOrderDirection, View view = null, bool isMeasuringTotal = false, bool isSectionMeasurement = false)
            : base(measureDirection, measureOrderDirection, view, isMeasuringTotal, isSectionMeasurement)
        {

        }

        protected override List<Tuple<XYZ, Reference>> GetModelLineReference(ElementMeasure measurable, XYZ measureDirection)
        {
            try
            {
                // Unlike the section strategies, no direction or overlap filtering is done here.
                List<Line> linesSorted = RebarMeasurementStrategy.GetLinesFromGeometry(new RebarPredimensionInfo(measurable.Element.Instance, _view, true));

                return linesSorted
                    .Select(x => new Tuple<XYZ, Reference>(CurveUtils.GetEndPoint(x, 0), x.GetEndPointReference(0)))
                    .Concat(linesSorted.Select(y => new Tuple<XYZ, Reference>(CurveUtils.GetEndPoint(y, 1), y.GetEndPointReference(1))))
                    .Where(x => x.Item2 != null)
                    .ToList();
            }
            catch
            {
            }
            return null;
        }
    }
}
