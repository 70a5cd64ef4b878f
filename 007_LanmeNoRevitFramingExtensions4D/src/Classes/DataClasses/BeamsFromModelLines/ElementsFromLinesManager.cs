/*
 * Frames a wall from drawn model lines (FrameByLinesService): a line along the frame's height becomes
 * an additional stud, any other line a nogging between the studs nearest its ends. The lines are
 * projected on the frame's plane first. Studs are added and the frame updated before the noggings
 * are placed, so a nogging can run to a stud drawn with it.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.BeamsFromModelLines.Elements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.BeamsFromModelLines
{
    public class ElementsFromLinesManager
    {
        private readonly WallFramingManager _frameManager;

        public ElementsFromLinesManager(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        public void AddStudsAndNoggings(IEnumerable<ModelLine> modelLines)
        {
            var frame = _frameManager.Frame;
            var frameV = frame.CommonWallFrameInfo.FrameV;
            var lines = modelLines.Select(x => x.GeometryCurve as Line).Where(x => x != null)
                .Select(x => _frameManager.DatumPlane.LineProjectationOnPlane(x)).Where(x => x != null).ToList();
            var studLines = lines.FindAll(x => x.Direction.IsVectorsEqualAnySide(frameV.BottomToTop));

            var studs = new AdditionalStudFromLine(_frameManager);
            if (studLines.Count(x => studs.Add(new StartEndSegmentAndLine { CurrentSegment = new LineBeamAndSegmentUID(x, "-1-") }) != null) > 0)
                UpdateFrame();

            var verticals = frame.GetVerticalLinesAndBeams(_frameManager.FrameHost.Document, null,
                FetchVerticalLinesAndBeamsSettings.GetAllVerticalSettings(true), true);
            var noggings = new AdditionalNoggingFromLine(_frameManager);
            var added = false;
            foreach (var line in lines.Except(studLines))
            {
                var betweenStuds = BetweenStuds(line, verticals, frameV.LeftToRight);
                if (betweenStuds == null)
                    continue;
                noggings.Add(betweenStuds);
                added = true;
            }
            if (added)
                UpdateFrame();
        }

        /// <summary>The line with the studs it crosses nearest its ends, left one first; null unless two studs are crossed.</summary>
        private static StartEndSegmentAndLine BetweenStuds(Line line, List<LineBeamAndSegmentUID> verticals, XYZ leftToRight)
        {
            var unbound = CurveUtils.MakeUnbound(line);
            var crossed = verticals.Where(x => x.SegmentLine != null && x.SegmentLine.IsCurvesIntersectingInAnyWay(unbound)).ToList();
            var start = crossed.OrderBy(x => x.SegmentLine.Distance(line.GetEndPoint(0))).FirstOrDefault();
            var end = crossed.OrderBy(x => x.SegmentLine.Distance(line.GetEndPoint(1))).FirstOrDefault();
            if (start == null || end == null || start == end)
                return null;
            if (!VectorUtils.GetVector(start.SegmentLine.GetEndPoint(0), end.SegmentLine.GetEndPoint(0)).IsVectorPointingToSide(leftToRight))
                (start, end) = (end, start);
            return new StartEndSegmentAndLine { CurrentSegment = new LineBeamAndSegmentUID(line, "-1-"), StartSegment = start, EndSegment = end };
        }

        private void UpdateFrame()
        {
            FramingUpdater.GetUpdaterForFrame(_frameManager.FrameHost, _frameManager.Frame).UpdateFrame(_frameManager.Frame, true);
        }
    }
}
