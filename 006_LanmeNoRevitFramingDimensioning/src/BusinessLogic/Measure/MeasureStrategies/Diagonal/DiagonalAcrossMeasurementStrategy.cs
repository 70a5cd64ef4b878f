/*
 * Wraps another strategy: it runs the inner measurement and stamps every non-null result with the
 * DiagonalAcross tag.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Diagonal
{
    public class DiagonalAcrossMeasurementStrategy : IMeasurementStrategy
    {
        private readonly IMeasurementStrategy _innerStrategy;

        public DiagonalAcrossMeasurementStrategy(IMeasurementStrategy innerStrategy)
        {
            _innerStrategy = innerStrategy;
        }

        public IList<Measurement> Measure(IEnumerable<ElementMeasureBase> measurables)
        {
            var measurementResult = _innerStrategy.Measure(measurables);
            var result = measurementResult;
            // The tags are set in place on the inner strategy's list, and that same list is
            // returned; a null result passes through as null.
            result?.Where(x => x != null).ForEachExt(x => x.Tag = "DiagonalAcross");
            return measurementResult;
        }
    }
}
