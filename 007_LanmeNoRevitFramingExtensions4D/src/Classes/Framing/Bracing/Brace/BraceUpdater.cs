/*
 * Re-fits the existing diagonal brace beams of a wall frame after the frame has changed.
 * UpdateBracing walks the frame's brace list and hands each entry to UpdateBraceSegment. That
 * method finds the corner beams at both ends, intersects their projected lines to get new end
 * points, applies offsets and stores the result as the brace's profile line. It then re-assigns
 * geometry, type and parameters to each unlocked beam of the brace. When the picked beams, corner
 * beams or line cannot be found, or the line crosses a forbidden opening, it sets deleteBrace and
 * the caller removes the beams and the list entry. The public static helpers set side offset,
 * insert side, rotation, attachment data, slope angles and neighbouring plate IDs, and most steps
 * swallow their own exceptions so one failing step does not abort the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using FamilyInstance = Autodesk.Revit.DB.FamilyInstance;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;

/// <summary>
/// Keeps the framing manager and its host document for the instance methods, which use them for
/// beam lookup, symbol choice and regeneration; the static members work only from their arguments.
/// </summary>
public class BraceUpdater
{
    private readonly WallFramingManager _framingManager;
    private readonly Document _doc;

    public BraceUpdater(WallFramingManager framingManager)
    {
        _framingManager = framingManager;
        // The document is read once here, so the manager must already have a FrameHost with a
        // document when the updater is built.
        _doc = _framingManager.FrameHost.Document;
    }

    /// <summary>
    /// Walks the list from the last index down, so RemoveAt(i) only shifts entries already visited;
    /// with three braces, deleting index 2 leaves indexes 1 and 0 valid. Any exception ends the
    /// loop silently, leaving the braces not yet visited unchanged.
    /// </summary>
    public void UpdateBracing(TotalFrame frame, List<OrientedXYZBox> openingBoxes)
    {
        try
        {
            if (frame.BracingManager.Braces != null!)
                for (var i = frame.BracingManager.Braces.Count - 1; i >= 0; i--)
                {
                    var braceSegment = frame.BracingManager.Braces[i];
                    // A true result means the user cancelled the progress window, so the whole
                    // update stops and earlier-indexed braces are left as they were.
                    if (UpdateBraceSegment(braceSegment, frame, openingBoxes, out var deleteBrace))
                        return;
                    if (deleteBrace)
                    {
                        // The beams are removed from the document while the segment is still
                        // reachable, and only then is its list entry dropped.
                        braceSegment.RemoveAllBeams(_doc);
                        frame.BracingManager.Braces.RemoveAt(i);
                    }
                }
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Returns true only on user cancellation; every other outcome returns false, and deleteBrace
    /// tells the caller whether to remove the brace. An exception thrown before deleteBrace is set
    /// returns false with deleteBrace still false, so the brace is kept.
    /// </summary>
    public bool UpdateBraceSegment(DiagonalFrameSegment braceSegment, TotalFrame frame,
        List<OrientedXYZBox> openingBoxes, out bool deleteBrace)
    {
        deleteBrace = false;
        try
        {
            // The settings come from the frame for this segment, while the flags checked below
            // (support, corner) are read from the segment's own BracingSettings.
            var bracingSettings = braceSegment.GetBraceSettings(frame);
            var frameVectors = frame.CommonWallFrameInfo.FrameV;
            // refDir starts as the frame's left-to-right vector and is replaced for frame-support
            // braces, where the support plane defines its own direction.
            var refDir = frameVectors.LeftToRight;
            // All beams of this brace are fetched up front; if the result is null, the line is
            // still recomputed and stored but no beam is changed.
            var allBeams = braceSegment.GetAllBeams(_doc);

            //If user delete some upper or lower beams we remove brace in order to get proper update
            if (braceSegment.StartInfo?.PickedSegment == null ||
                string.IsNullOrWhiteSpace(braceSegment.StartInfo.PickedSegment.SegmentBeamUID) ||
                braceSegment.StartInfo.ClosestIntersectingSegment == null ||
                string.IsNullOrWhiteSpace(braceSegment.StartInfo.ClosestIntersectingSegment.SegmentBeamUID) ||
                braceSegment.EndInfo?.PickedSegment == null ||
                string.IsNullOrWhiteSpace(braceSegment.EndInfo.PickedSegment.SegmentBeamUID) ||
                braceSegment.EndInfo.ClosestIntersectingSegment == null ||
                string.IsNullOrWhiteSpace(braceSegment.EndInfo.ClosestIntersectingSegment.SegmentBeamUID))
            {
                deleteBrace = true;
                return false;
            }


            FamilyInstance? startBeamH = default;
            FamilyInstance? startBeamV = default;
            FamilyInstance? endBeamH = default;
            FamilyInstance? endBeamV = default;
            // The end corner beams are only looked up when both start corner beams were found;
            // otherwise they stay null and the check below flags the brace for deletion.
            braceSegment.StartInfo.GetCornerBeams(_doc, out startBeamV, out startBeamH);
            if (startBeamH != null! && startBeamV != null!) braceSegment.EndInfo.GetCornerBeams(_doc, out endBeamV, out endBeamH);

            if (startBeamH == null! || startBeamV == null! || endBeamH == null! || endBeamV == null!)
            {
                deleteBrace = true;
                return false;
            }


            //Start Point
            XYZ? startPoint;
            XYZ? endPoint;
            
            // Frame-support braces work in a plane built from the start horizontal and end
            // vertical beam curves, and the helper may replace the local vectors by ref, so refDir
            // is re-read afterwards and later angle and parameter steps use the adjusted vectors.
            if (braceSegment.BracingSettings.IsFrameSupportBrace)
            {
                frameVectors = new FrameVectors(frameVectors);

                var supportSegmentPlane =
                    FrameSupportBraceCreator.GetSupportPlaneAndFakeLeftDirection(
                        startBeamH.GetLocationCurveCurve(),
                        endBeamV.GetLocationCurveCurve(),
                        ref frameVectors);

                refDir = frameVectors.LeftToRight;
                
                // Both end points are set to the one intersection of the start vertical and start
                // horizontal beam lines, made unbound and projected onto the support plane; any
                // separation between start and end then comes from ApplyBraceOffsetsForSupports,
                // which receives them by ref.
                startPoint = endPoint = CurveUtils.MakeUnbound(startBeamV.GetLocationCurveLineAsCopy())
                    .CurveProjectionOnPlane(supportSegmentPlane)
                    .GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(startBeamH.GetLocationCurveLineAsCopy())
                        .CurveProjectionOnPlane(supportSegmentPlane));
            }
            else
            {
                // Each beam line is lengthened by this amount at both ends before intersecting, so
                // two bounded lines that stop slightly short of each other still meet on the datum
                // plane.
                const double extendLimitOnStudZ = 0.05;

                // Corner braces intersect the horizontal curves taken from each corner beam, not
                // the beams' own location lines; each end uses its own vertical and horizontal
                // pair.
                if (braceSegment.BracingSettings.IsCornerBrace)
                {
                    startPoint = _framingManager.DatumPlane
                        .LineProjectationOnPlane((IntersectingVerticalElementsProvider.GetHorizontalCurve(startBeamV) as Line)
                            .LengthenLine(extendLimitOnStudZ, extendLimitOnStudZ))
                        .GetCurvesIntersectionPoint(_framingManager.DatumPlane
                            .LineProjectationOnPlane((IntersectingVerticalElementsProvider
                                .GetHorizontalCurve(startBeamH) as Line)
                                .LengthenLine(extendLimitOnStudZ, extendLimitOnStudZ)));
                    endPoint = _framingManager.DatumPlane
                        .LineProjectationOnPlane((IntersectingVerticalElementsProvider.GetHorizontalCurve(endBeamV) as Line)
                            .LengthenLine(extendLimitOnStudZ, extendLimitOnStudZ))
                        .GetCurvesIntersectionPoint(_framingManager.DatumPlane
                            .LineProjectationOnPlane((IntersectingVerticalElementsProvider.GetHorizontalCurve(endBeamH) as Line)
                                .LengthenLine(extendLimitOnStudZ, extendLimitOnStudZ)));
                }
                else
                {
                    // For ordinary braces, each end point is the intersection of copies of the
                    // vertical and horizontal corner beam location lines, lengthened and projected
                    // onto the manager's datum plane.
                    startPoint = _framingManager.DatumPlane
                        .LineProjectationOnPlane(
                            startBeamV.GetLocationCurveLineAsCopy().LengthenLine(extendLimitOnStudZ, extendLimitOnStudZ))
                        .GetCurvesIntersectionPoint(_framingManager.DatumPlane
                            .LineProjectationOnPlane(
                                startBeamH.GetLocationCurveLineAsCopy().LengthenLine(extendLimitOnStudZ,
                                    extendLimitOnStudZ)));
                    endPoint = _framingManager.DatumPlane
                        .LineProjectationOnPlane(
                            endBeamV.GetLocationCurveLineAsCopy().LengthenLine(extendLimitOnStudZ, extendLimitOnStudZ))
                        .GetCurvesIntersectionPoint(_framingManager.DatumPlane
                            .LineProjectationOnPlane(
                                endBeamH.GetLocationCurveLineAsCopy().LengthenLine(extendLimitOnStudZ,
                                    extendLimitOnStudZ)));
                }
            }
            
            
            Line newLine = null;
            // If either intersection is missing, newLine stays null and the brace is flagged for
            // deletion in the final else branch.
            if (startPoint != null! && endPoint != null!)
            {
                if (braceSegment.BracingSettings.IsFrameSupportBrace)
                {
                    // The direction from start to end and its flattened 2D form feed the offset
                    // helper, which moves both points by ref according to the end infos, corner
                    // beam curves, settings and draw direction.
                    var leftDir = VectorUtils.GetVector(startPoint, endPoint);
                    var flatBraceDirection = VectorUtils.Get2DVector(leftDir);
                    
                    BracingManager.ApplyBraceOffsetsForSupports(frame,leftDir, flatBraceDirection, braceSegment.StartInfo,
                        braceSegment.EndInfo, ref startPoint, ref endPoint, 
                        startBeamV.GetLocationCurveCurve(),
                        startBeamH.GetLocationCurveCurve(),
                        endBeamV.GetLocationCurveCurve(),
                        endBeamH.GetLocationCurveCurve(),
                        bracingSettings,
                        braceSegment.BraceDrawDirectionIsFromTopToBottom);
                }
                else
                {
                    var leftDir = VectorUtils.GetVector(startPoint, endPoint);
                    var flatBraceDirection = VectorUtils.Get2DVector(leftDir);
                    BracingManager.ApplyBraceOffsets(frame, leftDir, flatBraceDirection, braceSegment.StartInfo,
                        braceSegment.EndInfo, ref startPoint, ref endPoint, startBeamV,
                        startBeamH, endBeamV, endBeamH, bracingSettings, braceSegment.BraceDrawDirectionIsFromTopToBottom);
                }

                // Except for corner braces, the points are swapped when the start lies higher;
                // with start Z 3 and end Z 0 the line runs from the end point to the start point.
                newLine = LineUtils.NewLineBound(startPoint, endPoint);
                if (startPoint.Z > endPoint.Z && !bracingSettings.IsCornerBrace)
                    newLine = LineUtils.NewLineBound(endPoint, startPoint); // always from bottom to top                                   

                // The stored profile curve is what each beam is later assigned through GetLine, so
                // the beams follow this line and not the local points.
                braceSegment.ProfileCurve.SetCurve(newLine);
            }


            if (allBeams != null! && newLine != null!)
            {
                //We dont create brace where created profile curve intersect opening
                if (openingBoxes != null! && openingBoxes.Count > 0 &&
                    !frame.CommonWallFrameInfo.ToolsSettings.AllowBraceAnOpeningIntersection &&
                    openingBoxes.Any(x => x.IsIntersecting(newLine, true)))
                {
                    deleteBrace = true;
                    return false;
                }

                foreach (var brace in allBeams)
                {
                    //if user modified the element
                    if (BeamCreator.IsBeamLocked(brace)) continue;

                    // The framing symbol is chosen for the manager's current layer width and
                    // compared with each beam's type below.
                    var attachesToSymbol =
                        bracingSettings.GetFramingSymbol(_doc, _framingManager.CurrentLayerWidth, false, false);

                    // Cancellation returns true straight away, so beams already processed keep
                    // their new state and the remaining ones are skipped.
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    brace.AssignLocationCurve(braceSegment.ProfileCurve.GetLine(), attachesToSymbol, braceSegment.ProfileCurve.FramingBeamsMngr,
                        frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);

                    // ChangeTypeId takes its element by ref, and a foreach iteration variable
                    // cannot be passed by ref, so a separate Element variable is handed over
                    // instead.
                    Element elementInfo = brace;

                    if (brace.Symbol.Id != attachesToSymbol.Id)
                        ElementInfoUtils.ChangeTypeId(ref elementInfo, attachesToSymbol.Id);

                    brace.SetCenterAndOtherCommonParameters(
                        frame.GetCreateBeamData(), false, null
                    );

                    // The document is regenerated after the location, type and common parameters
                    // change, so the following start and end data steps read updated geometry.
                    brace.Document.RegenerateDocument();

                    brace.ResetBraceInsertLeftRightParameter();

                    SetBraceStartEndData(braceSegment, brace, startBeamH, startBeamV, endBeamH,
                        endBeamV, frame);

                    //here we set extensions, offset to center start ....
                    brace.Document.RegenerateDocument();
                    
                    // The vertical stud symbol, not the brace symbol, supplies the stud depth used
                    // for the side offset.
                    SetLeftRightAndSideOffsetAndRotate(brace, braceSegment, frame, _framingManager.FramingSymbols.VerticalStudSymbol.Symbol, bracingSettings);

                    try
                    {
                        // Coping runs in its own try block, so a failure here still lets the
                        // slope, plate and parameter steps below run.
                        var trimSearchDistance = frame.CommonWallFrameInfo.ToolsSettings.CopingDistance;
                        var allCutBeams = frame.GetCutOpeningNoggingBeams(_doc);
                        var allBracingBeams = frame.GetBracingBeams(_doc);
                        TotalFrameCutUtils.CopeBracingWithSearch(_doc, brace,
                            trimSearchDistance, PlateFrameExtensionUtils.GetCutOnEndsSearchDistance(frame, false),
                            bracingSettings, frame, allCutBeams, allBracingBeams
                        );
                    }
                    catch
                    {
                    }


                    try
                    {
                        // The slope is the minimum angle between the brace and refDir; values
                        // equal to pi or pi/2 are stored as 0, and the sign is flipped when the
                        // brace points against refDir, so 0.785 with a negative dot product is
                        // stored as -0.785.
                        var location = newLine.GetVectorOfCurve();
                        var angle = AngleUtils.GetMinAngle(location, refDir);
                        if (Utilities.DoubleUtilities.IsDoublesEqual(angle, Math.PI) ||
                            Utilities.DoubleUtilities.IsDoublesEqual(angle, Math.PI * 0.5))
                            angle = 0;
                        try
                        {
                            {
                                if (refDir.DotProduct(location) < 0)
                                    angle = -angle;
                            }
                        }
                        catch
                        {
                        }

                        brace.SetParameterValue(GLOBAL_PARAMETERS.ROOF_SLOPE, angle);
                    }
                    catch
                    {
                    }


                    //Find side segment were brace ends
                    //Set brace parameters
                    FindLeftRightPlatesForBrace(frame, braceSegment, _doc);

                    // The frame vectors passed here are the adjusted ones for frame-support
                    // braces.
                    UpdateBraceParameters(brace, braceSegment, frame, frameVectors);

                    // The bottom slope comes from the start beam of the picked type, and the top
                    // slope from the end beam of its picked type.
                    if (braceSegment.StartInfo.PickedSegmentType == BracePickedType.Horizontal)
                        SetBracingBottomSlope(brace, startBeamH, frame);
                    else
                        SetBracingBottomSlope(brace, startBeamV, frame);
                    if (braceSegment.EndInfo.PickedSegmentType == BracePickedType.Horizontal)
                        SetBracingTopSlope(brace, endBeamH, frame);
                    else
                        SetBracingTopSlope(brace, endBeamV, frame);

                    // Parameters are first copied from the vertical stud symbol and then from the
                    // beam joined at the start, so the joined beam's values are applied last.
                    NoggingUpdaterUtils.CopyParameters(_framingManager.FramingSymbols.VerticalStudSymbol.Symbol, null, brace);
                    if (braceSegment.StartInfo.PickedSegmentType == BracePickedType.Horizontal)
                        NoggingUpdaterUtils.CopyParameterFromJoinedElement(brace, startBeamH);
                    else
                        NoggingUpdaterUtils.CopyParameterFromJoinedElement(brace, startBeamV);

                    //Must be at the end because revit resets
                    //To be done after set all properties
                    BeamCreator.SetBuildInPlace(brace, bracingSettings.BuildInPlace);
                }
            }
            else
            {
                // Reached when no line could be built, so the caller deletes the brace.
                deleteBrace = true;
            }
        }
        catch
        {
        }

        return false;
    }

    /// <summary>
    /// Decides the insert side and rotation from the brace direction. isLeft is inverted for
    /// top-to-bottom braces and forced true for corner braces, and the direction is negated when an
    /// end sits on an offset vertical stud. That same condition also selects the rotation call that
    /// passes an inverted Rotate180.
    /// </summary>
    public static void SetLeftRightAndSideOffsetAndRotate(FamilyInstance bracing, DiagonalFrameSegment braceSegment, TotalFrame frame, FamilySymbol attachesToSymbol, BracingInfo bracingSettings)
    {
        var leftDir = frame.CommonWallFrameInfo.FrameV.LeftToRight;
        var dir = VectorUtils.GetVectorOfCurve(bracing.GetLocationCurveCurve());
        var isLeft = leftDir.IsVectorPointingToSide(
            dir); //taking left direction relative to the wall as function asking is direction is to left

        if (braceSegment.BraceDrawDirectionIsFromTopToBottom)
            isLeft = !isLeft;
        if (bracingSettings.IsCornerBrace)
            isLeft = true;
        
        // The negated BraceUtils check is combined with the stud test, so both must hold before
        // the reversed logic applies.
        var isAnyEndPointConnectedToVerticalStud = IsAnyBraceEndPointConnectedToVerticalStud(braceSegment, frame) &&
                                                   !BraceUtils.RotateBracesInFloorRoofSimmilarLogicAsWall();
        if (isAnyEndPointConnectedToVerticalStud)
            dir = dir.Negate(); //do reverse logic as in wall brace vertically


        // The insert side uses the possibly negated direction, while isLeft was taken from the
        // original direction before that negation.
        BraceUtils.SetBraceInsertLeftRight(bracing, braceSegment.GetBraceSettings(frame).AddToSide,
            dir, leftDir);

        
        SetSideOffset(bracing, braceSegment, attachesToSymbol, frame);
        // Rotation and the rotation flags share one try block, so if rotation throws, the 180 and
        // 90 flags are not written.
        try
        {

            if (isAnyEndPointConnectedToVerticalStud)
            {
                // When the brace meets an offset vertical stud, Rotate180 is passed inverted;
                // otherwise the overload without that argument is used.
                bracingSettings.RotateBeamByParameterBrace(bracing, isLeft, frame.CommonWallFrameInfo.FrameV,
                    !bracingSettings.Rotate180, frame.GetCreateBeamData());
            }
            else
            {
                bracingSettings.RotateBeamByParameterBrace(bracing, isLeft, frame.CommonWallFrameInfo.FrameV,
                    frame.GetCreateBeamData());
            }


            // The stored flags take the raw settings values even when the rotation above used the
            // inverted Rotate180.
            BeamCreator.SetIsRotated180(bracing, bracingSettings.Rotate180);
            BeamCreator.SetIsRotatedWhenByDefaultElementIsRotated90(bracing, bracingSettings.Rotate90);
        }
        catch
        {
        }

    }
    
    /// <summary>
    /// Returns true only when either end was picked on a vertical segment, the wood tool is active
    /// and the vertical offset is not zero; for example, a vertical start with offset 0 returns
    /// false.
    /// </summary>
    private static bool IsAnyBraceEndPointConnectedToVerticalStud(DiagonalFrameSegment braceSegment,
        TotalFrame totalWallFrame)
    {
        if (braceSegment.StartInfo.PickedSegmentType == BracePickedType.Vertical ||
            braceSegment.EndInfo.PickedSegmentType == BracePickedType.Vertical)
            if (GLOBAL_STATE.IsWoodTool())
                return !braceSegment.GetBraceSettings(totalWallFrame).VerticalOffset.IsZero();

        return false;
    }


    /// <summary>
    /// A horizontal pick attaches that end to the horizontal corner beam, and a vertical pick to
    /// the vertical one as bottom or top data.
    /// </summary>
    public static void SetBraceStartEndData(DiagonalFrameSegment braceSegment, FamilyInstance bracing,
        FamilyInstance startBeamH, FamilyInstance startBeamV, FamilyInstance endBeamH, FamilyInstance endBeamV,
        TotalFrame frame)
    {
        if (braceSegment.StartInfo.PickedSegmentType == BracePickedType.Horizontal)
            BeamCreator.SetStartData(bracing, startBeamH, true, false, false, false, false, true);
        else
            BeamCreator.SetBottomData(bracing, startBeamV);

        if (braceSegment.EndInfo.PickedSegmentType == BracePickedType.Horizontal)
            BeamCreator.SetEndData(bracing, endBeamH, true, false, false, false, false);
        else
            BeamCreator.SetTopData(bracing, endBeamV);

        // The plate segment for each end is always looked up by the horizontal corner beam's
        // UniqueId, whatever the pick type; the boolean tells whether that end was picked
        // horizontally.
        BeamCreator.SetFmStart(bracing,
            braceSegment.StartInfo.PickedSegmentType == BracePickedType.Horizontal, frame,
            frame.SearchAnyPlateSegmentByBeamUid(startBeamH.UniqueId));
        //to top segment
        BeamCreator.SetFmEnd(bracing,
            braceSegment.EndInfo.PickedSegmentType == BracePickedType.Horizontal, frame,
            frame.SearchAnyPlateSegmentByBeamUid(endBeamH.UniqueId));
    }

    /// <summary>
    /// Marks the element as a brace and, for the wood tool, writes extended ends, the plate-cut
    /// flag, start and end slope angles and lengthen values. Each angle starts as the angle to the
    /// frame's left-to-right vector and can be replaced by angles to neighbouring segments or to
    /// the bottom-to-top vector. The Top Direction flag is written in a separate try block, so it
    /// is set even if the wood block throws.
    /// </summary>
    public static void UpdateBraceParameters(FamilyInstance brace, DiagonalFrameSegment braceSegment,
        TotalFrame frame, FrameVectors frameVectors)
    {
        try
        {
            brace.SetParameterValue("Brace", true);
            if (brace != null! && GLOBAL_STATE.IsWoodTool())
            {
                var bracingSettings = braceSegment.GetBraceSettings(frame);

                bracingSettings.SetExtendedEnds(brace);

                if (!frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements)
                    brace.SetParameterValueInstanceOrType(GLOBAL_PARAMETERS.BRACE_TOP_BOTTOM_PLATES,
                        bracingSettings.CutTopBottomPlates);

                var vector = brace.GetVectorOfElementLocationLine();
                double angle;
                var anglefromFrame = angle =
                    AngleUtils.GetMinAngle(vector,
                        frameVectors.LeftToRight); //W CEGLE FRAME lEWO PRAWO, PONIWZEJ END, POWYZEJ START
                try
                {
                    if (!braceSegment.BracingSettings.IsFrameSupportBrace)
                    {
                        // For non-support braces, the start angle is measured against the bottom
                        // segment found through LeftUID and the end angle against the top segment
                        // found through RightUID; a segment that is not found keeps the
                        // left-to-right angle.
                        var bottomSideSegment =
                            frame.FindBottomProfileSegment(braceSegment.LeftUID); //End w dol
                        if (bottomSideSegment != null!)
                            angle =
                                AngleUtils.GetMinAngle(vector,
                                    bottomSideSegment.ProfileCurve.GetLine().GetVectorOfCurve());

                        var topSideSegment = frame.FindTopProfileSegment(braceSegment.RightUID); //End w dol
                        if (topSideSegment != null!) anglefromFrame = AngleUtils.GetMinAngle(vector, topSideSegment.ProfileCurve.GetLine().GetVectorOfCurve());
                    }
                }
                catch
                {
                }

                // In wood walls, an end picked on a vertical segment is measured against the
                // bottom-to-top vector instead, overriding the segment-based angle.
                if (GLOBAL_STATE.IsWoodWall())
                {
                    if (braceSegment.StartInfo.PickedSegmentType == BracePickedType.Vertical)
                        angle =
                            AngleUtils.GetMinAngle(vector,
                                frameVectors.BottomToTop); //W CEGLE FRAME lEWO PRAWO, PONIWZEJ END, POWYZEJ START

                    if (braceSegment.EndInfo.PickedSegmentType == BracePickedType.Vertical)
                        anglefromFrame =
                            AngleUtils.GetMinAngle(vector,
                                frameVectors.BottomToTop); //W CEGLE FRAME lEWO PRAWO, PONIWZEJ END, POWYZEJ START
                }

                // With Rotate180, each angle is replaced by its complement, so 0.5 rad becomes
                // pi/2 - 0.5, about 1.071 rad.
                if (bracingSettings.Rotate180)
                {
                    angle = Math.PI * 0.5 - angle;
                    anglefromFrame = Math.PI * 0.5 - anglefromFrame;
                }

                brace.SetParameterValue(GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_START, angle);
                brace.SetParameterValue(GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_END, anglefromFrame);

                // The lengthen values are half the flange of the last connectable bottom or top
                // plate element, so a flange of 0.15 gives 0.075. When plate cutting is off or
                // formulas are enabled, both are reset to 0.
                if (bracingSettings.CutTopBottomPlates && GLOBAL_STATE.IsWoodTool() &&
                    !frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements)
                {
                    brace.SetParameterValue(GLOBAL_PARAMETERS.BRACE_LENGTHEN_START,
                        BottomProfileInsertLineCalculator.GetLastConnectableElementFlange(frame, brace.Document,
                            braceSegment.StartInfo.PickedSegment.GetHorizontalSegment(frame, brace.Document), true) / 2d);
                    brace.SetParameterValue(GLOBAL_PARAMETERS.BRACE_LENGTHEN_END,
                        PlateFrameExtensionUtils.GetLastConnectableElementFlangeTopPlate(frame,
                            braceSegment.EndInfo.PickedSegment.GetHorizontalSegment(frame, brace.Document),
                            brace.Document, true) / 2d);
                }
                else
                {
                    brace.SetParameterValue(GLOBAL_PARAMETERS.BRACE_LENGTHEN_START, 0);
                    brace.SetParameterValue(GLOBAL_PARAMETERS.BRACE_LENGTHEN_END, 0);
                }
            }
        }
        catch
        {
        }


        try
        {
            brace.SetParameterValue("Top Direction",
                brace.GetVectorOfElementLocationLine().IsVectorPointingToSide(frameVectors.BottomToTop));
        }
        catch
        {
        }
    }

    /// <summary>
    /// Top slope errors are swallowed here.
    /// </summary>
    public static void SetBracingTopSlope(Element bracing, Element endBeamH, TotalFrame frame)
    {
        try
        {
            BeamCreator.SetTopSlopeFromElementOnTop(bracing, endBeamH, frame, frame.CommonWallFrameInfo.FrameV, false,
                false);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Unlike the top slope, this call is not wrapped, so an exception reaches UpdateBraceSegment's
    /// catch and ends the update of that brace.
    /// </summary>
    public static void SetBracingBottomSlope(Element bracing, Element startBeamV, TotalFrame frame)
    {
        BeamCreator.SetBottomSlopeFromElementOnBottom(bracing, startBeamV, frame, frame.CommonWallFrameInfo.FrameV,
            false,
            false);
    }

    /// <summary>
    /// RightUID is the top segment connected at the profile end point and LeftUID the bottom
    /// segment connected at its start point. When either is blank, it falls back to the first
    /// segment of the top-left or bottom-left group. If that group is empty, the exception is
    /// ignored and the UID stays blank.
    /// </summary>
    public static void FindLeftRightPlatesForBrace(TotalFrame frame, HorizontalFrameSegment sideSegment,
        Document _doc)
    {
        try
        {
            if (sideSegment != null!)
            {
                var connector = ConnectsToTopBottomProfileHelper.GetFromFrame(frame);

                sideSegment.RightUID = connector.GetConnectedTopSegmentUid(sideSegment.ProfileCurve.GetEndPoint());
                sideSegment.LeftUID = connector.GetConnectedBottomSegmentUid(sideSegment.ProfileCurve.GetStartPoint());
                if (string.IsNullOrWhiteSpace(sideSegment.RightUID))
                    try
                    {
                        sideSegment.RightUID = frame.TopLeftProfileSegmentGroup.Segments[0].UID;
                    }
                    catch
                    {
                    }

                if (string.IsNullOrWhiteSpace(sideSegment.LeftUID))
                    try
                    {
                        sideSegment.LeftUID = frame.BottomLeftProfileSegmentGroup.Segments[0].UID;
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
    /// In the wood tool, the side offset is half the stud depth minus half the brace width;
    /// elsewhere it is the sum. With stud H 0.3 and brace B 0.1 this gives 0.1 in wood and 0.2
    /// otherwise. Braces placed to the centre get 0.
    /// </summary>
    public static void SetSideOffset(FamilyInstance bracing, DiagonalFrameSegment braceSegment, FamilySymbol attachesToSymbol, TotalFrame totalWallFrame)
    {
        var semBeamWidth = bracing.Symbol.GetB();
        var studH = attachesToSymbol.GetH();
        //Normally half stud - half bracing, in woood is a bit different
        var offset = studH / 2 - semBeamWidth / 2;
        if (!GLOBAL_STATE.IsWoodTool()) offset = studH / 2 + semBeamWidth / 2;
        if (braceSegment.GetBraceSettings(totalWallFrame).AddToSide != BraceAddPossiton.ToCenter)
            bracing.SetParameterValue(GLOBAL_PARAMETERS.BRACE_SIDE_OFFSET, offset);
        else
            bracing.SetParameterValue(GLOBAL_PARAMETERS.BRACE_SIDE_OFFSET, 0);
    }
}
