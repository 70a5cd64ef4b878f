/*
 * TwoArrayNoggingsManager, its blocking side: the frame seen as curves (BlockingProffile) that the
 * noggings are checked against, and the split studs of a vertical free nogging frame. Each stud the
 * splitter names is cut where the virtual lines of the profile (the horizontals and splits that cross
 * it) meet it; every piece longer than the gap becomes one segment, the gap left open at each cut.
 * The frame as curves is made on first use when no one set it. Written from its callers
 * (NoggingsUpdater); it uses FrameAsCurveModel and CalculatedOuterProfile (Framing.Nogging.Profile).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    public partial class TwoArrayNoggingsManager
    {
        public FrameAsCurveModel BlockingProffile { get; set; }

        public List<HorizontalFrameSegment> CalculateNeededNoggings(VerticalFreeNoggingsFromHorSplitter splitter)
        {
            var result = new List<HorizontalFrameSegment>();
            if (splitter == null || _frame == null || _frameHost == null)
                return result;
            var settings = _noggingsManager?.Settings?.Settings;
            BlockingProffile ??= new FrameAsCurveModel(settings, _frameHost.Document, _frame, _profile?.ProfilePlane, _frameManager, _framingUpdater,
                settings?.IsLongBays() == true ? NoggingBridgingMode.Long : NoggingBridgingMode.Short, cutOpenings: true, addAllHor: false,
                isNoggingBasedInsertion: true, isHoles: false, addSegmentedByHostStuds: false, _openingBoxes, null, null, null);

            var calculated = BlockingProffile.GetCalculated(false, isHoles: false);
            foreach (var stud in splitter.GetSplitedStudsLines(ref calculated))
            {
                Line line = stud?.SegmentLine;
                if (line == null)
                    continue;
                XYZ start = line.GetEndPoint(0), direction = line.Direction;
                var cuts = (calculated?.VerticalAndOpenings ?? new List<CurveAndVerticalSegment>())
                    .Select(x => x?.C).Where(x => x != null)
                    .Select(x => line.Intersect(x, out IntersectionResultArray hits) == SetComparisonResult.Overlap && hits?.Size > 0
                        ? (double?)(hits.get_Item(0).XYZPoint - start).DotProduct(direction) : null)
                    .Where(x => x.HasValue && x.Value > Tolerance && x.Value < line.Length - Tolerance)
                    .Select(x => x.Value).Distinct().OrderBy(x => x).ToList();

                double from = 0;
                foreach (double to in cuts.Concat(new[] { line.Length }))
                {
                    double pieceStart = from > 0 ? from + stud.Gap / 2 : 0;
                    double pieceEnd = to < line.Length ? to - stud.Gap / 2 : line.Length;
                    if (pieceEnd - pieceStart > Tolerance)
                    {
                        var piece = new HorizontalFrameSegment(Line.CreateBound(start + direction * pieceStart, start + direction * pieceEnd),
                            result.Count, FrameSide.Undefined);
                        piece.SetSerializedSetting("SplitedStudOriginalUnsplitedSegmentUID", stud.SegmentUID);
                        result.Add(piece);
                    }
                    from = to;
                }
            }

            return result;
        }
    }
}
