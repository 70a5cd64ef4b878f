/*
 * Removes measurements that are contained in another measurement of the same input. Everything
 * else is kept in input order.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public class UniqueFilterRule : IMeasurementJoinStrategy
    {
        private IEqualityComparer<Measurement> _measurmentEqualityComparer;

        public UniqueFilterRule()
            :this(new MeasurementEqualityComparer())
        {

        }

        public UniqueFilterRule(IEqualityComparer<Measurement> measurmentEqualityComparer)
        {
            // A null comparer fails at construction rather than at first use.
            if (measurmentEqualityComparer == null)
                throw new ArgumentNullException(nameof(measurmentEqualityComparer));

            _measurmentEqualityComparer = measurmentEqualityComparer;
        }

        public IEnumerable<Measurement> JoinMeasurements(IEnumerable<Measurement> measurements, ElementMeasureBase wholeSystem)
        {
            var filteredMeasurements = new List<Measurement>();

            foreach (var measurement in measurements)
            {
                // Each measurement is checked against every other one except those it is bound to,
                // which costs O(n²). Example: if B.IsSubSetOf(A) is true and A is not bound to B,
                // B is dropped, while A stays unless it is itself a subset of some other
                // measurement.
                var anyIsSubSetOf = measurements.Where(m => measurement != m && !measurement.IsBound(m))
                    .Any(m => measurement.IsSubSetOf(m));

                if (anyIsSubSetOf)
                    continue;



                filteredMeasurements.Add(measurement);
            }

            return filteredMeasurements;
        }
    }
}
