/*
 * Places studs on this wall frame so they line up with the vertical studs, frame ends and
 * top-cripple members of another frame. The constructor fetches those verticals once.
 * GetLeftRightStudGroups filters them to members facing along this frame and drops excluded end or
 * Bridazo-side segments. For each one left, GetStudPoints casts a vertical line through its start
 * point and clips it against this host's profile. The clipped points become segments in the left
 * group only; the right group is always returned empty.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Common.ValueProviders.Implementations;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;

public class AlignWithOtherFrameStudsCalculator : BySpacingStudCalculator, IStudsCalculator
{
    private readonly IProvider<List<LineBeamAndSegmentUID>> _alignWith;
    /// <summary>
    /// The other frame whose studs are matched; its end segments supply the UIDs that the
    /// skip-start-studs option excludes.
    /// </summary>
    private readonly TotalFrame _mainFrame;

    public AlignWithOtherFrameStudsCalculator(WallFramingManager frameManager,
        TotalFrame frameToAlignWith)
        : base(frameManager)
    {
        _mainFrame = frameToAlignWith;

        // Starts from all-off settings and turns on only studs, frame ends and top-cripple opening
        // members, so other opening parts are not matched.
        var fetchSettings = FetchVerticalLinesAndBeamsSettings.GetNoneSettings();
        fetchSettings.Studs = true;
        fetchSettings.FrameEnds = true;
        fetchSettings.OpeningSettings.None = false;
        fetchSettings.OpeningSettings.TopCripple = true;

        // The fetch runs here in the constructor, so the list reflects the other frame as it was
        // when this calculator was created.
        _alignWith = new QuickProvider<List<LineBeamAndSegmentUID>>(
            TotalFrameUtils.GetVerticalLinesAndBeams(frameToAlignWith, FrameManager.FrameHost.Document, null,
                fetchSettings, true));
    }

    public void GetLeftRightStudGroups(
        out VerticalFrameSegmentGroup leftVerticalSegmentGroup,
        out VerticalFrameSegmentGroup rightVerticalSegmentGroup)
    {
        leftVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Left);
        rightVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Right);

        // Extension length passed both to the retry intersection and to AddSegments.
        var lenDist = 1;

        // Each stud point list comes from one kept vertical, so AddSegments receives one column
        // per aligned member.
        var studPoints = GetStudPoints(Filter(_alignWith.Provide(), FrameManager.Frame), lenDist);

        AddSegments(leftVerticalSegmentGroup, studPoints,
            new XYZ_ByDirectionComparer(FrameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop), lenDist,
            FrameSide.Left);
    }

    private List<LineBeamAndSegmentUID> Filter(List<LineBeamAndSegmentUID> alignWith,
        TotalFrame frameToAlignWith)
    {
        // Combines the optional end-stud exclusion with the Bridazo side predicate into one test
        // per vertical.
        var additionalFilter = GetFrameSidesFilter(frameToAlignWith);

        // Keeps only members whose beam faces along this frame's left-to-right direction, in
        // either sign, and that pass the side filter.
        return alignWith.Where(x =>
                (x.SegmentBeam?.FacingOrientation).IsVectorsEqualAnySide(FrameManager.FrameHost.Fv.LeftToRight) &&
                additionalFilter(x)).ToList();
    }

    private System.Predicate<LineBeamAndSegmentUID> GetFrameSidesFilter(
        TotalFrame frameToAlignWith)
    {
        System.Predicate<LineBeamAndSegmentUID> frameSidesFilter = x => true;

        // End studs are excluded only when the frame's tools settings explicitly hold true for
        // skipping start studs; a null chain leaves every vertical accepted.
        if (frameToAlignWith != null &&
            frameToAlignWith.CommonWallFrameInfo?.ToolsSettings?
                .AlignWithMainFramePhysicalElementsSkipStartStuds ==
            true)
        {
            // When an end segment is missing, a fixed non-empty text is used, so the comparison
            // cannot match verticals whose UID is null.
            var startFrameEndSegUid =
                _mainFrame?.GetLeftEndFrameSegment()?.UID ??
                "nonEmptyString";
            var endFrameEndSegUid =
                _mainFrame?.GetRightEndFrameSegment()?.UID ?? "nonEmptyString";

            frameSidesFilter = x
                =>
                x.SegmentUID != startFrameEndSegUid &&
                x.SegmentUID != endFrameEndSegUid;
        }

        // Applied to the segment beam, which may be null when the vertical has no beam.
        var bridazoFilter = BridazoStudsCalculator.GetBridazoFrameSidePredicate(frameToAlignWith, _mainFrame);

        return (x
            =>
            frameSidesFilter(x) && bridazoFilter(x?.SegmentBeam));
    }

    public List<List<XYZ>> GetStudPoints(List<LineBeamAndSegmentUID> verticals,
        double lengthenDist)
    {
        var result = new List<List<XYZ>>();
        // Any exception ends the loop and returns the point lists gathered up to that point.
        try
        {
            var plane = FrameManager.FrameHostProfile.ProfilePlane;

            var curveDir = FrameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop;
            var manager = new Intersect.IntersectManager(FrameManager.FrameHostProfile.Profile,
                FrameManager.DatumPlane);

            foreach (var segn in verticals)
            {
                // An unbounded line runs bottom-to-top through the member's first endpoint, so
                // only its horizontal position is carried over.
                var line =
                    LineUtils.NewLineUnbound(
                        segn.SegmentLine.GetEndPoint(0), curveDir);
                var intersection = manager.Intersect(line);

                if (intersection != null && intersection.Count > 0)
                {
                    // Points are pushed onto the profile plane so the new stud lies in this
                    // frame's plane and not in the other frame's.
                    intersection = plane.PushPointsOnPlane(intersection);

                    result.Add(intersection);
                }
                else
                {
                    // Retries with the line extended by lengthenDist when the plain intersection
                    // is empty; a vertical that still misses the profile gets no stud.
                    intersection =
                        manager.Intersect(line,
                            lengthenDist);
                    if (intersection != null && intersection.Count > 0)
                    {
                        intersection = plane.PushPointsOnPlane(intersection);

                        result.Add(intersection);
                    }
                }
            }
        }
        catch
        {
        }

        return result;
    }
}
