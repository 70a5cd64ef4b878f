/*
 * Creates, updates and removes the bottom cripple beams of one opening in the model.
 * CreateUpdateBottomCrippleStuds collects placement data, the list to align with and the sill
 * line, then passes them to the detailed CreateUpdateBottomCrippleBySide. That method computes one
 * position per cripple and checks it against the sill or the zone. It then calls
 * CreateUpdateBottomCrippleBeam, which reuses, creates, deletes and registers the beam. Beams live
 * in the segment's FramingBeams slots by index, so slot i always belongs to cripple i. Both the
 * segment list and the overlay singleton are shared with OpeningUpdater.
 */
using System;
using System.Collections.Generic;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.WorkshopDrawings.Model;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom;

public partial class BottomCrippleUpdater : CrippleUpdaterBase, IBottomCrippleUpdater
{
    /// <summary>
    /// This family type is used both for new beams and when reassigning the location of existing
    /// ones.
    /// </summary>
    private readonly FamilySymbol _bottomCripleSymbol;

    private BottomCrippleUpdater(
        List<VerticalFrameSegment> topCripplesFroBottomCrippleAlign, 
        List<VerticalFrameSegment> verticalSegmenstForCripples, 
        FramingHost frameHost, TotalFrame frame, 
        FrameOpening fOpening, 
        IProfileIntersectionProvider intersectManager, 
        Level frameHostLevel, 
        FamilySymbol bottomCripleSymbol)
        : base(topCripplesFroBottomCrippleAlign, verticalSegmenstForCripples, frameHost, frame, fOpening, intersectManager, frameHostLevel)
    {
        _bottomCripleSymbol = bottomCripleSymbol;
    }

    /// <summary>
    /// Hands the constructor the static lists held by OpeningUpdater, so every updater built here
    /// starts from the same shared lists.
    /// </summary>
    public static BottomCrippleUpdater GetBottomCrippleUpdater(FramingHost frameHost, TotalFrame frame,
        FrameOpening fOpening, IProfileIntersectionProvider intersectManager, Level frameHostLevel, FamilySymbol bottomCripleSymbol)
    {
        return new BottomCrippleUpdater(OpeningUpdater._topCripplesFroBottomCrippleAllign,
            OpeningUpdater._verticalSegmenstForCripples, 
            frameHost, 
            frame,
            fOpening,
            intersectManager, frameHostLevel,
            bottomCripleSymbol);
    }

    /// <summary>
    /// Does nothing unless the opening has a bottom cripple manager. Cripples are placed along that
    /// manager's left segment, and any exception thrown during the update is swallowed.
    /// </summary>
    public void CreateUpdateBottomCrippleStuds(bool headerFrameExists)
    {
        try
        {
            if (_fOpening?.BottomCrippleStudsManager != null)
            {
                var segment = _fOpening.BottomCrippleStudsManager.GetLeftSegment();
                var pushVector = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                // This length serves only as the offset for GetCripplePlacementData. The layout
                // method computes its own initial offset.
                var initialOffset = TopCrippleUpdater.GetTopCrippleLength(_doc, _frame, _fOpening);
                
                var autoAllignCripplesWithStuds = _frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value;
                
                var verticalSegments = _verticalSegmenstForCripples;
                
                var calc = (_fOpening.BottomCrippleStudsManager.AlignBottomCripplesWithTopCripples
                        ? _fOpening.TopCrippleStudsManager
                        : _fOpening.BottomCrippleStudsManager)
                    .GetCripplePlacementData(initialOffset, _frame, _doc, _fOpening, true, false);

                
                // If stud alignment is off but top cripples are allowed, the bottom cripples align
                // with the top cripples, which forces alignment on.
                if (!autoAllignCripplesWithStuds && IsTopCripplesAllowed(_fOpening, headerFrameExists))
                {
                    verticalSegments = TopCripplesFroBottomCrippleAlign;
                    autoAllignCripplesWithStuds = true;
                }

                var frame = _frame;

                
                
                // pushVector and the direction passed here are the same start-to-end vector.
                CreateUpdateBottomCrippleBySide(
                    _fOpening.BottomCrippleStudsManager,
                    segment,
                    new SharedSegmentAndSill(_fOpening, _doc, frame),
                    _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                    calc,
                    pushVector,
                    verticalSegments,
                    autoAllignCripplesWithStuds,
                    _fOpening.OpeningInfo.OpeningUID,
                    _frame.CommonWallFrameInfo.FrameV.BottomToTop,
                    _fOpening.GetBottomOffset(true),
                    CustomSillFramer.GetSillLine(_fOpening, _frame, _doc));

            }
        }
        catch {
        }
    }

