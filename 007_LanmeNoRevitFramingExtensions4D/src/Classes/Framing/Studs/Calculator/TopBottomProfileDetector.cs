/*
 * Supplies the outline that studs are intersected with and finds which top and bottom plate
 * segments a line meets. When the manager says the profile needs recalculating, adjacent top
 * curves and adjacent bottom curves are extended or trimmed to meet before the outline is rebuilt.
 * BySpacingStudCalculator uses that outline for its left pass and in Reconnect.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;

public class TopBottomProfileDetector {
    private readonly IntersectManager _intersectManager;
    private readonly WallFramingManager _frameManager;

    public TopBottomProfileDetector(WallFramingManager frameManager) {
        _frameManager = frameManager;
        var curveArrayForProfile = GetFrameFrameHostProfileForStuds(_frameManager);
        _intersectManager = new IntersectManager(curveArrayForProfile, _frameManager.DatumPlane);
    }

    /// <summary>
    /// Returns the host profile, or a copy whose bottom and top curve chains are joined at their
    /// corners. If building the copy throws, the unchanged host profile is returned.
    /// </summary>
    public static CurveArray GetFrameFrameHostProfileForStuds(WallFramingManager frameManager) {
        var curveArrayForProfile = frameManager.FrameHostProfile.Profile;
        if (frameManager.IsProfileRecalculationRequred(frameManager.FrameHostProfileCurveModel)) {
            try {
                ProfileCurveModel newCurveModel =
                    new(frameManager.FrameHostProfileCurveModel);
                CloseLines(newCurveModel.BottomCurves);
                CloseLines(newCurveModel.TopCurves);
                curveArrayForProfile = newCurveModel.ToCurveArray();
            }
            catch {
            }
        }

        return curveArrayForProfile;
    }

    /// <summary>
    /// Each pair of neighbours is cut at the crossing of their unbound extensions: the first keeps
    /// its start and the second keeps its end. Updated curves feed the next pair. Pairs with no
    /// crossing stay as they are, and an exception stops the loop but keeps earlier changes.
    /// </summary>
    private static void CloseLines(List<Curve> list) {
        try {
            for (var i = 0; i < list.Count - 1; i++) {
                var intersectionPoint = IntersectionUtils.GetCurvesIntersectionPoint(
                    CurveUtils.MakeUnbound(list[i]),
                    CurveUtils.MakeUnbound(list[i + 1]), null);
                if (intersectionPoint != null) {
                    list[i] = LineUtils.NewLineBound(list[i].GetEndPoint(0), intersectionPoint);
                    list[i + 1] = LineUtils.NewLineBound(intersectionPoint, list[i + 1].GetEndPoint(1));
                }
            }
        }
        catch {
        }
    }

    /// <summary>
    /// Intersects the unbound line, running along BottomToTop and extended by lengthenDist, with
    /// the profile. The last hit finds the top segment and the first hit finds the bottom segment.
    /// </summary>
    public void GetSomething(Line line, out ProfileSegment joinsToTopSegment, out ProfileSegment joinsToBottomSegment,
        double lengthenDist = 1) {
        var resultPoints = _intersectManager.GetIntersectionsFromUnboundLine(line,
            _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop, lengthenDist);

        var topBottomProfileDetector = ConnectsToTopBottomProfileHelper.GetFromFrame(_frameManager.Frame);

        joinsToTopSegment = _frameManager.Frame.FindTopProfileSegment(
            topBottomProfileDetector.GetConnectedTopSegmentUid(resultPoints.LastOrDefault()));

        joinsToBottomSegment = _frameManager.Frame.FindBottomProfileSegment(
            topBottomProfileDetector.GetConnectedBottomSegmentUid(resultPoints.FirstOrDefault()));
    }
}
