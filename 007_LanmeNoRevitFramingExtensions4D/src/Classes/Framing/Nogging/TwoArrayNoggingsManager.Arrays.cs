/*
 * TwoArrayNoggingsManager, its array side: the rows an array of the nogging settings asks for, and
 * the noggings of vertical free nogging frames. An array runs from the frame's bottom (the lowest
 * end of its vertical members) up, or from its top down: its first row lies Offset from there, the
 * next ones Spacing further, Number rows in all; rows outside the frame are dropped. Managers set up
 * for splitting studs also take a row along each additional horizontal element their filter passes
 * (its curve as the transform gives it) and along the noggings of the managers the provider names.
 * Written from its callers (NoggingsUpdater, DiagonalNoggingUpdater).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    public partial class TwoArrayNoggingsManager
    {
        private bool _createOmittedHorizontals;
        private bool _isSplittingStuds;
        private bool _horizontalsOnly;
        private Func<AdditionalElementCreateData, bool> _horizontalsFilter;
        private Func<TotalFrame, List<NoggingsManager>> _otherNoggingsManagers;
        private Func<Curve, AdditionalElementCreateData, Curve> _horizontalCurveTransform;

        public void InitData(HostObjectProfileInLayer profile, List<OrientedXYZBox> openingBoxes, List<OrientedXYZBox> openingBoxesRealHeight,
            WallFramingManager frameManager, FramingUpdater framingUpdater,
            Func<AdditionalElementCreateData, bool> horizontalsFilter,
            Func<TotalFrame, List<NoggingsManager>> otherNoggingsManagers,
            Func<Curve, AdditionalElementCreateData, Curve> horizontalCurveTransform,
            bool createOmittedHorizontals, bool isSplittingStuds, bool horizontalsOnly)
        {
            InitData(profile, openingBoxes, openingBoxesRealHeight, frameManager, framingUpdater, createOmittedHorizontals);
            _horizontalsFilter = horizontalsFilter;
            _otherNoggingsManagers = otherNoggingsManagers;
            _horizontalCurveTransform = horizontalCurveTransform;
            _isSplittingStuds = isSplittingStuds;
            _horizontalsOnly = horizontalsOnly;
        }

        /// <summary>
        /// The noggings of the array's rows, numbered through the array, each with its row's number.
        /// </summary>
        public List<HorizontalFrameSegment> CalculateNeededNoggings(ArrayNoggings array, int arrayNumber)
        {
            var result = new List<HorizontalFrameSegment>();
            if (_frame == null || _frameHost == null)
                return result;

            var rows = new List<Curve>();
            if (array != null && array.ArrayDirection != ArrayFromTopBottom.None && !_horizontalsOnly)
                rows.AddRange(GetArrayRowCurves(array));
            if (_isSplittingStuds)
                rows.AddRange(GetHorizontalRowCurves());

            for (int row = 0; row < rows.Count; row++)
            {
                foreach (var nogging in CalculateNeededNoggings(rows[row]))
                {
                    nogging.RowNumber = row;
                    nogging.Number = result.Count;
                    result.Add(nogging);
                }
            }

            return result;
        }

        /// <summary>
        /// A vertical free nogging frame's noggings: one along each vertical line of the main frame
        /// it is aligned with, put on this frame's plane; those crossing an opening are skipped.
        /// </summary>
        public List<HorizontalFrameSegment> CalculateNeededNoggings(VerticalFreeNoggingCalculator calculator)
        {
            var result = new List<HorizontalFrameSegment>();
            if (calculator == null)
                return result;

            foreach (var vertical in calculator.GetMainFrameLines(false))
            {
                Curve line = vertical?.SegmentLine;
                if (line == null)
                    continue;
                line = _frameManager?.DatumPlane?.PushCurveOnPlane(line) ?? line;
                if (!_createOmittedHorizontals && OrientedXyzBoxUtils.IsLineIntersectingBoxes(line, _openingBoxes, false))
                    continue;
                result.Add(new HorizontalFrameSegment(line, result.Count, FrameSide.Undefined));
            }

            return result;
        }

        /// <summary>
        /// The rows of the array, as lines along the frame's left-to-right direction across all its
        /// vertical members. Overridden where rows follow the plates.
        /// </summary>
        protected virtual List<Curve> GetArrayRowCurves(ArrayNoggings array)
        {
            var rows = new List<Curve>();
            var fv = _frame.CommonWallFrameInfo.FrameV;
            XYZ across = fv.LeftToRight, up = fv.BottomToTop;
            var points = _frame.GetVerticalLinesAndBeams(_frameHost.Document)
                .Where(x => x?.SegmentLine != null)
                .SelectMany(x => new[] { x.SegmentLine.GetEndPoint(0), x.SegmentLine.GetEndPoint(1) }).ToList();
            if (points.Count == 0)
                return rows;

            XYZ origin = points[0];
            double left = points.Min(p => (p - origin).DotProduct(across)), right = points.Max(p => (p - origin).DotProduct(across));
            double bottom = points.Min(p => (p - origin).DotProduct(up)), top = points.Max(p => (p - origin).DotProduct(up));
            if (right - left <= Tolerance)
                return rows;

            bool fromTop = array.ArrayDirection.IsFromTop();
            foreach (double distance in GetRowDistances(array))
            {
                double height = fromTop ? top - distance : bottom + distance;
                if (height < bottom - Tolerance || height > top + Tolerance)
                    continue;
                rows.Add(Line.CreateBound(origin + across * left + up * height, origin + across * right + up * height));
            }

            return rows;
        }

        /// <summary>
        /// How far each row lies from the face the array comes from: Offset, then Spacing further for
        /// each next row (at least one row), corrected to the row's centre by what the offset is measured to.
        /// </summary>
        protected List<double> GetRowDistances(ArrayNoggings array)
        {
            double delta = GetMeasureToDeltaInVector(array, _noggingsManager?.Settings?.Block?.Block, _frame, _frameHost.Document);
            return Enumerable.Range(0, Math.Max(1, array.Number))
                .Select(i => array.Offset + delta + i * array.Spacing).ToList();
        }

        private List<Curve> GetHorizontalRowCurves()
        {
            var rows = new List<Curve>();
            if (_horizontalsFilter != null)
            {
                foreach (var horizontal in _frame.AdditionalElementsManager?.GetAllHorizontal() ?? new List<AdditionalElementCreateData>())
                {
                    var curve = _horizontalsFilter(horizontal) ? horizontal.CreatedSegment?.ProfileCurve?.GetCurve() : null;
                    if (curve != null)
                        rows.Add(_horizontalCurveTransform != null ? _horizontalCurveTransform(curve, horizontal) : curve);
                }
            }

            foreach (var manager in _otherNoggingsManagers?.Invoke(_frame) ?? new List<NoggingsManager>())
            {
                rows.AddRange((manager?.Noggings ?? new List<HorizontalFrameSegment>())
                    .Concat(manager?.Noggings2 ?? new List<HorizontalFrameSegment>())
                    .Select(x => x?.ProfileCurve?.GetCurve()).Where(x => x != null));
            }

            return rows.Where(x => x != null).ToList();
        }
    }
}
