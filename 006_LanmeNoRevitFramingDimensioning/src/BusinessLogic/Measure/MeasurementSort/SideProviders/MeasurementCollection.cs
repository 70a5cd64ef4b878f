/*
 * Measurements that run along one direction, such as the totals of a view. Their points are read
 * together: FirstMeasure and LastMeasure are the outermost points of all of them along the
 * direction of the first measurement added, and Center lies midway between the two.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
    public class MeasurementCollection : IEnumerable<Measurement>
    {
        private readonly List<Measurement> _measurements = new List<Measurement>();

        public int Count => _measurements.Count;

        public XYZ FirstMeasure => GetOrderedPoints().FirstOrDefault();

        public XYZ LastMeasure => GetOrderedPoints().LastOrDefault();

        public Reference FirstMeasureReference => GetReference(FirstMeasure);

        public Reference LastMeasureReference => GetReference(LastMeasure);

        public XYZ Center
        {
            get
            {
                var first = FirstMeasure;
                var last = LastMeasure;
                return first == null || last == null ? null : (first + last) / 2;
            }
        }

        public void Add(Measurement measurement)
        {
            _measurements.Add(measurement);
        }

        /// <summary>One measurement from the first to the last point, or null while empty.</summary>
        public Measurement GetTotalMeasurement()
        {
            if (_measurements.Count == 0)
            {
                return null;
            }

            var total = new Measurement(_measurements[0].OrderDirection, _measurements[0].Direction);
            total.Add(FirstMeasure, FirstMeasureReference);
            total.Add(LastMeasure, LastMeasureReference);
            return total;
        }

        public IEnumerator<Measurement> GetEnumerator() => _measurements.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private IEnumerable<XYZ> GetOrderedPoints()
        {
            if (_measurements.Count == 0)
            {
                return Enumerable.Empty<XYZ>();
            }

            var direction = _measurements[0].OrderDirection.Normalize();
            return _measurements.SelectMany(m => m.Points).OrderBy(p => p.DotProduct(direction));
        }

        private Reference GetReference(XYZ point)
        {
            if (point == null)
            {
                return null;
            }

            return _measurements.Select(m => m[point]).FirstOrDefault(r => r != null);
        }
    }
}
