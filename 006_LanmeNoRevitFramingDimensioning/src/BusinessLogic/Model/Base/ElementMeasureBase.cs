/*
 * Finds the overall length, width and height extents of an element built from inner face-based
 * measurables, measured along the view's right, up and view directions. Initialize projects every
 * inner vertex onto the three axes and keeps the extreme points, recording which measurable
 * supplied each extreme as Left/Right, Bottom/Top and Down/Up. It then derives a center, shifts
 * the point pairs to it and builds bounded dimension lines oriented along the axes, stored in a
 * direction-keyed dictionary. Totals are first taken from the faces of the extreme measurables,
 * falling back to a line-based strategy when that gives nothing. The dictionary exists only after
 * Initialize has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.ModelInterfaces;
using LanmeNo.Revit.FramingDimensioning.Common.Utilities;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base
{
    public abstract class ElementMeasureBase : MeasureBase<ElementWithFaceMeasure>, IMeasurable
    {
        /// <summary>
        /// StartPoint or EndPoint being null means no vertex has been seen yet on that axis, which
        /// the update methods treat as "take this point".
        /// </summary>
        protected DimensionPointPair _lengthPoints;
        protected DimensionPointPair _widthPoints;
        protected DimensionPointPair _heightPoints;
        protected Plane _levelPlane;
        /// <summary>
        /// Uses _pointEqualityComparer, so a direction matches a key within that comparer's
        /// tolerance rather than by reference.
        /// </summary>
        protected IDictionary<XYZ, Line> _measureLinesByDirection;

        public ElementMeasureBase(XYZ viewX, XYZ viewY) : base(viewX, viewY)
        {
            ConstructorInit();
        }

        protected void ConstructorInit()
        {
            _lengthPoints = new DimensionPointPair();
            _widthPoints = new DimensionPointPair();
            _heightPoints = new DimensionPointPair();
        }

        public Line LengthCurve { get; private set; }

        public Line WidthCurve { get; private set; }

        public Line HeightCurve { get; private set; }

        public XYZ Center { get; private set; }

        /// <summary>
        /// CreateDimensionLine yields null for an axis with no extent, so, for example, a flat
        /// element whose two height projections coincide has no measures.
        /// </summary>
        public bool HasMeasures => LengthCurve != null && WidthCurve != null && HeightCurve != null;

        public Line LocationLineProjected { get; private set; }
        public abstract IEnumerable<ElementMeasure> GetInnerMeasurables();

        /// <summary>
        /// Accepts only the three stored directions and throws for anything else, including a
        /// negated axis. ParallelDimensionLineToDirection also accepts the negated vector and
        /// returns null instead of throwing.
        /// </summary>
        public Line DimensionLineByDirection(XYZ direction)
        {
            if (_measureLinesByDirection.ContainsKey(direction))
            {
                return _measureLinesByDirection[direction];
            }

            throw new ArgumentException("Direction is not equal to width, length or height direction", nameof(direction));
        }

        public Line ParallelDimensionLineToDirection(XYZ direction)
        {
            if (_measureLinesByDirection.ContainsKey(direction))
            {
                return _measureLinesByDirection[direction];
            }

            if (_measureLinesByDirection.ContainsKey(-direction))
            {
                return _measureLinesByDirection[-direction];
            }

            return null;
        }

        /// <summary>
        /// A null result from the swallowed exception, or a result with no segments, switches to
        /// the line-based total with the same axis order.
        /// </summary>
        public Measurement GetHorizontalTotal(View view = null)
        {
            var measurement = GetHorizontalTotalWithFaces();
            if (measurement == null || measurement.TotalSegements == 0)
            {
                measurement = GetTotalWithoutFaces(RightDirection, UpDirection, view);
            }

            return measurement;
        }

        public Measurement GetVerticalTotal(View view = null)
        {
            var measurement = GetVerticalTotalWithFaces();
            if (measurement == null || measurement.TotalSegements == 0)
            {
                // The vertical total swaps the axes, passing up as the measuring direction and
                // right as the cross direction.
                measurement = GetTotalWithoutFaces(UpDirection, RightDirection, view);
            }

            return measurement;
        }

        public abstract Curve GetLocationCurve();
        public abstract IEnumerable<XYZ> GetAllVertexes();
        public abstract IReadOnlyDictionary<XYZ, Reference> GetAllReferences();
        public virtual Measurement GetOpeningMeasurements() => null;

        public override Reference GetFarestReference(XYZ direction, XYZ referenceDirection)
        {
            return GetFarestSide(direction).FacesMeasure.GetFarestReference(direction, referenceDirection);
        }

        protected virtual void Initialize()
        {
            _measureLinesByDirection = new Dictionary<XYZ, Line>(_pointEqualityComparer);

            // With no vertexes no lines are built and Center is the first inner measurable's
            // location point, moved out of a linked model if needed. The null-conditional skips
            // the whole call, so Center becomes null when there is no inner measurable.
            if (!GetAllVertexes().Any())
            {
                var measurable = GetInnerMeasurables().FirstOrDefault();
                var element = measurable?.Element;
                Center = element?.TransformPointFromLinkedIfNeeded(LocationUtils.GetLocationPointPoint(element.Instance));
                return;
            }

            InitializeDimensionLines();
            // Length runs along RightDirection, height along ViewDirection and width along
            // UpDirection, matching ReverseDimensionLinesIfNeeded. The values can be null when an
            // axis had no extent.
            _measureLinesByDirection.Add(RightDirection, LengthCurve);
            _measureLinesByDirection.Add(ViewDirection, HeightCurve);
            _measureLinesByDirection.Add(UpDirection, WidthCurve);
            _levelPlane = PlaneUtils.NewPlane(ViewDirection, Center);

            // Only a straight location curve gets a projected line; any other curve leaves
            // LocationLineProjected unchanged.
            if (GetLocationCurve() is not Line line)
            {
                return;
            }

            // A line running along the plane normal would collapse to a point when projected, so
            // it is kept unprojected.
            LocationLineProjected = _parallelVectorEqualityComparer.Equals(_levelPlane.Normal, line.Direction)
                ? line
                : _levelPlane.Project(line);
        }

        public void SetCenter(XYZ center)
        {
            Center = center;
        }
        
        protected void InitializeDimensionLines()
        {
            foreach (ElementWithFaceMeasure measurable in GetInnerMeasurables())
            {
                // When the inner measurable's axes are parallel to these, its per-axis vertex sets
                // are enough; otherwise all its vertexes are projected onto every axis.
                bool isSameContext = measurable.RightDirection.IsParallel(RightDirection) && measurable.UpDirection.IsParallel(UpDirection);

                UpdateLengthDimension(measurable, isSameContext ? measurable.GetLengthVertexes() : measurable.GetAllVertexes(), _lengthOrderComparer);
                UpdateWidthDimension(measurable, isSameContext ? measurable.GetWidthVertexes() : measurable.GetAllVertexes(), _widthOrderComparer);
                UpdateHeightDimension(measurable, isSameContext ? measurable.GetHeightVertexes() : measurable.GetAllVertexes(), _heightOrderComparer);
            }

            // If any axis received no point, Center falls back to the location point and no lines
            // are built or reversed.
            if (_lengthPoints?.StartPoint == null || _heightPoints?.StartPoint == null || _widthPoints?.StartPoint == null)
            {
                var measurable = GetInnerMeasurables().FirstOrDefault();
                var element = measurable?.Element;
                Center = element?.TransformPointFromLinkedIfNeeded(LocationUtils.GetLocationPointPoint(element.Instance));
                return;
            }

            // Arguments map to the parameters (length, width, height), so height points go in as
            // width and width points as height. The base version sums all three offsets, so its
            // result is the same either way.
            Center = GetCenterPoint(_lengthPoints, _heightPoints, _widthPoints, LengthPlane.Origin);
            // Must precede SetDimensionLines, which builds the lines from the moved points.
            MoveDimensionPointsTo(Center);
            SetDimensionLines();
            // Runs after creation so every non-null line points along its view axis.
            ReverseDimensionLinesIfNeeded();

            // Each measurable returned by GetSideElements must have been assigned by the update
            // loops; a null one raises MissingFieldException.
            foreach (ElementWithFaceMeasure measurable in GetSideElements())
            {
                if (measurable == null)
                {
                    throw new MissingFieldException("Side element was not set");
                }
            }
        }
        
        protected abstract IEnumerable<XYZ> GetHeightVertexes();

        protected abstract IEnumerable<XYZ> GetLengthVertexes();

        protected abstract IEnumerable<XYZ> GetWidthVertexes();

        /// <summary>
        /// Keeps the lowest and highest projection under the comparer, and the first vertex sets
        /// both ends. Because ties use &lt;= and &gt;=, an equal projection moves the side to the
        /// later measurable. For example, projections 0, 5, 5 make Right the owner of the second 5.
        /// </summary>
        private void UpdateLengthDimension(ElementWithFaceMeasure measurable, IEnumerable<XYZ> points, IComparer<XYZ> comparer)
        {
            foreach (XYZ vertex in points)
            {
                var projected = LengthProjection(vertex);

                if (_lengthPoints.StartPoint == null || comparer.Compare(projected, _lengthPoints.StartPoint) <= 0)
                {
                    Left = measurable;
                    _lengthPoints.StartPoint = projected;
                }

                if (_lengthPoints.EndPoint == null || comparer.Compare(projected, _lengthPoints.EndPoint) >= 0)
                {
                    Right = measurable;
                    _lengthPoints.EndPoint = projected;
                }
            }
        }

        /// <summary>
        /// Same pattern as the length update, but it assigns Bottom and Top.
        /// </summary>
        private void UpdateWidthDimension(ElementWithFaceMeasure measurable, IEnumerable<XYZ> points, IComparer<XYZ> comparer)
        {
            foreach (XYZ vertex in points)
            {
                var projected = WidthProjection(vertex);

                if (_widthPoints.StartPoint == null || comparer.Compare(projected, _widthPoints.StartPoint) <= 0)
                {
                    Bottom = measurable;
                    _widthPoints.StartPoint = projected;
                }

                if (_widthPoints.EndPoint == null || comparer.Compare(projected, _widthPoints.EndPoint) >= 0)
                {
                    Top = measurable;
                    _widthPoints.EndPoint = projected;
                }
            }
        }

        /// <summary>
        /// Same pattern again, assigning Down and Up.
        /// </summary>
        private void UpdateHeightDimension(ElementWithFaceMeasure measurable, IEnumerable<XYZ> points, IComparer<XYZ> comparer)
        {
            foreach (XYZ vertex in points)
            {
                var projected = HeightProjection(vertex);

                if (_heightPoints.StartPoint == null || comparer.Compare(projected, _heightPoints.StartPoint) <= 0)
                {
                    Down = measurable;
                    _heightPoints.StartPoint = projected;
                }

                if (_heightPoints.EndPoint == null || comparer.Compare(projected, _heightPoints.EndPoint) >= 0)
                {
                    Up = measurable;
                    _heightPoints.EndPoint = projected;
                }
            }
        }

        private void MoveDimensionPointsTo(XYZ point)
        {
            _lengthPoints.MoveTo(point);
            _widthPoints.MoveTo(point);
            _heightPoints.MoveTo(point);
        }

        private Line GetDimensionLine(Plane plane1, Plane plane2, XYZ orderDirection, IEnumerable<XYZ> points)
        {
            var firstPoint = points.FirstOrDefault();
            if (firstPoint == null)
            {
                return null;
            }

            var (start, end) = PointUtilities.GetFarestPoints(plane1, plane2, orderDirection, points);
            if (start == null && end == null)
            {
                return null;
            }

            return LineUtils.NewLineBound(start.Projected, end.Projected);
        }

        private void SetDimensionLines()
        {
            LengthCurve = CreateDimensionLine(_lengthPoints.StartPoint, _lengthPoints.EndPoint);
            WidthCurve = CreateDimensionLine(_widthPoints.StartPoint, _widthPoints.EndPoint);
            HeightCurve = CreateDimensionLine(_heightPoints.StartPoint, _heightPoints.EndPoint);
        }

        private void ReverseDimensionLinesIfNeeded()
        {
            LengthCurve = ReverseDimension(LengthCurve, RightDirection);
            WidthCurve = ReverseDimension(WidthCurve, UpDirection);
            HeightCurve = ReverseDimension(HeightCurve, ViewDirection);
        }

        /// <summary>
        /// Adds each pair's center offset from the origin. For example, origin (0,0,0) with centers
        /// (5,0,0), (0,2,0) and (0,0,1) gives (5,2,1).
        /// </summary>
        protected virtual XYZ GetCenterPoint(DimensionPointPair length, DimensionPointPair width, DimensionPointPair height, XYZ projectionOrigin)
        {
            var lengthCenterVector = length.Center - projectionOrigin;
            var widthCenterVector = width.Center - projectionOrigin;
            var heightCenterVector = height.Center - projectionOrigin;

            return projectionOrigin + lengthCenterVector + widthCenterVector + heightCenterVector;
        }

        private Line CreateDimensionLine(XYZ start, XYZ end)
        {
            // Coincident points would make a zero-length line, so null marks an axis with no
            // extent.
            if (_pointEqualityComparer.Equals(start, end))
            {
                return null;
            }

            return LineUtils.NewLineBound(start, end);
        }

        /// <summary>
        /// A line already pointing along the direction is returned unchanged, and any other line is
        /// reversed. For example, a length line running along -RightDirection is flipped.
        /// </summary>
        private Line ReverseDimension(Line dimensionLine, XYZ direction)
        {
            if (dimensionLine == null)
            {
                return dimensionLine;
            }

            if (direction.IsAlmostEqualTo(dimensionLine.Direction))
            {
                return dimensionLine;
            }

            return LineUtils.ReverseLine(dimensionLine);
        }

        /// <summary>
        /// Uses Right's outermost face point along RightDirection and Left's along -RightDirection,
        /// looking up each reference across UpDirection. Any exception, such as a side that was
        /// never set, is swallowed and null is returned, which triggers the fallback in
        /// GetHorizontalTotal.
        /// </summary>
        public Measurement GetHorizontalTotalWithFaces()
        {
            try
            {
                var measurement = new Measurement(RightDirection, UpDirection);

                var localFromRightPoint = Right.FacesMeasure.GetFarestPoint(RightDirection);
                var localFromLeftPoint = Left.FacesMeasure.GetFarestPoint(-RightDirection);

                measurement.Add(localFromRightPoint, Right.FacesMeasure.GetReference(localFromRightPoint, UpDirection));
                measurement.Add(localFromLeftPoint, Left.FacesMeasure.GetReference(localFromLeftPoint, UpDirection));

                return measurement;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Unlike the totals, this has no try/catch, so unset sides or lookup failures reach the
        /// caller, and references are fetched without a direction.
        /// </summary>
        public Measurement GetHorizontalClosestToPoint(XYZ point)
        {
            var measure = new Measurement(RightDirection, UpDirection);

            var localFromRightPoint = Right.FacesMeasure.GetClosestToPoint(point, RightDirection);
            var localFromLeftPoint = Left.FacesMeasure.GetClosestToPoint(point, -RightDirection);

            measure.Add(localFromRightPoint, Right.FacesMeasure.GetReference(localFromRightPoint));
            measure.Add(localFromLeftPoint, Left.FacesMeasure.GetReference(localFromLeftPoint));

            return measure;
        }


        /// <summary>
        /// Vertical counterpart using Top and Bottom along UpDirection, with references looked up
        /// across RightDirection.
        /// </summary>
        public Measurement GetVerticalTotalWithFaces()
        {
            try
            {
                var measurement = new Measurement(UpDirection, RightDirection);

                var localFromUpPoint = Top.FacesMeasure.GetFarestPoint(UpDirection);
                var localFromDownPoint = Bottom.FacesMeasure.GetFarestPoint(-UpDirection);

                measurement.Add(localFromUpPoint, Top.FacesMeasure.GetReference(localFromUpPoint, RightDirection));
                measurement.Add(localFromDownPoint, Bottom.FacesMeasure.GetReference(localFromDownPoint, RightDirection));

                return measurement;
            }
            catch
            {
            }

            return null;
        }

        public Measurement GetTotalWithoutFaces(XYZ rightDirection, XYZ upDirection, View view)
        {
            // The model-line strategy is the default for totals and receives null for its third
            // argument.
            IMeasurementStrategy strategy = new ModelLineMeasurementStrategy(rightDirection, upDirection, null, isMeasuringTotal: true);
            var measurement = new Measurement(rightDirection, upDirection);
            var measurables = GetInnerMeasurables().ToList();

            // Only the first inner measurable is checked. A view is required because the rebar
            // strategy takes it, and that strategy receives up before right.
            if (view != null && measurables.FirstOrDefault() is RebarWithLinesMeasure)
            {
                strategy = new RebarTotalsMeasurementStrategy(upDirection, rightDirection, view);
            }

            measurement.AddRange(strategy.Measure(measurables));
            return measurement;
        }

    }
}