    public void CreateUpdateBottomCrippleBySide(
        CripplePlacementData placementData,
        Line sillLine,
        bool updatingJoinedOpening = false)
    {
    }

    /// <summary>
    /// Places NeededCount cripples along segment: stepped by spacing, or at the crossings of
    /// verticalSegments when useVerticalSegments is set. It returns early when the segment has no
    /// profile curve or any of its beams is locked. Any exception ends the whole pass, so positions
    /// not yet reached are left as they were.
    /// </summary>
    public void CreateUpdateBottomCrippleBySide(
        CrippleStudManager bottomCrippleStudsManager,
        VerticalFrameSegment segment,
        SharedSegmentAndSill openingSill,
        XYZ startToEndDirection,
        CripplePlacementData placementData,
        XYZ pushVector,
        List<VerticalFrameSegment> verticalSegments,
        bool useVerticalSegments,
        string openingUid,
        XYZ frameBottomToTopVector,
        double offset,
        Line sillLine,
        bool updatingJoinedOpening = false)
    {
        try
        {
            if (segment?.ProfileCurve == null) 
                return;

            if (segment.ProfileCurve.IsAnyBeamLocked(_doc))
            {
                return;
            }

            // The cripple zone starts this far back from the segment start, against pushVector.
            // The transom thickness output is not used.
            var initialOffset = 0.0;

            {
                initialOffset =
                    TopCrippleSegmentsCalculator.
                        GetTopCrippleInitialOffset(_fOpening, _frame, _doc, FrameSide.Left, out var transomThickness);
            }

            // Stays zero, so originalStart and originalEnd below are exactly the start and end of
            // the zone.
            var bottomCrippleLength = 0.0;


            var pointProjectionsOnBlockingFrameLine = new List<XYZ>();
            // Unless IsUseFixedNumberAndZero holds, alignment overrides the start offset and the
            // count. NeededCount becomes the number of crossings, kept in list order.
            if (useVerticalSegments && !placementData.IsUseFixedNumberAndZero())
            {
                placementData.StartOffset = 0;
                var startPointOnBoud = segment.ProfileCurve
                    .GetStartPoint() + pushVector.Negate() * initialOffset;
                var lineByCrippleZone = LineUtils.NewLineBound(startPointOnBoud, startPointOnBoud + pushVector * placementData.Length);

                if (sillLine !=null)
                {
                    lineByCrippleZone = ProjectionUtils.LineProjectationOnPlane(Plane.CreateByNormalAndOrigin(_frame.CommonWallFrameInfo.FrameV.Normal, startPointOnBoud),
                        sillLine);
                }

                // Removes the non-perpendicular entries from the list passed in, which may be one
                // of the shared lists.
                verticalSegments
                    .RemoveAll(x => !VectorUtils.IsVectorsPerpendicular(startToEndDirection, VectorUtils.GetVectorOfCurve(x.ProfileCurve.GetLine())));

                foreach (var studSegment in verticalSegments)
                {
                    try
                    {
                        var pointProjectionsOnNotCornerStudSegment = 
                            IntersectionUtils.GetCurvesIntersectionPoint(LineUtils.MakeLineUnbound(studSegment.ProfileCurve.GetLine()), lineByCrippleZone);

                        if (pointProjectionsOnNotCornerStudSegment != null)
                        {
                            pointProjectionsOnBlockingFrameLine.Add(pointProjectionsOnNotCornerStudSegment);
                        }
                    }catch {
                    }
                }
                placementData.NeededCount = pointProjectionsOnBlockingFrameLine.Count;
            }

            // The first position is offset by StartOffset forward and initialOffset back. For
            // example, 0.3 and 0.1 give 0.2 along pushVector.
            var start = pushVector * placementData.StartOffset + pushVector.Negate() * initialOffset;

            var pointStart = segment.ProfileCurve.GetStartPoint();
            var pointEnd = segment.ProfileCurve.GetEndPoint();


            var totalCounter = 0;


            
            // Runs after NeededCount is final, because the loop reads FramingBeams slots by index
            // up to NeededCount - 1.
            CrippleUpdaterBase.AddRemoveCrippleFramingBeams(placementData.NeededCount, _fOpening, segment, _doc);


var originalStart = pointStart.Add(start) + pushVector * bottomCrippleLength;
var originalEnd = pointStart.Add(start) + pushVector * placementData.Length - pushVector * bottomCrippleLength;
// Returns true when a position must be dropped. With a sill line, that means outside the sill's
// ends. Without one, it happens only under alignment, for points behind the zone start or past the
// zone end along pushVector.
Predicate<XYZ> outOfBoundary = (XYZ end) =>
{
    if (sillLine != null)
    {
        // Each plane sits at one sill end with its normal facing the other end, so the space
        // between the two planes is the sill's extent.
        var bounds = new TwoBoundingPlanes(Plane.CreateByNormalAndOrigin(sillLine.Direction,
                sillLine.GetEndPoint(0)),
            Plane.CreateByNormalAndOrigin(sillLine.Direction.Negate(),
                sillLine.GetEndPoint(1)));
        return !bounds.IsPointBetweenBounds(end, true);
    }

    return useVerticalSegments && (pushVector.DotProduct(originalStart.GetVector(end)) < 0 || pushVector.DotProduct(originalEnd.GetVector(end)) > 0);
};

// totalCounter is increased once on each path through the loop, so it always equals i.
for (var i = 0; i < placementData.NeededCount; i++)
        {
            if (i != 0)
            {
                start += pushVector * placementData.Spacing;
            }

            var startPoint = pointStart.Add(start);
            var endPoint = pointEnd.Add(start);

            if (useVerticalSegments)
            {
                // Under alignment, both points collapse to the crossing, and the stepped points
                // above are discarded.
                startPoint = pointProjectionsOnBlockingFrameLine[i];
                endPoint = pointProjectionsOnBlockingFrameLine[i];
            }

            var topFlange = 0.0;
            var bottomFlange = 0.0;
            // The call may move endPoint and sets both flange widths. The boundary test then uses
            // the moved endPoint.
            var bottomCrippleLine = GetBottomCrippleInsertLine(segment, openingSill, openingUid, frameBottomToTopVector, offset, totalCounter,
                startPoint, ref bottomFlange, ref endPoint, ref topFlange, out var pointAndElement);

            // While a joined opening is being updated, nothing is dropped for lying out of bounds.
            if (outOfBoundary(endPoint) && !updatingJoinedOpening)
            {
                totalCounter++;
                // Deletes whatever beams are held in slot i for this dropped position.
                segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams[i]?.RemoveAll(_doc);
                continue;
            }
            // Clears the SideCutOutCripple setting on the slot before the beam is placed again.
            segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter]
                .RemoveSetting("SideCutOutCripple");
            CreateUpdateBottomCrippleBeam(
                /*CrippleStudManager*/ bottomCrippleStudsManager,
                /*VerticalFrameSegment*/ segment,
                /*SharedSegmentAndSill*/ openingSill,
                /*XYZ*/ startToEndDirection,
                /*string*/ openingUid,
                /*int*/ totalCounter,
                /*Line*/ bottomCrippleLine,
                /*double*/ topFlange,
                /*double*/ bottomFlange);
            totalCounter++;
        }
        }
        catch {
        }
    }

    /// <summary>
    /// Makes slot totalCounter of the segment match insertLine, either by moving the existing beam
    /// or by creating one, and returns the beam. It returns null when the cripple is too short or
    /// the overlay rejects it. customRotate, when given, replaces the default rotation.
    /// </summary>
    public Element CreateUpdateBottomCrippleBeam(
        CrippleStudManager bottomCrippleStudsManager,
        VerticalFrameSegment segment,
        SharedSegmentAndSill openingSill,
        XYZ startToEndDirection,
        string openingUid,
        int totalCounter,
        Line insertLine,
        double topFlange,
        double bottomFlange,
        Action<FamilyInstance, FramingBeam> customRotate = null)
    {
        var element = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].GetBeam(_doc);
        // A locked beam, or one removed by its delete setting, is returned untouched. It is
        // neither moved nor registered with the overlay.
        if (BeamCreator.IsBeamLocked(element) ||
            DeleteStudService.DeleteStudIfHasDeleteSetting(segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter], _doc, segment.ProfileCurve))
        {
                    
            return element;
        }

        insertLine =
            MoveStudService.MoveStudLineIfHasSettings(insertLine, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter], _frame.CommonWallFrameInfo.FrameV.LeftToRight);

        // The usable length leaves out half of each flange. A 2.0 line with flanges 0.1 and 0.2
        // gives 1.85.
        var curveBeamLenth = CurveUtils.GetLength(insertLine) - topFlange / 2 - bottomFlange / 2;

        var isDecorShort = curveBeamLenth <
                           _frame.CommonWallFrameInfo.ToolsSettings
                               .GetMinimalDistanceWithDeleteSetting(StudType.BottomCripleStud);
        // The beam is kept only if the overlay manager accepts it at this line and it is not
        // shorter than the minimum distance for bottom cripples.
        var canAddElement = OpeningUpdater.OverlayManagerSingelton.CanAddElement(insertLine, _bottomCripleSymbol, null, StudType.BottomCripleStud, openingUid,
            _frame.Get180()) && !isDecorShort;
        if (canAddElement)
        {
            var dissallowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
            // An existing beam keeps its identity and only gets the new location curve. A new beam
            // replaces the slot entry, built from the old entry.
            if (element != null)
            {
                UtilsWallPlus.AssignLocationCurve(element, insertLine, _bottomCripleSymbol, segment.ProfileCurve.FramingBeamsMngr, dissallowJoins);
            }
            else
            {
                element = BeamCreator.CreateBeam(
                    _frame.GetCreateBeamData(),
                    _frameHost.UniqueId,
                    _doc,
                    _bottomCripleSymbol,
                    _frameHostLevel,
                    insertLine,
                    dissallowJoins,
                    createOnly: false,
                    openingUid,
                    isUse3dPoints: false);

                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter] = new FramingBeam(element, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter]);
            }


            if (element != null)
            {
                BeamCreator.SetCenterAndOtherCommonParameters(element,
                    _frame.GetCreateBeamData(), moveToWallTopDist:false);

                if (customRotate == null)
                {
                    // Rotate180First from the bottom cripple manager is passed on as the rotation
                    // choice for this beam.
                    CommonTypeInfoBase.RotateBeamRevit(
                        _frame.GetCreateBeamData(),
                        element as FamilyInstance,
                        startToEndDirection,
                        bottomCrippleStudsManager.Rotate180First,
                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter]);
                }
                else
                {
                    customRotate.Invoke(element as FamilyInstance, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter]);
                    
                }

                BeamCreator.SetRoofSlope(element, segment, _frame, ExtendEndsData.GetDefault(), includeRoundingRoofSlopes:true);

                OpeningUpdater.SetTopSlopeAndFlangeForBottomOpening(openingSill, element, 
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter], _frame);
            }
        }
        else
        {
            // A rejected or too short cripple loses any existing beam, and the method then returns
            // null.
            DocumentUtils.DeleteElement(element);
            element = null;
        }

        {
            if (element != null)
            {
                // The segment's TMP_TAG is passed along, so a calculator's protection tag reaches
                // the overlay manager.
                OpeningUpdater.OverlayManagerSingelton.Add(element,
                    StudType.BottomCripleStud,
                    openingUid,
                    segment.TMP_TAG);
                // Beams shorter than MinimalBottomCripleCutLength are kept but also added to the
                // mark-out list.
                if (curveBeamLenth < _frame.CommonWallFrameInfo.ToolsSettings
                        .MinimalBottomCripleCutLength)
                {
                    OpeningUpdater.OverlayManagerSingelton.AddElementToMarkOut(element);
                }
            }
        }

        return element;
    }

    /// <summary>
    /// True when the top of the opening is valid or a header frame exists.
    /// </summary>
    public static bool IsTopCripplesAllowed(FrameOpening fOpening, bool headerFrameExists)
    {
        return fOpening.OpeningInfo.IsTopValid || headerFrameExists;
    }

    /// <summary>
    /// Returns the segment's profile line shifted to the first cripple position. This uses the same
    /// StartOffset and initialOffset formula as the layout loop, and Spacing is never applied.
    /// </summary>
    public Line GetJoinedOpeningBottomCripleHorizontalLine(
        VerticalFrameSegment segment, 
        CripplePlacementData placementData,
        XYZ pushVector,
        double initialOffset = 0)
    {

        var start = pushVector * placementData.StartOffset + pushVector.Negate() * initialOffset;

        var start_Point = segment.ProfileCurve.GetStartPoint();
        var end_Point = segment.ProfileCurve.GetEndPoint();
        
        var startPoint = start_Point.Add(start);
        var endPoint = end_Point.Add(start);

        return LineUtils.NewLine(startPoint, endPoint);
    }
}
