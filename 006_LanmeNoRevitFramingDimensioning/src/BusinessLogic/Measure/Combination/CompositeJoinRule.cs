/*
 * Runs several join strategies in sequence. Each strategy receives the previous one's output
 * together with the same whole system, so the order of the injected rules decides the result.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public class CompositeJoinRule : IMeasurementJoinStrategy
    {
        private IEnumerable<IMeasurementJoinStrategy> _joinRules;

        public CompositeJoinRule(IEnumerable<IMeasurementJoinStrategy> joinRules)
        {
            _joinRules = joinRules;
        }

        public IEnumerable<Measurement> JoinMeasurements(IEnumerable<Measurement> measurements, ElementMeasureBase wholeSystem)
        {
            IEnumerable<Measurement> joinedMeasurements = measurements;

            _joinRules.ForEachExt(r =>
            {
                // ToArray materialises each stage, so lazy strategies run once and later stages do
                // not re-run earlier ones. With no rules, the input is returned as given.
                joinedMeasurements = r.JoinMeasurements(joinedMeasurements, wholeSystem).ToArray();
            });

            return joinedMeasurements;
        }
    }
}
