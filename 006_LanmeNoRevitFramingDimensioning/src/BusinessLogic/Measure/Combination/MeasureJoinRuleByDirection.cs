/*
 * Joins two measurements into one by letting one absorb the other; which one survives depends on
 * how the first relates in direction to the second's line.
 */
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public class MeasureJoinRuleByDirection : IMeasureJoinRule
    {
        private IEqualityComparer<XYZ> _pointEquailityComparer;

        public MeasureJoinRuleByDirection()
        {
            _pointEquailityComparer = new PointEqualityComparer();
        }

        public Measurement Join(Measurement measurement1, Measurement measurement2)
        {
            // If the direction from measurement1's first measure to measurement2's line equals
            // measurement1's Direction under the point comparer, measurement1 is added into
            // measurement2 and measurement2 is returned; otherwise the reverse. Either way, one
            // argument is mutated.
            var computedM1Direction = _pointEquailityComparer.Equals(measurement1.FirstMeasure.DirectionToLine(measurement2.MeasureLine), measurement1.Direction);

            if (computedM1Direction)
            {
                measurement2.Add(measurement1);
                return measurement2;
            }
            measurement1.Add(measurement2);
            return measurement1;
        }
    }
}
