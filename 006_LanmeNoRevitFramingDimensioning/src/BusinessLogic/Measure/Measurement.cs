/*
 * One dimension line to be: the points it measures, each with the reference the dimension takes
 * there, kept in order along OrderDirection. Direction is the side the dimension line is offset to.
 * Points whose positions along OrderDirection coincide count as one, the first reference given
 * there is kept. Until a line is set, MeasureLine runs from the first to the last point.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Enums;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs.MeasurementsBoundigs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Utilities;
using TextNote = LanmeNo.WorkshopDrawings.TextNote;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure
{
    public class Measurement : MeasurementBase
    {
        private readonly List<KeyValuePair<XYZ, Reference>> _points = new List<KeyValuePair<XYZ, Reference>>();
        private Line _measureLine;

        public Measurement(XYZ orderDirection, XYZ direction)
        {
            OrderDirection = orderDirection;
            Direction = direction;
        }

        public XYZ OrderDirection { get; private set; }

        public int Count => _points.Count;

        /// <summary>The spaces between measured points: one less than the points, never below 0.</summary>
        public int TotalSegements => _points.Count > 1 ? _points.Count - 1 : 0;

        public XYZ FirstMeasure => _points.Count == 0 ? null : _points[0].Key;

        public XYZ LastMeasure => _points.Count == 0 ? null : _points[_points.Count - 1].Key;

        public IEnumerable<XYZ> Points => _points.Select(p => p.Key);

        public Reference this[XYZ point] => _points.FirstOrDefault(p => IsSamePosition(p.Key, point)).Value;

        public override Line MeasureLine
        {
            get
            {
                if (_measureLine != null || _points.Count == 0)
                {
                    return _measureLine;
                }

                return _points.Count > 1 && FirstMeasure.DistanceTo(LastMeasure) > 1e-9
                    ? Line.CreateBound(FirstMeasure, FirstMeasure + OrderDirection.Normalize() * GetPosition(LastMeasure, FirstMeasure))
                    : Line.CreateUnbound(FirstMeasure, OrderDirection);
            }
            set { _measureLine = value; }
        }

        public XYZ Center
        {
            get
            {
                var line = MeasureLine;
                if (line == null)
                {
                    return null;
                }

                return line.IsBound ? line.Center() : line.Origin;
            }
        }

        public MeasurementBoundingInfoPair Mbi { get; set; }

        public MeasurementState MeasurementState { get; set; }

        public AddTotalMeasurementMode AddTotalMeasurementsMode { get; set; }

        public DimensionType DimensionType { get; set; }

        public FamilySymbol TagType { get; set; }

        public SplitDimensionOnEqualitySettings SplitSettings { get; set; }

        public GabaritOfMeasuredObject Gabarit { get; set; }

        public MeasurementSettingsFromDimensionConfig MeasurementSettingsFromDimensionConfig { get; set; }

        public TextNote.PositionType SimplifiedDimensionPositionOnSide { get; set; }

        public void Add(XYZ point, Reference reference)
        {
            if (point == null)
            {
                return;
            }

            for (int i = 0; i < _points.Count; i++)
            {
                if (IsSamePosition(_points[i].Key, point))
                {
                    if (_points[i].Value == null && reference != null)
                    {
                        _points[i] = new KeyValuePair<XYZ, Reference>(_points[i].Key, reference);
                        UpdateReferences();
                    }

                    return;
                }
            }

            var index = _points.FindIndex(p => GetPosition(p.Key, point) > 0);
            _points.Insert(index < 0 ? _points.Count : index, new KeyValuePair<XYZ, Reference>(point, reference));
            UpdateReferences();
        }

        public void Add(Measurement measurement)
        {
            if (measurement == null)
            {
                return;
            }

            foreach (var point in measurement._points.ToList())
            {
                Add(point.Key, point.Value);
            }
        }

        public void AddRange(IEnumerable<Measurement> measurements)
        {
            foreach (var measurement in measurements)
            {
                Add(measurement);
            }
        }

        /// <summary>
        /// Whether both measurements have the same first and the same last point along their order
        /// direction.
        /// </summary>
        public bool IsBound(Measurement measurement)
        {
            return measurement != null && Count > 0 && measurement.Count > 0
                && IsSamePosition(FirstMeasure, measurement.FirstMeasure)
                && IsSamePosition(LastMeasure, measurement.LastMeasure);
        }

        /// <summary>
        /// Whether every point of this measurement is also measured by the other one, which runs
        /// along a parallel direction.
        /// </summary>
        public bool IsSubSetOf(Measurement measurement)
        {
            if (measurement == null || Count == 0 || !OrderDirection.IsParallel(measurement.OrderDirection))
            {
                return false;
            }

            return _points.All(p => measurement._points.Any(o => IsSamePosition(o.Key, p.Key)));
        }

        /// <summary>Moves the dimension line by a vector.</summary>
        public void Move(XYZ vector)
        {
            MeasureLine = MeasureLine.IsBound ? MeasureLine.MoveBy(vector) : MeasureLine.MoveUnboundBy(vector);
        }

        private void UpdateReferences()
        {
            var references = new ReferenceArray();
            foreach (var point in _points.Where(p => p.Value != null))
            {
                references.Append(point.Value);
            }

            References = references;
        }

        /// <summary>How far the point lies beyond the origin along the order direction.</summary>
        private double GetPosition(XYZ point, XYZ origin)
        {
            return (point - origin).DotProduct(OrderDirection.Normalize());
        }

        private bool IsSamePosition(XYZ point1, XYZ point2)
        {
            return point1 != null && point2 != null && DoubleUtilities.IsDoublesEqual(GetPosition(point1, point2), 0);
        }
    }
}
