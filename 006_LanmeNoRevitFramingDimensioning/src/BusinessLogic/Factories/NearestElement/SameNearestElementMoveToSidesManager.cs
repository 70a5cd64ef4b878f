/*
 * Counts dimensions that share a position so that each later one can be moved further out.
 * GetOffset turns the first measured point into a key by projecting it onto a plane through the
 * origin normal to the order direction. It then projects onto a second such plane, normal to
 * Direction crossed with OrderDirection. It returns how many earlier calls had an equal key: 0,
 * then 1, 2 and so on, with keys compared through XYZEqualityComparer.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement
{
    public class SameNearestElementMoveToSidesManager
    {
        private int Offset = 0;

        /// <summary>
        /// Counts live as long as the instance, so all dimensions that may collide must share one
        /// manager.
        /// </summary>
        private readonly Dictionary<XYZ, int> _sameMeasurementPositionMap = new Dictionary<XYZ, int>(new XYZEqualityComparer());

        public int GetOffset(Measurement measurement)
        {
            var projectionOnPlanePerependicularToDirection = measurement.Direction.CrossProduct(measurement.OrderDirection).Normalize();

            XYZ fristProjectionOnIntersectionAtHost = ProjectionUtils.PointProjectionOnPlane(
                PlaneUtils.NewPlane(measurement.OrderDirection, XYZ.Zero),
                measurement.FirstMeasure);

            fristProjectionOnIntersectionAtHost = ProjectionUtils.PointProjectionOnPlane(
               PlaneUtils.NewPlane(projectionOnPlanePerependicularToDirection,XYZ.Zero),
               fristProjectionOnIntersectionAtHost);

            // A new position starts at 0, so the first measurement there gets no offset; the count
            // is read first and raised afterwards.
            if (!_sameMeasurementPositionMap.ContainsKey(fristProjectionOnIntersectionAtHost))
            {
                _sameMeasurementPositionMap.Add(fristProjectionOnIntersectionAtHost, 0);
            }

            var result = _sameMeasurementPositionMap[fristProjectionOnIntersectionAtHost];
            _sameMeasurementPositionMap[fristProjectionOnIntersectionAtHost] = _sameMeasurementPositionMap[fristProjectionOnIntersectionAtHost] + 1;

            return result;
        }
    }
}
