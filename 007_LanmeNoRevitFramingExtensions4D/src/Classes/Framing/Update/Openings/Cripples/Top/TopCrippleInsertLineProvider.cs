/*
 * Finds the line of one top cripple stud above an opening header, running from a point on the
 * opening profile up to whatever stops it. GetTopCrippleInsertLineData raises the start by the
 * header's bottom offset and then looks upward for an element or header edge. If none is found it
 * falls back to the connected top plate segment, and after that to the intersection manager's hit.
 * The static GetStartIntersectionWithHeaderFrameIfNeeded moves the start onto the real header
 * frame, a sloped header or the header top curve, and records the element joined at the start.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top {
  public class TopCrippleInsertLineProvider : ITopCrippleInsertLineProvider {
    private readonly TotalFrame _frame;
    private readonly Document _doc;
    protected readonly SharedSegmentAndHeader _openingHeader;
    protected readonly OpeningOverlayManager _overlayManagerSingleton;
    protected readonly IProfileIntersectionProvider _intersectManager;
    private readonly string openingUid;
    private readonly FrameOpening _fOpening;
    private readonly double _topOffset;
    private Line _nonOffsetHeaderLine;
    public TopCrippleInsertLineProvider(TotalFrame frame, Document doc, SharedSegmentAndHeader openingHeader, OpeningOverlayManager overlayManagerSingleton, IProfileIntersectionProvider intersectManager, string openingUid, FrameOpening fOpening, double topOffset) {
      _frame = frame;
      _doc = doc;
      _openingHeader = openingHeader;
      _overlayManagerSingleton = overlayManagerSingleton;
      _intersectManager = intersectManager;
      this.openingUid = openingUid;
      _fOpening = fOpening;
      _topOffset = topOffset;
    }
    /// <summary>
    /// end comes in as the point on the opening profile. It is overwritten with the stud's top end
    /// when a top point is found or the intersection manager returns one, and the caller sees that
    /// through ref.
    /// </summary>
    public CrippleInsertLineData GetTopCrippleInsertLineData(ref XYZ end) {
      var result = new CrippleInsertLineData {
        TopUID = "",
        BottomUID = _openingHeader.Header.TopSegment.UID,
      };
      XYZ topPoint = null;
      // The bottom offset lifts the start off the header, and its flange goes straight into
      // BottomFlange through the out parameter.
      var bottomOffset = _openingHeader.GetBottomOffsetForTopTrimmer(_topOffset, out result.BottomFlange, out _, true, true);
      var start = end + _frame.CommonWallFrameInfo.FrameV.BottomToTop * bottomOffset;
      // The upward search starts from end, not from the raised start.
      result.TopIntersectCustom = _overlayManagerSingleton.Intersector.IntersectWithElementOrOpeningEdgeHeader(end, _frame.CommonWallFrameInfo.FrameV.BottomToTop, openingUid, StudType.TopCrippleStud, _frame.CommonWallFrameInfo.FrameV.Normal, false);
      if (result.TopIntersectCustom != null) {
        topPoint = result.TopIntersectCustom.Point;
        // If GetFlange throws, TopFlange stays 0, but the found top point is still used.
        try {
          result.TopFlange = BeamCreator.GetFlange(result.TopIntersectCustom.Element as FamilyInstance, _frame.CommonWallFrameInfo.FrameV.BottomToTop);
        }
        catch { }
      }
      // The top plate segment decides the end only when nothing was found above. TopUID stays null
      // when no segment is connected.
      if (topPoint == null) {
        var topSegment = ConnectsToTopBottomProfileHelper.GetFromFrame(_frame, 0).GetConnectedTopSegment(end, out topPoint);
        result.TopUID = topSegment?.UID;
        result.TopFlange = PlateFrameExtensionUtils.GetLastConnectableElementFlangeTopPlate(_frame, topSegment, _doc, true);
      }
      var framingBeam = new FramingBeam();
      // start is replaced by the point this returns, which may differ from the raised point when
      // the header frame or a sloped header is met.
      var startIntersectionWithHeader = GetStartIntersectionWithHeaderFrameIfNeeded(_doc, _fOpening, start, _frame.CommonWallFrameInfo.FrameV, framingBeam, _openingHeader, openingUid, _frame);
      result.DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes = startIntersectionWithHeader.DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes;
      start = startIntersectionWithHeader.Point;
      result.JoinsOnStart = framingBeam.JoinstoOnStart;
      if (topPoint != null) {
        end = topPoint;
        result.InsertLine = LineUtils.NewLineBound(start, end);
        // The top plate's profile offset is applied only when the end came from a plate. A nonzero
        // offset of 0.05 is passed to LengthenLine as -0.05 on the end side; an end on a found
        // element is left as is.
        if (result.TopIntersectCustom == null) {
          var offset = ProfileTopOffsetCalculator.GetTopOffset(_frame, _frame.FindTopProfileSegment(result.TopUID));
          if (!DoubleUtilities.IsZero(offset)) {
            result.InsertLine = result.InsertLine.LengthenLine(0, -offset);
          }
        }
        // Rebuilds the line from start, so only the end of the adjusted line is kept.
        result.InsertLine = LineUtils.NewLineBound(start, result.InsertLine.GetEndPoint(1));
      }
      else {
        // With no element and no top point, the intersection manager's second point becomes the
        // end. If it returns none, end stays the incoming profile point.
        _intersectManager.ProvideIntersection(_doc, start, _frame.CommonWallFrameInfo.FrameV.BottomToTop, out var pt0, out var pt1);
        if (pt1 != null) {
          end = pt1;
        }
        // Clears any flange that was computed for a missing top segment.
        result.TopFlange = 0;
        result.InsertLine = LineUtils.NewLineBound(start, end);
      }
      return result;
    }
    /// <summary>
    /// Returns the corrected start and the legacy-header flag. framingBeam.JoinstoOnStart is set to
    /// the intersection met, or to null when the header top curve is used instead.
    /// </summary>
    public static InersectionResult GetStartIntersectionWithHeaderFrameIfNeeded(Document doc, FrameOpening fOpening, XYZ start, FrameVectorBase fv, FramingBeam framingBeam, SharedSegmentAndHeader header, string openingUid, TotalFrame frame) {
      var isLegacyHeader = false;
      if (fOpening != null) {
        // The header frame is checked only for L0Y0X0Y1Z headers or for openings whose top is not
        // valid.
        if (header.Header.HeaderType == OpeningHeaderType.L0Y0X0Y1Z || !fOpening.OpeningInfo.IsTopValid) {
          var intersection = fOpening.HeaderFrame?.GetIntersection(fOpening, fv, doc, start, true, frame);
          if (intersection != null) {
            start = intersection.Point;
            framingBeam.JoinstoOnStart = intersection;
            if (intersection.AdditionalData != null) {
              // AdditionalData holds the flag as text, and anything that does not parse as a bool
              // leaves it false.
              bool.TryParse(intersection.AdditionalData.ToString(), out isLegacyHeader);
            }
          }
        }
      }
      // A second, downward search runs for sloped single-line headers, or when the header top
      // segment is not parallel either way to the frame's left-to-right vector.
      if ((fOpening != null && fOpening.OpeningInfo.IsHeaderSlopedAndSingleLine(fv)) || !VectorUtils.IsVectorsEqualAnySide(fv.LeftToRight, header.Header.TopSegment.ProfileCurve.GetVector())) {
        var intersection = OpeningUpdater.OverlayManagerSingelton.Intersector.IntersectWithElement(start, fv.BottomToTop.Negate(), fv.Normal, openingUid, StudType.TopCrippleStud,
            false, false, false, true, true, false);
        if (intersection != null) {
          start = intersection.Point;
          framingBeam.JoinstoOnStart = intersection;
        }
        else {
          // When the header has no beams, the start drops straight down onto the opening's top
          // curve with both offsets applied. The join is cleared because no element is there.
          if (!header.Header.GetAllBeams(doc, true).Any() && fOpening != null) {
            var topOfHeaderCurve = fOpening.OpeningInfo.GetTopCurveWithBothOpeningOffsets(fv, fOpening, true, true, true);
            var headerIntersectBottomLine = LineUtils.NewLineUnbound(start, fv.BottomToTop.Negate());
            var resultOnTopHeaderLine = IntersectionUtils.GetCurvesIntersectionPoint(topOfHeaderCurve, headerIntersectBottomLine);
            if (resultOnTopHeaderLine != null) {
              start = resultOnTopHeaderLine;
              framingBeam.JoinstoOnStart = null;
            }
          }
        }
      }
      return new InersectionResult(start, isLegacyHeader);
    }
  }
}
