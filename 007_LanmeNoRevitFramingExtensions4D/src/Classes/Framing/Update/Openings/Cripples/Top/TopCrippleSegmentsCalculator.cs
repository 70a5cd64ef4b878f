/*
 * Turns cripple placement data into vertical segments, one per stud position. Positions are
 * stepped from the zone start by the start offset and the spacing. When stud segments are used,
 * positions are instead taken where each stud crosses the cripple zone. The insert line provider
 * supplies the top end of each position. GetTopCrippleInitialOffset computes the first cripple's
 * offset from the opening side using trimmer, king and pass-through sizes.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Geometry;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top {
  public class TopCrippleSegmentsCalculator : ICrippleSegmentsCalculator {
    private readonly TotalFrame _frame;
    private readonly List<VerticalFrameSegment> _studSegments;
    private readonly bool _useStudSegments;
    private readonly ITopCrippleInsertLineProvider _topCrippleLineProvider;

    public TopCrippleSegmentsCalculator(TotalFrame frame, ITopCrippleInsertLineProvider topCrippleLineProvider, bool useStudSegments = false, List<VerticalFrameSegment> studSegments = null) {
      _frame = frame;
      _studSegments = studSegments;
      _useStudSegments = useStudSegments;
      _topCrippleLineProvider = topCrippleLineProvider;
    }

    public List<VerticalFrameSegment> Calculate(CripplePlacementData placementData) {
      var singleStudSegments = new List<VerticalFrameSegment>();
      var studPoints = new List<XYZ>();
      var filter = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
      // With stud segments, the start offset is zeroed and NeededCount becomes the number of studs
      // whose unbound lines cross the zone line. That line is placementData.Length long along
      // left-to-right, and studs that miss it add nothing.
      if (_useStudSegments && !placementData.IsUseFixedNumberAndZero()) {
        placementData.StartOffset = 0;
        var startPoint = placementData.GeomericInfo.CrippleZoneStartPoint;
        var line = LineUtils.NewLineBound(startPoint, startPoint + filter * placementData.Length);
        foreach (var studSeg in _studSegments) {
          var intersect = IntersectionUtils.GetCurvesIntersectionPoint(studSeg.ProfileCurve.GetLine().MakeLineUnbound(), line);
          if (intersect != null) {
            studPoints.Add(intersect);
          }
        }
        placementData.NeededCount = studPoints.Count;
      }
      var sOffset = filter * placementData.StartOffset;
      var lineBoundIncludingLocalFrameCrippleZone = LineUtils.NewLineBound(placementData.GeomericInfo.CrippleZoneStartPoint, placementData.GeomericInfo.CrippleZoneEndPoint);
      // With start offset 0.2 and spacing 1.33, stud n sits at 0.2 + n*1.33 from the zone start
      // along left-to-right, so n = 2 lands at 2.86.
      for (int n = 0; n < placementData.NeededCount; n++) {
        try {
          if (n != 0) {
            sOffset += filter * placementData.Spacing;
          }
          var start = placementData.GeomericInfo.CrippleZoneStartPoint.Add(sOffset);
          if (_useStudSegments) {
            // This index relies on studPoints having been filled above for the same NeededCount.
            start = studPoints[n];
          }
          // Positions outside the segment from CrippleZoneStartPoint to CrippleZoneEndPoint are
          // skipped, but n still counts them, so segment numbers can have gaps.
          if (!start.IsPointInBoundLimits(lineBoundIncludingLocalFrameCrippleZone)) {
            continue;
          }
          var oldStart = start;
          var data = _topCrippleLineProvider.GetTopCrippleInsertLineData(ref start);
          // The line is re-anchored at the profile point, which drops the start the provider
          // raised or moved onto the header; only its end is kept.
          data.InsertLine = LineUtils.NewLineBound(oldStart, data.InsertLine.GetEndPoint(1));
          var crippleSegment = new VerticalFrameSegment(data.InsertLine, n, FrameSide.Left);
          crippleSegment.TopUID = data.TopUID;
          crippleSegment.BottomUID = data.BottomUID;
          if (data.DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes) {
            crippleSegment.TMP_TAG = "DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes";
          }
          // A failure at any step for one position drops only that position's segment.
          singleStudSegments.Add(crippleSegment);
        }
        catch {
        }
      }
      return singleStudSegments;
    }
    /// <summary>
    /// Returns the distance from the opening edge on the given side to the first cripple, and sets
    /// lastOffsetSegment to half the last dimension used; both are 0 when fOpening is null or any
    /// step throws. For example, an offset of 0.1, a flange of 0.05, a block width of 0.05 and a
    /// top trimmer flange of 0.15 give 0.1 + 0.075 = 0.175, with lastOffsetSegment 0.075.
    /// </summary>
    public static double GetTopCrippleInitialOffset(FrameOpening fOpening, TotalFrame frame, Document doc, FrameSide side, out double lastOffsetSegment) {
      lastOffsetSegment = 0;
      try {
        if (fOpening != null) {
          var addFlange = fOpening.TrimmerStudsManager.GetPassThroughDistanceTop(doc, out var flange, out var passThroughElementForOpening, GLOBAL_SETTINGS.StandartHeaderStudType, side);
          var topSegmentManager = new CustomTopBottomTrimmerStudManager(fOpening.TopTrimmerStudsManager, fOpening.OpeningSettings.CustomTopTrimmerType, doc, frame);
          var initOffset = fOpening.OpeningInfo.OffsetInfo.GetOffsetBySide(side) + flange - topSegmentManager.GetBlockWidth(side, true);
          var dimension = 0.0;
          var joinZeroStudKing = fOpening.GetCustomKingManager(doc, frame);
          // Top trimmers take precedence. Otherwise a pass-through flange adds half the first king
          // item only when kings exist, and with neither the pass-through element's B is halved.
          if (fOpening.HasTopTrimmers(side)) {
            if (fOpening.HasKingBeams(side)) {
              initOffset += joinZeroStudKing.GetAdditionalOffset(side);
            }
            dimension = topSegmentManager.GetLastConnectableElementFlange(side);
            initOffset += dimension / 2;
          }
          else if (addFlange) {
            if (fOpening.HasKingBeams(side)) {
              initOffset += joinZeroStudKing.GetAdditionalOffset(side);
              dimension = joinZeroStudKing.GetFirstItemDimension(side);
              initOffset += dimension / 2;
            }
          }
          else {
            dimension = FramingBeamUtils.GetB(passThroughElementForOpening);
            initOffset += dimension / 2;
          }
          lastOffsetSegment = dimension / 2;
          return initOffset;
        }
      }
      catch { }
      return 0;
    }
  }
}
