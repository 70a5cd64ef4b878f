using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.ProgressBar;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Allign;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;

public partial class JoinedOpeningUpdater : InBetweenBase
{
    /// <summary>
    /// Any exception is swallowed and gives false, the same result as a normal finish, so callers
    /// can only tell a user cancellation (true) apart from every other outcome.
    /// </summary>
    public bool CreateUpdateTopTrimmers(JoinedFrameOpening jOpening, bool doNotPlaceShorterTopTrimmerInSegmentsJoin)
    {
        try
        {
            //init managers
            if (jOpening.TopTrimmerManagers == null)
            {
                jOpening.TopTrimmerManagers = new List<TopTrimmerStudManagerWithCustomBlock>();
            }
            else
            {
                // Each shared segment needs exactly two managers, left then right. For example, 3
                // segments need 6, so a stored list of 8 has the managers at indices 6 and 7
                // removed.
                int topTimerCountShouldBe = jOpening.HeaderPool.SharedSegments.Count * 2;

                //remove excess top trimmer managers
                if (jOpening.TopTrimmerManagers.Count > topTimerCountShouldBe)
                {
                    int firstToRemoveIndex = topTimerCountShouldBe;
                    int removeCount = jOpening.TopTrimmerManagers.Count - firstToRemoveIndex;
                    // The beams are deleted from the document before their managers are dropped
                    // from the list, so no beam is left in the model without a manager that tracks
                    // it.
                    for (var i = topTimerCountShouldBe; i < jOpening.TopTrimmerManagers.Count; i++)
                    {
                        DocumentUtils.DeleteElements(jOpening.TopTrimmerManagers[i].GetAllBeams(_doc), _doc);
                    }

                    jOpening.TopTrimmerManagers.RemoveRange(firstToRemoveIndex, removeCount);
                }
            }

            // The counter is the list slot of the next manager. It advances twice per segment, so
            // segment k uses slot 2k for its left manager and slot 2k+1 for its right manager.
            int counter = 0;

            foreach (var sharedSegmentAndHeader in jOpening.HeaderPool.SharedSegments)
            {
                var sharedSegmentAndHeader1 = sharedSegmentAndHeader;
                var originalHeaderLine = sharedSegmentAndHeader.SharedSegment.GetOriginalLine(_frameVectors, _jOpening);

                //calculate lines - for left and right sides
                bool leftOpeningIsTheMostLeft =
                    sharedSegmentAndHeader.SharedSegment.SharedSegment.SharedBetween.Contains(_jOpening.GetMostLeftOpening().OpeningInfo.OpeningUID);
                bool rightOpeningIsTheMostRight =
                    sharedSegmentAndHeader.SharedSegment.SharedSegment.SharedBetween.Contains(_jOpening.GetMostRightOpening().OpeningInfo.OpeningUID);

                // The first and last entries of SharedBetween are treated as the left and right
                // openings, and each side's trimmer settings come from that opening.
                var leftOpening = jOpening.FindFrameOpening(sharedSegmentAndHeader.SharedSegment.SharedSegment.SharedBetween.First());
                var rightOpening =
                    jOpening.FindFrameOpening(sharedSegmentAndHeader.SharedSegment.SharedSegment.SharedBetween.Last());

                TopTrimmerStudManagerWithCustomBlock leftManager;
                // A stored manager is updated in place, which keeps its framing beams manager. The
                // new object that CreateTopTrimmerManager returns on this path is discarded.
                if (jOpening.TopTrimmerManagers.Count > counter)
                {
                    leftManager = jOpening.TopTrimmerManagers[counter];
                    CreateTopTrimmerManager(originalHeaderLine, leftOpening.OpeningSettings, true, leftManager);
                }
                else
                {
                    leftManager = CreateTopTrimmerManager(originalHeaderLine, leftOpening.OpeningSettings, true);
                    jOpening.TopTrimmerManagers.Add(leftManager);
                }

                counter++;
                // AttachedToUid links the manager to the shared segment it was built for.
                leftManager.AttachedToUid = sharedSegmentAndHeader.Uid;

                TopTrimmerStudManagerWithCustomBlock rightManager;
                if (jOpening.TopTrimmerManagers.Count > counter)
                {
                    rightManager = jOpening.TopTrimmerManagers[counter];
                    CreateTopTrimmerManager(originalHeaderLine, rightOpening.OpeningSettings, false, rightManager);
                }
                else
                {
                    rightManager = CreateTopTrimmerManager(originalHeaderLine, rightOpening.OpeningSettings, false);
                    jOpening.TopTrimmerManagers.Add(rightManager);
                }

                counter++;
                rightManager.AttachedToUid = sharedSegmentAndHeader.Uid;

                if (PlaceTopTrimmersOnlyOnMostLeftAndRightOpening)
                {
                    if (!leftOpeningIsTheMostLeft)
                    {
                        // Inner sides of the join get a zero beam count here, so top trimmer beams
                        // appear only next to the outermost openings.
                        leftManager.CustomTopTrimmerType.NullifyBeamCount(FrameSide.Left);
                    }
                    if (!rightOpeningIsTheMostRight)
                    {
                        rightManager.CustomTopTrimmerType.NullifyBeamCount(FrameSide.Right);
                    }
                }

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }

                // Both managers keep their single segment in LeftStuds, which is why
                // GetLeftSegment is also used for the right manager. The left manager is driven
                // along LeftToRight and the right manager along its negation.
                new TopTrimmerJoinedOpeningUpdaterCustom(_wallFramingManager, _intersectManager).Update(leftManager.GetLeftSegment(),
                    leftManager.CustomTopTrimmerType.Left, _frameVectors.LeftToRight, 0, jOpening.OpeningUid, sharedSegmentAndHeader1);

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }

                new TopTrimmerJoinedOpeningUpdaterCustom(_wallFramingManager, _intersectManager).Update(rightManager.GetLeftSegment(),
                    rightManager.CustomTopTrimmerType.Right, _frameVectors.LeftToRight.Negate(), 0, jOpening.OpeningUid, sharedSegmentAndHeader1);
            }
        }
        catch
        {
            // ignored
        }

        return false;
    }

    /// <summary>
    /// Always returns a newly built manager. When existing is supplied, the new type, side and
    /// segment are also copied into existing. The segment takes over the framing beams manager from
    /// existing's old segment, so beams already placed stay linked to the rebuilt geometry.
    /// </summary>
    private TopTrimmerStudManagerWithCustomBlock CreateTopTrimmerManager(
        Line originalHeaderLine,
        DefaultOpeningFrameInfoBase topTrimmerSettings,
        bool left,
        TopTrimmerStudManagerWithCustomBlock existing = null)
    {
        var tempLine = GetTempTopTrimmerLine(originalHeaderLine, left);

        FrameSide frameSide = FrameSide.Left;
        FrameSide secondSide = FrameSide.Right;

        if (!left)
        {
            frameSide = FrameSide.Right;
            secondSide = FrameSide.Left;
        }

        // The segment's side is the opposite of the studs' side. For a left trimmer the studs side
        // is Left and the segment side is Right, and the reverse holds for a right trimmer.
        var segment = new VerticalFrameSegment(tempLine, 0, secondSide);

        var result = new TopTrimmerStudManagerWithCustomBlock(0, topTrimmerSettings.CustomTopTrimmerType);

        result.LeftStuds.Segments.Add(segment);
        result.LeftStuds.Side = frameSide;

        if (existing != null)
        {
            existing.CustomTopTrimmerType = topTrimmerSettings.CustomTopTrimmerType;
            // This must read the old segment before Segments.Clear below, or the beams manager
            // would be lost.
            segment.ProfileCurve.FramingBeamsMngr = existing.GetLeftSegment().ProfileCurve.FramingBeamsMngr;
            existing.LeftStuds.Side = frameSide;
            existing.LeftStuds.Segments.Clear();
            existing.LeftStuds.Segments.Add(segment);
        }

        return result;
    }

    /// <summary>
    /// Uses the header line's start point for a left trimmer and its end point for a right trimmer.
    /// The line ends at that point and starts 2 units below it along the negated BottomToTop
    /// vector, so a header end at height 10 gives a line from height 8 up to 10.
    /// </summary>
    private Line GetTempTopTrimmerLine(Line originalHeaderLine, bool left)
    {
        XYZ point = CurveUtils.GetEndPoint(originalHeaderLine, 0);

        if (!left)
        {
            point = CurveUtils.GetEndPoint(originalHeaderLine, 1);
        }

        var p1 = point + _frameVectors.BottomToTop.Negate() * 2;
        var p2 = point;

        var line = LineUtils.NewLineBound(p1, p2);

        return line;
    }

    /// <summary>
    /// Only configs with a non-blank ConfigurationName are considered. The first WindowToWindow
    /// config wins, otherwise the first config of any other join type, and the result is null when
    /// none match or enumeration throws.
    /// </summary>
    private static JoinedBottomTrimmer PickBottomTrimmerSettingsForSillIfToPlaceBottomCripples(IEnumerable<JoinedOpeningConfig> allConfigsInJoin)
    {
        try
        {
            var withConfig = allConfigsInJoin.Where(x => !string.IsNullOrWhiteSpace(x.ConfigurationName));
            var windowToWindow =
                withConfig.FirstOrDefault(x => x.JoinType == OpeningOpeningJoinType.WindowToWindow);

            if (windowToWindow != null)
            {
                return windowToWindow.BottomTrimmer;
            }

            var stairs =
                withConfig.FirstOrDefault(x => x.JoinType != OpeningOpeningJoinType.WindowToWindow);

            if (stairs != null)
            {
                return stairs.BottomTrimmer;
            }
        }
        catch
        {
            // ignored
        }

        return null;
    }

    /// <summary>
    /// Steps run in order: gather the cripple data, trim the surplus managers, then prepare and
    /// create one cripple group per data item. The manager slot for each item comes from the
    /// counter.
    /// </summary>
    public bool CreateUpdateTopCrippleStuds(JoinedFrameOpening jOpening)
    {
        try
        {
            //define worker objects
            var topCripplesData = GetTopCrippleCreationData(jOpening);
            // This only removes surplus managers. Missing managers are created later, one per
            // item, inside PrepareForTopCripleCreation.
            InitTopCrippleManagers(jOpening, topCripplesData);

            int counter = 0;

            foreach (var topCrippleData in topCripplesData)
            {
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }

                PrepareForTopCripleCreation(jOpening, topCrippleData, counter,
                    out var length, out var topCrippleSymbol, out var topCrippleManager, out var placementData
                );
                counter++;

                // Diagonal mode derives the right-side cripple length and height from the zone
                // length before the diagonal updater places the studs.
                if (topCrippleManager.DiagonalPlacingCripple)
                {
                    var diagonalCrippleUpdater = TopCrippleUpdater.GetTopCrippleUpdater(_frameHost, _frame,
                        null, _intersectManager, _frameHostLevel, topCrippleSymbol,
                        topCrippleData.Header, topCrippleManager);

                    var diagonalData = topCrippleManager.CalculateTopDiagonalData(length, out double rightCrippleLength, out double rightHeight);

                    var createdLeftStudSegments1 = diagonalCrippleUpdater.CreateUpdateTopCrippleBySideDiagonal(diagonalData,
                        topCrippleManager.GetLeftSegment(), _frameVectors.LeftToRight, rightHeight,
                        rightCrippleLength, _verticalSegmenstForCripples,
                        Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value, length, jOpening.OpeningUid, new OffsetInfo());

                    _topCripplesFroBottomCrippleAllign.AddRange(createdLeftStudSegments1);
                }
                else
                {
                    // The custom connection and the first layered top trimmer type come from the
                    // biggest opening in the virtual join. The null-conditional chain passes null
                    // when any of those settings is missing.
                    var topJ = new TopCrippleUpdaterCustom(_wallFramingManager, OpeningUpdater.OverlayManagerSingelton, null,
                        _intersectManager, topCrippleData.Header, topCrippleManager,
                        jOpening.OpeningUid, 0, topCrippleData.BiggestOpeningInThisVirtualJoin?.OpeningSettings?.TopCrippleBlock?.CustomConnection,
                        _verticalSegmenstForCripples,
                        Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value, new List<VerticalFrameSegment>(),
                        topCrippleData.BiggestOpeningInThisVirtualJoin?.OpeningSettings?.TopTrimmerLayeredTypes?.Types?.FirstOrDefault());

                    var createdLeftStudSegments = topJ.CreateUpdateTopCrippleBySide(placementData);
                    _topCripplesFroBottomCrippleAllign.AddRange(createdLeftStudSegments);
                }
            }
        }
        catch
        {
            // ignored
        }

        return false;
    }

    /// <summary>
    /// A null list is replaced by an empty one. Otherwise only the first topCripplesData.Count
    /// managers are kept, and the surplus ones have their beams deleted before they are removed.
    /// </summary>
    private void InitTopCrippleManagers(JoinedFrameOpening jOpening, List<TopCripleCreationData> topCripplesData)
    {
        if (jOpening.TopCrippleManagers == null)
        {
            jOpening.TopCrippleManagers = new List<CrippleStudManager>();
        }
        else
        {
            int topCrippleCountShouldBe = topCripplesData.Count;

            //remove excess top cripple managers
            if (jOpening.TopCrippleManagers.Count > topCrippleCountShouldBe)
            {
                int firstToRemoveIndex = topCrippleCountShouldBe;
                int removeCount = jOpening.TopCrippleManagers.Count - firstToRemoveIndex;
                for (var i = topCrippleCountShouldBe; i < jOpening.TopCrippleManagers.Count; i++)
                {
                    DocumentUtils.DeleteElements(jOpening.TopCrippleManagers[i].GetAllBeams(_doc), _doc);
                }

                jOpening.TopCrippleManagers.RemoveRange(firstToRemoveIndex, removeCount);
            }
        }
    }

    /// <summary>
    /// The zone is FinalLine shortened at each end by the outer width of the first or last top
    /// trimmer, and also by the distance to the king center when headers are not connected to the
    /// internal king. Its length is measured along LeftToRight, then both ends are extended by
    /// half-stud adjustments. The same counter-slot reuse as for the top trimmers then supplies the
    /// manager.
    /// </summary>
    private void PrepareForTopCripleCreation(
        JoinedFrameOpening jOpening,
        TopCripleCreationData topCrippleData, int counter, out double length, out FamilySymbol topCrippleSymbol,
        out CrippleStudManager topCrippleManager, out CripplePlacementData placementData)
    {
        //compose segment for top cripple
        var allTopTrimmers = topCrippleData.TopTrimmerManagers;
        var leftTopTrimmerWidth = allTopTrimmers.FirstOrDefault().GetWidth(Frame, _doc, FrameSide.Left);
        var lastTopTrimmerWidth = allTopTrimmers.LastOrDefault().GetWidth(Frame, _doc, FrameSide.Right);

        // When headers do not connect to the internal king, the cripple zone shrinks further by
        // each side's distance to the center of its last king stud.
        if (!GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(Frame.CommonWallFrameInfo.ToolsSettings, GLOBAL_SETTINGS.StandartHeaderStudType))
        {
            //distance to center of our king
            var leftKing = topCrippleData.LeftSide?.LeftKingManager;
            if (leftKing != null)
            {
                leftTopTrimmerWidth += leftKing.GetDistanceToLastKingCenter(FrameSide.Left);
            }

            var rightKing = topCrippleData.RightSide?.RightKingManager;

            if (rightKing != null)
            {
                lastTopTrimmerWidth += rightKing.GetDistanceToLastKingCenter(FrameSide.Right);
            }
        }

        //cut out the trimmers
        var vector = topCrippleData.FinalLine.Direction;
        // The direction is flipped to point left to right, so the first lengthen amount applies to
        // the frame's left end and the second to its right end.
        if (!VectorUtils.IsVectorPointingToSide(topCrippleData.FinalLine.Direction, _frameVectors.LeftToRight))
        {
            vector = vector.Negate();
        }

        // Negative values shorten the line. Widths measured along LeftToRight are converted into
        // distances along the line's own direction, which differ when the line is sloped.
        var line2 = LineUtils.LengthenLine(topCrippleData.FinalLine,
            -PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(leftTopTrimmerWidth, _frameVectors.LeftToRight, vector),
            -PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(lastTopTrimmerWidth, _frameVectors.LeftToRight, vector));

        // The shortened line's length is converted back to a distance along LeftToRight, which is
        // the length the cripple manager works with.
        length = PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVectorDestIsSmaller(line2.ApproximateLength, line2.Direction,
            _frameVectors.LeftToRight);

        //lengthen if needed for weird shaped boards
        double leftAjust = 0.0;
        double rightAdjust = 0.0;

        // The left adjustment comes from the custom top trimmer's first item when that type has
        // beams on the left side. Otherwise it comes from the main trimmer or the trimmer
        // pass-through check. When that check returns true, the king's first item width is used if
        // the king has beams. When it returns false, the reported right distance is used.
        if (allTopTrimmers.First().CustomTopTrimmerType.HasCount(FrameSide.Left))
        {
            try
            {
                var left = new CustomTopBottomTrimmerStudManager(allTopTrimmers.First(), allTopTrimmers.First().CustomTopTrimmerType, _doc, _frame);
                leftAjust = left.GetFirstItemDimension(FrameSide.Left);
            }
            catch
            {
                // ignored
            }
        }
        else if (topCrippleData.LeftSide != null)
        {
            if (topCrippleData.LeftSide.LeftMainTrimmerStudsManager != null)
            {
                var res = topCrippleData.LeftSide.LeftMainTrimmerStudsManager.GetPassThroughDistanceTop(_doc, out _, out double rightDistance,
                    GLOBAL_SETTINGS.StandartHeaderStudType, FrameSide.Right);
                if (res)
                {
                    if (topCrippleData.LeftSide.LeftKingManager != null && topCrippleData.LeftSide.LeftKingManager.HasCount())
                    {
                        leftAjust = topCrippleData.LeftSide.LeftKingManager.GetFirstItemDimension(FrameSide.Left);
                    }
                }
                else
                {
                    leftAjust = rightDistance;
                }
            }
            else if (topCrippleData.LeftSide.LeftTrimmerManager != null)
            {
                var res = topCrippleData.LeftSide.LeftTrimmerManager.GetPassThroughDistanceTop(_doc, out _, out double rightDistance,
                    GLOBAL_SETTINGS.StandartHeaderStudType, FrameSide.Left);
                if (!res)
                {
                    leftAjust = rightDistance;
                }
            }
        }

        // This mirrors the left side for the right end, using the last top trimmer and the
        // right-side managers. Both of those pass-through checks are made with FrameSide.Left.
        if (allTopTrimmers.Last().CustomTopTrimmerType.HasCount(FrameSide.Right))
        {
            try
            {
                var right = new CustomTopBottomTrimmerStudManager(allTopTrimmers.Last(), allTopTrimmers.Last().CustomTopTrimmerType, _doc, _frame);
                rightAdjust = right.GetFirstItemDimension(FrameSide.Right);
            }
            catch
            {
                // ignored
            }
        }
        else if (topCrippleData.RightSide != null)
        {
            if (topCrippleData.RightSide.RightMainTrimmerStudsManager != null)
            {
                var res = topCrippleData.RightSide.RightMainTrimmerStudsManager.GetPassThroughDistanceTop(_doc,
                    out double leftDistance, out double rightDistance, GLOBAL_SETTINGS.StandartHeaderStudType, FrameSide.Left);

                if (res)
                {
                    if (topCrippleData.RightSide.RightKingManager != null && topCrippleData.RightSide.RightKingManager.HasCount())
                    {
                        rightAdjust = topCrippleData.RightSide.RightKingManager.GetFirstItemDimension(FrameSide.Right);
                    }
                }
                else
                {
                    rightAdjust = rightDistance;
                }
            }
            else if (topCrippleData.RightSide.RightTrimmerManager != null)
            {
                var res = topCrippleData.RightSide.RightTrimmerManager.GetPassThroughDistanceTop(_doc,
                    out double leftDistance, out double rightDistance, GLOBAL_SETTINGS.StandartHeaderStudType, FrameSide.Left);

                if (!res)
                {
                    rightAdjust = rightDistance;
                }
            }
        }

        // The default vertical stud symbol is used unless the biggest opening's custom cripple
        // connection yields a first symbol. Any failure while resolving it keeps the default.
        topCrippleSymbol = _verticalStudFS;

        try
        {
            if (topCrippleData.BiggestOpeningInThisVirtualJoin != null)
            {
                topCrippleSymbol = topCrippleData
                    .BiggestOpeningInThisVirtualJoin.OpeningSettings?.TopCrippleBlock?.CustomConnection
                    ?.Definition?.GetFirstSymbol(_doc, _coreLayerWidth) ?? topCrippleSymbol;
            }
        }
        catch
        {
            // ignored
        }

        // The adjustment becomes leftAjust minus half the cripple width b. For example, b = 0.15
        // and leftAjust = 0.25 give studWidthAdjustment = -0.05 and a new leftAjust of 0.125 +
        // 0.05 = 0.175, which is added to length.
        if (!DoubleUtilities.IsDoublesEqual(leftAjust, 0))
        {
            var b = FramingBeamUtils.GetB(topCrippleSymbol);
            var studWidthAdjustment = (b - leftAjust) / 2;
            leftAjust = leftAjust / 2 - studWidthAdjustment;
            length += leftAjust;
        }

        if (!DoubleUtilities.IsDoublesEqual(rightAdjust, 0))
        {
            var b = FramingBeamUtils.GetB(topCrippleSymbol);
            var studWidthAdjustment = (b - rightAdjust) / 2;
            rightAdjust = rightAdjust / 2 - studWidthAdjustment;
            length += rightAdjust;
        }

        // Positive amounts extend each end of the line, converted into the line's direction, so
        // the line matches the adjusted length.
        line2 = LineUtils.LengthenLine(line2, PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(leftAjust, _frameVectors.LeftToRight, vector),
            PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(rightAdjust, _frameVectors.LeftToRight, vector));

        //prepare cripple manager
        if (jOpening.TopCrippleManagers.Count > counter)
        {
            topCrippleManager = jOpening.TopCrippleManagers[counter];
            CreateTopCrippleManager(line2, topCrippleData.CrippleSettings, topCrippleManager);
        }
        else
        {
            topCrippleManager = CreateTopCrippleManager(line2, topCrippleData.CrippleSettings);
            jOpening.TopCrippleManagers.Add(topCrippleManager);
        }

        // With auto-align to studs off, the manager is either aligned to the nearest left stud, or
        // its OffsetFromStart spacing is switched to Centered.
        if (!Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value)
        {
            if (Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCriplesWithNearestLeftStud)
            {
                var allign = new OpeningCripplesFreeAlligner(Frame, _doc);

                allign.Allign(topCrippleManager, null);
            }
            else if (topCrippleManager.SpacingType == CrippleSpacingType.OffsetFromStart)
            {
                topCrippleManager.SpacingType = CrippleSpacingType.Centered;
            }
        }

        // Placement is computed from the adjusted length. The special-case lengthening may replace
        // it, and if that step throws, the unmodified placement data is kept.
        placementData = topCrippleManager.GetCripplePlacementData(length, _frame, _doc);

        try
        {
            placementData = new LengthenCrippleZoneSpecialCaseTopJoinedOpening(_wallFramingManager.Frame, _wallFramingManager.FrameHost.Document)
                .LengthenTopCrippleZone(topCrippleData, placementData, jOpening, _wallFramingManager);
        }
        catch
        {
        }
    }
}
