/*
 * Frames the header above an opening from its custom connection layout. CreateUpdateOpeningHeader
 * turns the header's top segment line into lengthened, vertically offset start and end points. It
 * passes these to CreateUpdateCustomHeader, together with lazy providers for distance correction
 * and top cripple data. CreateUpdateCustomHeader runs the layout through CustomJoinAnalyzer and
 * places one beam per analysed item. It counts a slot for every diagonal brace group item too, so
 * item order equals the segment's framing beam order. UpdateDiagonalBraces then walks the same
 * list, rebuilding brace groups between neighbouring members and deleting groups on items that are
 * no longer braces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;

/// <summary>
/// Header updater whose members come from a custom connection definition; it uses the frame manager
/// and header stud type kept by HeaderUpdaterBase.
/// </summary>
internal class CustomHeaderFramer : HeaderUpdaterBase
{
    public CustomHeaderFramer(WallFramingManager frameManager, StudType headerStudType) : base(frameManager,
        headerStudType)
    {
    }

    /// <summary>
    /// Entry point for one opening. It returns without change when the opening, the header or its
    /// top profile curve is missing. When the top profile is not a straight line, it deletes the
    /// header outright, because all placement below measures offsets along a single line direction.
    /// </summary>
    public void CreateUpdateOpeningHeader(FrameOpening fOpening, SharedSegmentAndHeaderSimple header,
        OpeningOffsets offsetInfo)
    {
        if (fOpening != null)
        {
            OpeningHeader openingHeader = header.Header;
            if (openingHeader != null && openingHeader.TopSegment.ProfileCurve != null)
            {
                FrameOpeningSegment openingHeaderTopSegment = openingHeader.TopSegment;
                if (openingHeaderTopSegment?.ProfileCurve != null)
                {
                    Line headerLine =
                        openingHeaderTopSegment.ProfileCurve.GetCurve() as Line;
                    if (headerLine == null)
                    {
                        FrameDeleter.Delete(header.Header, _frameManager.FrameHost.Document);
                        return;
                    }

                    FrameVectors frameV = _frameManager.Frame.CommonWallFrameInfo.FrameV;
                    CustomConnectionBase customHeader = GetCustomHeader(header);
                    // Passes the layout's total member count, diagonal brace groups included,
                    // which matches the one-slot-per-item numbering used later when beams are
                    // placed and braces rebuilt.
                    UtilsWallPlus.RemoveAddSegmentFramingBeams(
                        openingHeaderTopSegment,
                        customHeader.Definition.GetTotalBeamCount(),
                        _frameManager.FrameHost.Document
                    );
                    XYZ rightToLeft = frameV.LeftToRight;
                    XYZ pushVector = frameV.BottomToTop;
                    // The x direction is the header line's own direction from end 0 to end 1. The
                    // push vector is perpendicular to it and to the frame normal, flipped when
                    // needed so it points to the BottomToTop side. Members then stack from the
                    // header line even when that line is not level.
                    rightToLeft = headerLine.Direction;
                    pushVector = headerLine.Direction.CrossProduct(frameV.Normal);
                    if (!VectorUtils.IsVectorPointingToSide(pushVector, frameV.BottomToTop, 0d))
                    {
                        pushVector = pushVector.Negate();
                    }

                    // The opening's top offset is converted between BottomToTop and the push
                    // direction, and the result is applied along BottomToTop to both end points
                    // alike.
                    XYZ customHeaderOffsetTransformed = frameV.BottomToTop *
                                                        PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(
                                                            offsetInfo.TopOffset, frameV.BottomToTop, pushVector);
                    HorOpeningElementConnectionData leftConnectionData =
                        HeaderStartEndDataSetter.GetSideOffsetForHeaderLeft(
                            fOpening, _frameManager.FrameHost.Document, _frameManager.Frame, _headerStudType);
                    HorOpeningElementConnectionData rightConnectionData =
                        HeaderStartEndDataSetter.GetSideOffsetForHeaderRight(
                            fOpening, _frameManager.FrameHost.Document, _frameManager.Frame, _headerStudType);
                    // The start moves against the line direction and the end moves along it. A
                    // positive FinalOffset on either side therefore lengthens the header past the
                    // top segment, and a negative one shortens it.
                    XYZ leftXAxisTranslationVector = rightToLeft.Negate() *
                                                     PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(
                                                         leftConnectionData.FinalOffset,
                                                         frameV.LeftToRight, rightToLeft);
                    XYZ rightXAxisTranslationVector = rightToLeft *
                                                      PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(
                                                          rightConnectionData.FinalOffset,
                                                          frameV.LeftToRight, rightToLeft);
                    // Each end gets its own side offset plus the shared vertical offset.
                    XYZ start = headerLine.GetEndPoint(0).Add(leftXAxisTranslationVector).Add(customHeaderOffsetTransformed);
                    XYZ end = headerLine.GetEndPoint(1).Add(rightXAxisTranslationVector).Add(customHeaderOffsetTransformed);
                    // Distance correction handed to the analyser. Distances pass through unchanged
                    // unless the opening's header is shaft-like and moves vertically; in that case
                    // the opening header recalculates them.
                    Func<double, double> xAxisDistanceTransform = (distanceInXAxis) =>
                    {
                        if (fOpening?.IsHeaderShaftLikeAndMoveVertically() == true)
                        {
                            distanceInXAxis = fOpening.OpeningHeader.GetRecalculatedIfNeeded(
                                distanceInXAxis, true);
                        }

                        return distanceInXAxis;
                    };
                    // Kept as a provider so top cripple data is computed only when a diagonal
                    // brace item is reached, and afresh for each one, since UpdateDiagonalBraces
                    // overwrites count and spacing on the returned object.
                    Func<Tuple<CripplePlacementData, Line>> crippleDataProvider = () =>
                    {
                        return new Tuple<CripplePlacementData, Line>(
                            GetTopCripplesData(
                                out var topCrippleLine,
                                fOpening.TopCrippleStudsManager,
                                fOpening
                            ),
                            topCrippleLine
                        );
                    };
                    // The push vector is passed both as the push direction and as the
                    // bottom-to-top vector for the beam helpers; this header is placed as not
                    // joined.
                    CreateUpdateCustomHeader(
                        customHeader,
                        start,
                        pushVector,
                        end,
                        openingHeader.TopSegment,
                        pushVector,
                        leftConnectionData,
                        rightConnectionData,
                        fOpening.OpeningInfo.OpeningUID,
                        false,
                        xAxisDistanceTransform,
                        crippleDataProvider
                    );
                }
            }
        }
    }

    /// <summary>
    /// Returns the connection kept in the header settings, whose definition drives both member
    /// count and layout.
    /// </summary>
    public CustomConnectionBase GetCustomHeader(SharedSegmentAndHeaderSimple header)
    {
        return header.HeaderSettings.CustomConnection;
    }

    /// <summary>
    /// Places one member per analysed item between the lengthened ends. beamsCount is the slot
    /// index given to the add helpers. It advances once for every item, placed or not, so a placed
    /// beam's slot equals its item's position in itemsToPlace. UpdateDiagonalBraces depends on that
    /// match.
    /// </summary>
    public void CreateUpdateCustomHeader(CustomConnectionBase customHeader, XYZ startLengthened, XYZ pushVector,
        XYZ endLengthened,
        FrameOpeningSegment segment, XYZ frameBottomToTopVector, HorOpeningElementConnectionData leftConnectionData,
        HorOpeningElementConnectionData rightConnectionData, string openingUid, bool isJoinedHeader,
        Func<double, double> xAxisDistanceTransform,
        Func<Tuple<CripplePlacementData, Line>> crippleDataProvider)
    {
        int beamsCount = 0;
        XYZ start = startLengthened;
        CustomJoinAnalyzer analyzer = new CustomJoinAnalyzer(customHeader,
            _frameManager,
            xAxisDistanceTransform,
            null,
            null);
        // The analyser works from the start point with the push vector as its y direction and the
        // frame normal. Each item it returns carries a symbol, a definition and two translations
        // from the base line.
        List<CustomJoinItemAnalyzed> itemsToPlace =
            analyzer.AnalyzeEnd(start,
                pushVector,
                _frameManager.Frame.CommonWallFrameInfo.FrameV.Normal, -1);
        foreach (CustomJoinItemAnalyzed item in itemsToPlace)
        {
            // Brace group items get no beam here. Their slot is still counted so later indexes
            // stay aligned, and their braces are built in UpdateDiagonalBraces.
            if (item.Item.JoinItemDefinition.IsDiagonalBraceGroup)
            {
                beamsCount += 1;
                continue;
            }

            XYZ translationFromZeroXAxisVector = item.TranslationFromZeroXAxis;
            XYZ yAxis = _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop;
            // Re-expresses the item's offset from the base line as a distance along the frame's
            // BottomToTop axis. GetLength is never negative, so when the offset points straight
            // down, the axis is flipped and the distance recomputed. This keeps the member below
            // the base line instead of mirroring it above.
            translationFromZeroXAxisVector = yAxis *
                                             PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(
                                                 item.TranslationFromZeroXAxis.GetLength(),
                                                 item.TranslationFromZeroXAxis.Normalize(),
                                                 yAxis);
            if (VectorUtils.IsVectorsEqual(item.TranslationFromZeroXAxis.Normalize(), yAxis.Negate()))
            {
                yAxis = yAxis.Negate();
                translationFromZeroXAxisVector = yAxis *
                                                 PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(
                                                     item.TranslationFromZeroXAxis.GetLength(),
                                                     item.TranslationFromZeroXAxis.Normalize(),
                                                     yAxis);
            }

            // Both ends receive the same two translations, so every member runs parallel to the
            // lengthened header line.
            XYZ startNew = startLengthened
                .Add(translationFromZeroXAxisVector)
                .Add(item.TranslationFromXAxisToYAxis);
            XYZ endNew = endLengthened
                .Add(translationFromZeroXAxisVector)
                .Add(item.TranslationFromXAxisToYAxis);

            Line location = LineUtils.NewLineBound(startNew, endNew);
            // Rotated members take their push direction from the item's sideways offset. Unrotated
            // ones leave it zero and rely on frameBottomToTopVector.
            XYZ pushVectorRotated = XYZ.Zero;
            if (item.Item.JoinItemDefinition.Rotate90)
            {
                pushVectorRotated = item.TranslationFromXAxisToYAxis.Normalize();
            }

            FamilyInstance createdBeam;
            if (!item.Item.JoinItemDefinition.Rotate90)
            {
                createdBeam = AddNonRotatedHeaderBeam(openingUid,
                    item,
                    frameBottomToTopVector,
                    segment,
                    beamsCount,
                    location,
                    item.Symbol.Symbol,
                    IsTopSupportHeader(),
                    leftConnectionData,
                    rightConnectionData,
                    "HeaderY1", isJoinedHeader, item.Item.JoinItemDefinition.ExtendEnds);
            }
            else
            {
                createdBeam = AddRotatedHeaderBeam(
                    segment,
                    item,
                    leftConnectionData,
                    rightConnectionData,
                    beamsCount, openingUid, false, location,
                    item.Symbol.Symbol, pushVectorRotated, IsTopSupportHeader(), pushVectorRotated,
                    item.Item.JoinItemDefinition.ExtendEnds);
            }

            // Row and 180-degree rotation parameters are written after creation, on both the
            // rotated and the unrotated path.
            CustomJoinUpdaterUtils.SetRowParameter(createdBeam, item);
            BeamCreator.SetRotatedParametersSpecialCase180(createdBeam, item);
            beamsCount += 1;
        }

        // Braces run only after all members exist, because each brace group is bounded by the
        // beams in its neighbouring slots.
        UpdateDiagonalBraces(segment, openingUid, itemsToPlace, crippleDataProvider);
        CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _frameManager.FrameHost.Document, customHeader);
    }

    /// <summary>
    /// Rebuilds or clears the brace group held on each framing beam slot, treating item i as slot i
    /// of the segment's FramingBeams. Each item runs in its own try block. An exception on one
    /// item, such as a missing neighbour, no cripple data or no stations, skips only that item. The
    /// outer block swallows anything left.
    /// </summary>
    void UpdateDiagonalBraces(FrameOpeningSegment segment, string openingUid,
        List<CustomJoinItemAnalyzed> itemsToPlace,
        Func<Tuple<CripplePlacementData, Line>> crippleDataProvider)
    {
        try
        {
            for (int i = 0; i < itemsToPlace.Count; i++)
            {
                CustomJoinItemAnalyzed item = itemsToPlace[i];
                try
                {
                    if (item.Item.JoinItemDefinition.IsDiagonalBraceGroup)
                    {
                        //remove old beam and re add as new
                        DocumentUtils.DeleteElement(_frameManager.FrameHost.Document,
                            segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i].GetBeam(_frameManager.FrameHost
                                .Document));

                        // Brace stations come from one of two sources, chosen below after the
                        // slot's old beam has been deleted.
                        bool autoAllignCripplesWithStudsIsOn =
                            _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value;
                        List<XYZ> points = new();
                        Tuple<CripplePlacementData, Line> cripplePlacementAndTopCrippleLine = crippleDataProvider.Invoke();
                        CripplePlacementData crippleTopPlacementData = cripplePlacementAndTopCrippleLine.Item1;
                        Line topCrippleLine = cripplePlacementAndTopCrippleLine.Item2;
                        // With auto-align on and the cripples not set to a fixed count of zero,
                        // stations are where the top cripple line crosses the wall's vertical
                        // segments. NeededCount becomes the number of crossings and Spacing
                        // becomes the frame's SPLM. Otherwise stations start at StartOffset from
                        // the cripple line start and repeat every Spacing, NeededCount times.
                        if (autoAllignCripplesWithStudsIsOn && !crippleTopPlacementData.IsUseFixedNumberAndZero())
                        {
                            // The condition repeats the auto-align check above, so in this branch
                            // the vertical segments are always fetched.
                            var verticalSegments = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings
                                .AutoAllignCripplesWithStuds.Value
                                ? OpeningUpdater.GetVerticalSegments(
                                    _frameManager.FrameHost.Document,
                                    _frameManager.Frame,
                                    _frameManager)
                                : null;
                            Line crippleLine = topCrippleLine;
                            foreach (var seg in verticalSegments)
                            {
                                XYZ crossPoint =
                                    IntersectionUtils.GetCurvesIntersectionPoint(seg.ProfileCurve.GetLine(),
                                        crippleLine, null);
                                // Segments that do not cross the cripple line add no station.
                                if (crossPoint != null)
                                {
                                    points.Add(crossPoint);
                                }
                            }

                            crippleTopPlacementData.NeededCount = points.Count;
                            crippleTopPlacementData.Spacing = _frameManager.Frame.CommonWallFrameInfo.SPLM;
                        }
                        else
                        {
                            XYZ translation =
                                _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight *
                                crippleTopPlacementData.StartOffset;
                            // Example: StartOffset 0.2, Spacing 0.4, NeededCount 3 give stations
                            // 0.2, 0.6 and 1.0 from the line start along LeftToRight.
                            for (int p = 0; p < crippleTopPlacementData.NeededCount; p++)
                            {
                                if (p != 0)
                                {
                                    translation += _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight *
                                                   crippleTopPlacementData.Spacing;
                                }

                                points.Add(topCrippleLine.GetEndPoint(0) + translation);
                            }
                        }


                        // The group is bounded by the members in the slots just before and after
                        // it, so a brace item must sit between two members. In the first or last
                        // slot, the lookup throws and the item is skipped.
                        var brace1 =
                            (segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i - 1]
                                .GetBeam(
                                    _frameManager.FrameHost.Document) as FamilyInstance);
                        var brace2 =
                            (segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i + 1]
                                .GetBeam(
                                    _frameManager.FrameHost.Document) as FamilyInstance);
                        var startBoundaryLineBeamUid = new LineBeamAndSegmentUID(
                            LocationUtils.GetLocationCurveLineAsCopy(brace1),
                            brace1.UniqueId, brace1, StudType.INVALID);
                        var endBoundaryLineBeamUid = new LineBeamAndSegmentUID(
                            LocationUtils.GetLocationCurveLineAsCopy(brace2),
                            brace2.UniqueId, brace2, StudType.INVALID);

                        //Brace
                        BraceGroupUpdater braceGroupUpdater =
                            new BraceGroupUpdater(_frameManager.Frame, _frameManager.FrameHost, null, false);
                        BraceGroup braceGroup =
                            segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i]
                                .GetBraceGroup();
                        // Ensures the frame's bracing group manager exists before its settings are
                        // cloned for a new group.
                        _frameManager.Frame.InitBracingGroupManagerIfEmpty(_frameManager.Frame.GetDefaultFrameInfo());
                        // A group already stored on the slot is reused with its existing boundary.
                        // A new one starts from a copy of the frame's bracing settings, set to
                        // diagonals only, centred, fixed spacing and not built in place.
                        if (braceGroup == null)
                        {
                            braceGroup = new BraceGroup(
                                ObjectCopier.CloneXML(_frameManager.Frame.BracingGroupManager.Settings),
                                new BraceGroupBoundary(startBoundaryLineBeamUid, endBoundaryLineBeamUid));
                            braceGroup.Settings.AddBridgingNogging = false;
                            braceGroup.Settings.AddDiagonalBracing = true;
                            braceGroup.Settings.AddToSide = Bracing.Brace.BraceAddPossiton.ToCenter;
                            braceGroup.Settings.SpacingType = BraceGroupSpacingType.FixedSpacing;
                            braceGroup.Settings.BuildInPlace = false;
                        }

                        // The settings from here on are overwritten on every update. Offset is
                        // twice the definition's value.
                        braceGroup.Settings.AddLastDiagonal = false;
                        braceGroup.Settings.Offset = item.Item.JoinItemDefinition.DiagonalBraceGroupSettings
                                                         .Offset *
                                                     2d;
                        braceGroup.Settings.OffsetForTwoDiagonalBracesJoin = null;
                        // Diagonals step at half the cripple spacing; for example, cripples 0.6
                        // apart give a brace spacing of 0.3.
                        braceGroup.Settings.Spacing = crippleTopPlacementData.Spacing / 2;
                        braceGroup.Settings.TypeFamilyName = item.Symbol.Symbol.Family.Name;
                        braceGroup.Settings.TypeName = item.Symbol.Symbol.Name;
                        braceGroup.Settings.TypeUID = item.Symbol.Symbol.UniqueId;
                        braceGroup.Settings.Rotate180 = item.Item.JoinItemDefinition.Rotate180;
                        // The group's Rotate90 is the inverse of the definition's flag.
                        braceGroup.Settings.Rotate90 = !item.Item.JoinItemDefinition.Rotate90;
                        braceGroup.Settings.UseCoreData =
                            item.Item.JoinItemDefinition.TypeDefinition.IsDepthDefinedByExternalSources;
                        // startAdd and endAdd start as the gaps along LeftToRight from each end of
                        // the cripple line to the first and last station. points must not be
                        // empty, or points[0] throws and the item is skipped.
                        double startAdd = PointUtils.GetDistance(topCrippleLine.GetEndPoint(0),
                            points[0],
                            _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight,
                            0);
                        double endAdd = PointUtils.GetDistance(topCrippleLine.GetEndPoint(1),
                            points.Last(),
                            _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, 0);
                        // Signed distances along LeftToRight, and against it for the far end,
                        // between the ends of brace1's location curve and the cripple line ends.
                        // They widen the end gaps and feed the spacing below.
                        double distanceBetweenRefLineAndFrontEdgeOfFirstBrace =
                            PointUtils.GetDistanceInVerctorWithSign(
                                LocationUtils.GetLocationCurveCurve(brace1).GetEndPoint(
                                    0),
                                (topCrippleLine.GetEndPoint(0)),
                                _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight
                            );
                        double distanceBetweenRefLineAndFrontEdgeOfLastBrace =
                            PointUtils.GetDistanceInVerctorWithSign(
                                LocationUtils.GetLocationCurveCurve(brace1).GetEndPoint(
                                    1),
                                (topCrippleLine.GetEndPoint(1)),
                                _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight
                                    .Negate()
                            );
                        startAdd += distanceBetweenRefLineAndFrontEdgeOfFirstBrace;
                        endAdd += distanceBetweenRefLineAndFrontEdgeOfLastBrace;

                        // Both branches yield startAdd minus Spacing. With Spacing 0.3, a startAdd
                        // of 0.5 gives 0.2 and a startAdd of 0.2 gives -0.1.
                        if (startAdd > braceGroup.Settings.Spacing)
                        {
                            braceGroup.Settings.StartOffset = startAdd - braceGroup.Settings.Spacing;
                        }
                        else
                        {
                            braceGroup.Settings.StartOffset = -Math.Abs(startAdd - braceGroup.Settings.Spacing);
                        }

                        // Same rule at the end: endAdd minus Spacing, negative when the last gap
                        // is shorter than the spacing.
                        if (endAdd > braceGroup.Settings.Spacing)
                        {
                            braceGroup.Settings.EndOffset = endAdd - braceGroup.Settings.Spacing;
                        }
                        else
                        {
                            braceGroup.Settings.EndOffset = -Math.Abs(endAdd - braceGroup.Settings.Spacing);
                        }

                        // Start and end spacing add the definition's support offset to the same
                        // brace-to-cripple-line distances used above.
                        braceGroup.Settings.StartSpacing =
                            item.Item.JoinItemDefinition.DiagonalBraceGroupSettings.SupportOffset +
                            distanceBetweenRefLineAndFrontEdgeOfFirstBrace;
                        braceGroup.Settings.EndSpacing =
                            item.Item.JoinItemDefinition.DiagonalBraceGroupSettings.SupportOffset +
                            distanceBetweenRefLineAndFrontEdgeOfLastBrace;
                        // The opening id is set on the updater before building. The group is then
                        // stored back on slot i, so the next update finds and reuses it.
                        braceGroupUpdater.OpeningUid = openingUid;
                        braceGroupUpdater.UpdateBraceGroup(braceGroup);

                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i].SetBraceGroup(braceGroup);
                    }
                    else
                    {
                        //delete brace if exist
                        var exstBraceGrp = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i].GetBraceGroup();
                        // On a non-brace item, a group left from an earlier layout is removed: its
                        // beams are deleted and HeaderBracesInfo is cleared from the slot.
                        if (exstBraceGrp != null)
                        {
                            DocumentUtils.DeleteElements(exstBraceGrp.GetAllBeams(_frameManager.FrameHost.Document),
                                _frameManager.FrameHost.Document);
                            segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i]
                                .RemoveSetting(SettingsConstants.HeaderBracesInfo);
                        }
                    }
                }

                catch
                {
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Gets top cripple placement for the opening and a line through its cripple zone. The check
    /// length comes from TopCrippleUpdater when an opening is given, else from the manager. On any
    /// exception it returns null with a null line, and the caller's catch skips that brace item.
    /// </summary>
    CripplePlacementData GetTopCripplesData(out Line topCrippleLine,
        CrippleStudManager
            topCrippleManager, FrameOpening fOpening)
    {
        topCrippleLine = null;
        try
        {
            double topCheckLength = topCrippleManager.Length;
            if (fOpening != null)
            {
                topCheckLength = TopCrippleUpdater.GetTopCrippleLength(_frameManager.FrameHost.Document,
                    _frameManager.Frame, fOpening);
            }

            CripplePlacementData topCrippleData =
                topCrippleManager.GetCripplePlacementData(topCheckLength, _frameManager.Frame,
                    _frameManager.FrameHost.Document, fOpening, false, false);
            // End 0 of this line, the zone start, is the reference for station offsets and end
            // gaps in UpdateDiagonalBraces.
            topCrippleLine = LineUtils.NewLineBound(topCrippleData.GeomericInfo.CrippleZoneStartPoint,
                topCrippleData.GeomericInfo.CrippleZoneEndPoint);
            return topCrippleData;
        }
        catch
        {
        }

        return null;
    }
}
