/*
 * Keeps the laid-out detail points away from the ends of the layout line: a point closer to the
 * start than the start limit is moved up to the limit, one closer to the end than the end limit is
 * moved back to it (measured along the layout direction).
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.InsertExtensions.Insertion;

namespace LanmeNo.Revit.InsertExtensions.Controllers
{
    public class StartEndPointLimitController
    {
        private readonly XYZ _start;
        private readonly XYZ _direction;
        private readonly double _length;
        private readonly double _startOffsetLimit;
        private readonly double _endOffsetLimit;

        public StartEndPointLimitController(XYZ start, XYZ end, XYZ direction, double startOffsetLimit, double endOffsetLimit)
        {
            _start = start;
            _direction = direction.Normalize();
            _length = (end - start).DotProduct(_direction);
            _startOffsetLimit = startOffsetLimit;
            _endOffsetLimit = endOffsetLimit;
        }

        public IEnumerable<PointDetailInsertion> ControllStartEndPointsPositionByLimit(IEnumerable<PointDetailInsertion> points)
        {
            var result = new List<PointDetailInsertion>();
            foreach (var point in points)
            {
                var distanceFromStart = (point.LayoutLocation - _start).DotProduct(_direction);
                if (_startOffsetLimit > 0 && distanceFromStart < _startOffsetLimit)
                {
                    point.SetLayoutLocation(point.LayoutLocation + (_startOffsetLimit - distanceFromStart) * _direction);
                }
                else if (_endOffsetLimit > 0 && _length - distanceFromStart < _endOffsetLimit)
                {
                    point.SetLayoutLocation(point.LayoutLocation - (_endOffsetLimit - (_length - distanceFromStart)) * _direction);
                }

                result.Add(point);
            }

            return result;
        }
    }
}
