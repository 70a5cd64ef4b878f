/*
 * TwoArrayNoggingsManager, its instance side: the noggings one row needs. A row (a horizontal line
 * across the frame) gets one nogging for each bay it crosses: from the centre line of one vertical
 * member of the frame (stud, frame end, opening stud, as TotalFrameUtils.GetVerticalLinesAndBeams gives
 * them) to the next one along the row, joined to both. Bays too short for a nogging (the members
 * touch), outside the frame polygon or crossing an opening are skipped (those crossing an opening are kept
 * when the manager is set to create the omitted horizontals). Written from its callers
 * (AdditionalHorizontalShortNoggingsCreator, NoggingsUpdater).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    public partial class TwoArrayNoggingsManager
    {
        protected const double Tolerance = 0.001;

        protected readonly NoggingsManager _noggingsManager;
        protected readonly FramingHost _frameHost;
        private readonly FramePolygon _framePolygon;
        protected readonly TotalFrame _frame;
        private readonly ConfigurationType _configurationType;

        private HostObjectProfileInLayer _profile;
        private WallFramingManager _frameManager;
        private FramingUpdater _framingUpdater;

        public List<OrientedXYZBox> _openingBoxes = new List<OrientedXYZBox>();
        public List<OrientedXYZBox> _openingBoxesRealHeight = new List<OrientedXYZBox>();

        public TwoArrayNoggingsManager(NoggingsManager noggingsManager, FramingHost frameHost, FramePolygon framePolygon,
            TotalFrame frame, ConfigurationType configurationType)
        {
            _noggingsManager = noggingsManager;
            _frameHost = frameHost;
            _framePolygon = framePolygon;
            _frame = frame;
            _configurationType = configurationType;
        }

        public void InitData(HostObjectProfileInLayer profile, List<OrientedXYZBox> openingBoxes, List<OrientedXYZBox> openingBoxesRealHeight,
            WallFramingManager frameManager, FramingUpdater framingUpdater, bool createOmittedHorizontals = false)
        {
            _profile = profile;
            _openingBoxes = openingBoxes ?? new List<OrientedXYZBox>();
            _openingBoxesRealHeight = openingBoxesRealHeight ?? new List<OrientedXYZBox>();
            _frameManager = frameManager;
            _framingUpdater = framingUpdater;
            _createOmittedHorizontals = createOmittedHorizontals;
        }

        /// <summary>
        /// The noggings of the row along the curve, in the curve's direction, numbered from 0, each joined
        /// on its start and end to the vertical members it runs between.
        /// </summary>
        public List<HorizontalFrameSegment> CalculateNeededNoggings(Curve rowCurve)
        {
            var result = new List<HorizontalFrameSegment>();
            if (rowCurve == null || _frame == null || _frameHost == null)
                return result;

            var fv = _frame.CommonWallFrameInfo.FrameV;
            XYZ rowStart = rowCurve.GetEndPoint(0), rowEnd = rowCurve.GetEndPoint(1);
            var crossings = new List<Tuple<double, XYZ, FamilyInstance>>();
            foreach (var vertical in _frame.GetVerticalLinesAndBeams(_frameHost.Document))
            {
                if (vertical?.SegmentLine == null || vertical.SegmentBeam == null)
                    continue;
                if (TryCrossRow(rowStart, rowEnd, vertical.SegmentLine, fv.LeftToRight, fv.BottomToTop, out double t)
                    && crossings.All(x => x.Item3.Id != vertical.SegmentBeam.Id))
                {
                    crossings.Add(Tuple.Create(t, rowStart + (rowEnd - rowStart) * t, vertical.SegmentBeam));
                }
            }

            crossings = crossings.OrderBy(x => x.Item1).ToList();
            for (int i = 0; i + 1 < crossings.Count; i++)
            {
                var start = crossings[i];
                var end = crossings[i + 1];
                double halfWidths = (FramingBeamUtils.GetB(start.Item3) + FramingBeamUtils.GetB(end.Item3)) / 2;
                if (start.Item2.DistanceTo(end.Item2) <= halfWidths + Tolerance)
                    continue;

                var line = LineUtils.NewLineBound(start.Item2, end.Item2);
                var middle = (start.Item2 + end.Item2) / 2;
                if (_framePolygon != null && !_framePolygon.IsPointInFrame(middle, true))
                    continue;
                if (!_createOmittedHorizontals && OrientedXyzBoxUtils.IsLineIntersectingBoxes(line, _openingBoxes, false))
                    continue;

                result.Add(new HorizontalFrameSegment(line, result.Count, FrameSide.Undefined)
                {
                    JoinsToOnStart = start.Item3,
                    JoinsToOnEnd = end.Item3
                });
            }

            return result;
        }

        /// <summary>
        /// Where the vertical member's line crosses the row, seen on the frame's face (along leftToRight
        /// and bottomToTop): t is the share of the row from its start to the crossing. False when the
        /// lines are parallel or cross outside the row or outside the member.
        /// </summary>
        private static bool TryCrossRow(XYZ rowStart, XYZ rowEnd, Line vertical, XYZ leftToRight, XYZ bottomToTop, out double t)
        {
            t = 0;
            XYZ a = vertical.GetEndPoint(0), b = vertical.GetEndPoint(1);
            double rx = (rowEnd - rowStart).DotProduct(leftToRight), ry = (rowEnd - rowStart).DotProduct(bottomToTop);
            double vx = (b - a).DotProduct(leftToRight), vy = (b - a).DotProduct(bottomToTop);
            double denominator = rx * vy - ry * vx;
            if (Math.Abs(denominator) < 1e-9)
                return false;
            double qx = (a - rowStart).DotProduct(leftToRight), qy = (a - rowStart).DotProduct(bottomToTop);
            t = (qx * vy - qy * vx) / denominator;
            double s = (qx * ry - qy * rx) / denominator;
            double rowLength = rowStart.DistanceTo(rowEnd), verticalLength = a.DistanceTo(b);
            double tTolerance = rowLength > 0 ? Tolerance / rowLength : 0;
            double sTolerance = verticalLength > 0 ? Tolerance / verticalLength : 0;
            return t >= -tTolerance && t <= 1 + tTolerance && s >= -sTolerance && s <= 1 + sTolerance;
        }
    }
}
