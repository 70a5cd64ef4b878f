/*
 * Groups measurements whose measure lines are equal under the injected comparer and merges each
 * group of two or more into a new measurement. Single measurements pass through unchanged.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public class StandardMeasurmentJoinRule : IMeasurementJoinStrategy
    {
        private IEqualityComparer<Line> _uniqunessComparer;

        public StandardMeasurmentJoinRule(IEqualityComparer<Line> uniqunessComparer)
        {
            _uniqunessComparer = uniqunessComparer;
        }

        public IEnumerable<Measurement> JoinMeasurements(IEnumerable<Measurement> measurements, ElementMeasureBase wholeSystem)
        {
            // Grouping uses the comparer's Equals and GetHashCode, so which lines count as the
            // same line depends entirely on it.
            var groups = measurements.GroupBy(m => m.MeasureLine,
                 _uniqunessComparer
                 );

            foreach (var measurmentsGroup in groups)
            {
                if(measurmentsGroup.Count() == 1)
                {
                    yield return measurmentsGroup.FirstOrDefault();
                    continue;
                }

                // The merged measurement orders along the group key line's direction and faces the
                // first member's Direction. Only AddTotalMeasurementsMode is copied from the first
                // member.
                var mesurement = new Measurement(measurmentsGroup.Key.Direction,
                        measurmentsGroup.First().Direction);

                mesurement.AddTotalMeasurementsMode = measurmentsGroup.First().AddTotalMeasurementsMode;

                mesurement.Add(measurmentsGroup.First());
                foreach (var m in measurmentsGroup.Skip(1))
                {
                    mesurement.Add(m);
                }

                // Because this is an iterator, every enumeration regroups and builds new merged
                // objects.
                yield return mesurement;
            }
        }
    }
}
