/*
 * Lays out noggings (blocking) between the members of a Revit frame along one measuring line. The
 * line is intersected with the frame's calculated outer profile, each pair of neighbouring
 * intersections forms a candidate bay, and each bay gets a center line plus bottom and top edge
 * lines. A bay is then rejected, run through an opening, shortened back to a stud or accepted,
 * according to validity, opening-box, minimum-length and crossing rules. A bay count manager,
 * chosen from the bay type, decides which built HorizontalFrameSegment objects are added; accepted
 * segments get join targets, start and end angles and per-edge cut heights. The public overload
 * derives the measuring line from ArrayNoggingsLimits and returns the running nogging number, and
 * the other public helpers compute blocking widths, shortened lines for opening tests and signed
 * start, end and stud cut slopes.
 */
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.Bays;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Utilities;
using LanmeNo.WorkshopDrawings.Model;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// All members are static; the only mutable static state is DIAGONAL_NOGGINGS, so changing it
    /// affects every later GetAngle call.
    /// </summary>
    public class BlockingUpdater
    {
        /// <summary>
        /// When true, GetAngle replaces the BeamCreator slope with GetStartSlopeNewWay for every
        /// stud type that is not a vertical nogging; vertical noggings keep the BeamCreator slope
        /// either way.
        /// </summary>
        public static bool DIAGONAL_NOGGINGS = true;

        /// <summary>
        /// Margin passed to TwoBoundingPlanes.IsPointBetweenBoundsWithTolerance in CheckIfCanCross
        /// and SchortenToStud; it is used both as given and negated, so the two call styles apply
        /// the same margin with opposite signs.
        /// </summary>
        private const double BetweenPlanesTolerance = 0.0492125984;

        /// <summary>
        /// Core routine for one row of noggings. Accepted noggings reach neededNoggings only
        /// through the bay manager. number is increased for every segment that gets built, and
        /// rowNumber at most once per call, on the first built segment, so the caller has to pass
        /// the same counters from row to row. All exceptions are swallowed, so a failure simply
        /// yields fewer noggings for the row.
        /// </summary>
        public static void TryAddNogging(FrameDatumPlane datumPlane,
            FramePolygon framePolygon,
            double spacing,
            Document doc,
            NoggingInfo noggingInfo,
            XYZ neededCurveDirection,
            List<OrientedXYZBox> openingBoxes,
            List<OrientedXYZBox> openingBoxesRealHeight,
            CalculatedOuterProfile calculated,
            List<HorizontalFrameSegment> neededNoggings,
            double blockingB,
            XYZ arrayDirection,
            Plane tspPlane,
            XYZ maxMeasuringPoint,
            ref int number,
            TotalFrame frame,
            double minLengthOfNogging,
            FrameAsCurveModel frameCurveModel,
            CalculatedOuterProfile calculatedForCrossTopBottomToStudCheck,
            Curve intersectionLine,
            XYZ currentP,
            bool isHorizontalNoggings,
            bool tryToLengthenSidingIfLesThenHaftInterectsWithOpening,
            XYZ frameBottomToTopDirection,
            ref int rowNumber,
            ArrayNoggingsLimits arrayLimits = null,
            bool allowOnMaxPoint = false,
            TwoBoundingPlanes bouningRangeOfValidShorthenToStud = null,
            XYZ externalNoggingLeftToRightDirection = null)
        {
            try
            {
                // Used later only to decide whether plate-to-plate edges skip the cut calculation,
                // with separate rules for siding and wood-log configurations.
                ConfigurationType configurationType = noggingInfo.GetConfigurationType(frame);
                // The loop below pairs neighbouring entries, so it relies on this list being in
                // order along the measuring line.
                List<CurveAndSegmentInfo> intersections = calculated
                    .GetIntersections(intersectionLine, true, neededCurveDirection, datumPlane);
                // Without this, coincident intersections would form zero-length bays; of two
                // entries at the same point, the one that carries an element is kept.
                RemoveDuplicateIntersections(intersections);
                // Flipped at the top of every while pass, so the first bay sees false and later
                // bays alternate; GetNoggingLines shifts the line only on true passes, and only
                // when UseAlternatingOffset is on.
                bool alternating = true;
                // Guards rowNumber so that it advances once per call, when the first nogging of
                // this row is built.
                bool wasNoggingBetweenTwoSegmentThatCouldBeJoined = false;

                // Vector from currentP towards maxMeasuringPoint on tspPlane; it is compared with
                // arrayDirection just below to decide whether this row may receive noggings at
                // all.
                XYZ curveStudDirection = VectorUtils.GetVectorOnPlane(currentP, maxMeasuringPoint, tspPlane);
                // Offset direction for the edge lines and for the lengthen-through test; an
                // explicit externalNoggingLeftToRightDirection replaces arrayDirection here, and
                // GetNoggingLines makes the same substitution on its own.
                XYZ realRestrictedDirection = arrayDirection;

                if (externalNoggingLeftToRightDirection != null)
                {
                    realRestrictedDirection = externalNoggingLeftToRightDirection;
                }

                // The row is dropped unless the direction to the max point equals arrayDirection;
                // with allowOnMaxPoint a zero vector, meaning the measuring point sits on the max
                // point, is accepted too.
                if (!curveStudDirection.IsAlmostEqualTo(arrayDirection) && !(allowOnMaxPoint && curveStudDirection.IsAlmostEqualTo(XYZ.Zero)))
                    return;


                // The manager class follows the bay type; it hands out current and next, decides
                // per bay whether a nogging may be added, and is told about every invalid bay.
                BayCountManager bayManager = GetBayManager(noggingInfo, frame, intersections);
                StartEndJoiningTypeSetter startEndJoiningTypeSetter = new StartEndJoiningTypeSetter();
                // Holds only the noggings actually added in this call, for the distance-from-start
                // pass at the end.
                List<HorizontalFrameSegment> currentNoggings = new List<HorizontalFrameSegment>();
                // Each i pairs intersections[i] with intersections[i + 1]; the lengthen-through
                // step may advance i inside the body, so the for loop's own increment then starts
                // the next bay after the skipped intersection.
                for (int i = 0; i < intersections.Count - 1; i++)
                {
                    // current stays fixed for the whole while loop, so when a bay is run through
                    // an opening only its end moves.
                    CurveAndSegmentInfo current = bayManager.GetCurrent(intersections[i]);
                    // Set once the bay has been run past an opening end; from then on the opening
                    // tests use the plain opening boxes instead of the real-height ones, and a
                    // center hit no longer forces horizontal noggings to skip.
                    bool missLastTakeNext = false;
                    // Runs once in the usual case; only the lengthen-through continue repeats it,
                    // and every other path, including an exception, ends in break.
                    while (true)
                    {
                        // Whether the bay manager lets bay i receive a nogging; this is later
                        // ANDed with the minimum-length result.
                        bool transaction = bayManager.CheckBayCount(i);
                        alternating = !alternating;
                        try
                        {
                            // Read with the current value of i, so after a lengthen-through step
                            // it is the intersection beyond the skipped one.
                            CurveAndSegmentInfo next = bayManager.GetNext(intersections[i + 1]);

                            // First validity check on the two end members themselves, before any
                            // line is built; a failure is reported to the bay manager and ends
                            // this bay.
                            if (!NoggingsUpdater.IsNoggingBetweenSegmentsValid(current, next, noggingInfo.CrossTopBottomToStud, framePolygon, doc, datumPlane, noggingInfo))
                            {
                                bayManager.CurrentAndNextFormsInvalidSegment();
                                break;
                            }

                            // All three lines come back null when the alternating offset line
                            // misses either end member, which is handled just below.
                            GetNoggingLines(out Curve nogggingCenterLine, out Curve noggingBottomLine, out Curve noggingTopLine, isHorizontalNoggings, datumPlane, noggingInfo, neededCurveDirection, blockingB,
                                arrayDirection, alternating, current, next, currentP, externalNoggingLeftToRightDirection);
                            if (nogggingCenterLine == null)
                            {
                                bayManager.CurrentAndNextFormsInvalidSegment();
                                break;
                            }

                            // Orients the center line along neededCurveDirection; the cut steps
                            // later treat end 0 as the start side at current and end 1 as the end
                            // side at next.
                            nogggingCenterLine.MakeCurveGoDirection(neededCurveDirection);



                            // Second validity check against the frame curve model; reasonIfInvalid
                            // is stored on the segment later under NoggingIsOnlyThroughOpening.
                            string reasonIfInvalid;
                            bool skip = !NoggingsUpdater.IsNoggingBetweenSegmentsValid(
                                frameCurveModel,
                                nogggingCenterLine,
                                noggingBottomLine,
                                doc,
                                out reasonIfInvalid);

                            if (skip)
                            {
                                bayManager.CurrentAndNextFormsInvalidSegment();
                                break;
                            }


                            // See CheckOpeningIntersections for how vertical and horizontal
                            // noggings differ after an opening-box hit; a skipped bay ends here.
                            skip = CheckOpeningIntersections(doc,
                                noggingInfo,
                                openingBoxes,
                                openingBoxesRealHeight,
                                frame,
                                nogggingCenterLine,
                                noggingBottomLine,
                                missLastTakeNext,
                                noggingTopLine,
                                current,
                                next,
                                skip,
                                tryToLengthenSidingIfLesThenHaftInterectsWithOpening);


                            if (skip)
                            {
                                bayManager.CurrentAndNextFormsInvalidSegment();
                                break;
                            }

                            // When true, i has already been advanced and missLastTakeNext set, and
                            // continue re-enters the while loop with the same current and the
                            // following intersection as next; that pass also toggles alternating
                            // once more.
                            if (LethThroughIfLessThenHalfIntersectsOpening(neededCurveDirection, 
                                openingBoxesRealHeight,
                                realRestrictedDirection,
                                frame, 
                                next,
                                noggingBottomLine, 
                                noggingTopLine, 
                                tryToLengthenSidingIfLesThenHaftInterectsWithOpening, 
                                ref i, 
                                ref missLastTakeNext,
                                frameCurveModel, 
                                intersections,
                                isHorizontalNoggings, 
                                calculated))
                            {
                                continue;
                            }

                            // Bays running from a plate to a plate pass regardless of their
                            // length.
                            bool isMinLengthPass = IsMinLengthPass(minLengthOfNogging, nogggingCenterLine, current, next);
                            // SplitAtDouble bays reach the crossing check even when too short, so
                            // a too-short segment is still built and handed to the manager as a
                            // minimum-length failure.
                            if (nogggingCenterLine != null && (isMinLengthPass || noggingInfo.BayType == NoggingBayType.SplitAtDouble))
                            {
                                if (!skip)
                                {
                                    // May replace current, next and the center line when an end is
                                    // shortened back to a stud, and may ask for the bay to be
                                    // skipped.
                                    skip = CheckIfCanCross(datumPlane, noggingInfo, neededCurveDirection, frame,
                                        calculatedForCrossTopBottomToStudCheck, ref current, isHorizontalNoggings, frameBottomToTopDirection, ref next, ref nogggingCenterLine, skip, bouningRangeOfValidShorthenToStud);

                                    if (!skip)
                                    {
                                        // A too-short SplitAtDouble bay gets built here but is not
                                        // added.
                                        transaction &= isMinLengthPass;
                                        if (!wasNoggingBetweenTwoSegmentThatCouldBeJoined)
                                        {
                                            // Counted on the first segment built in this call,
                                            // even if the bay manager then withholds it.
                                            rowNumber++;
                                            wasNoggingBetweenTwoSegmentThatCouldBeJoined = true;
                                        }

                                        // A number is used up for each built segment, whether or
                                        // not it ends up added.
                                        number += 1;
                                        // Built on the left side with the UIDs of both end
                                        // segments; all later assignments below go to this same
                                        // object, after it has already been handed to the manager.
                                        var hfs = new HorizontalFrameSegment(nogggingCenterLine,
                                            number, FrameSide.Left)
                                        {
                                            LeftUID = current.Seg.UID,
                                            RightUID = next.Seg.UID,
                                            RowNumber = rowNumber,
                                        };
                                        // Null when no array limits were given.
                                        hfs.SetSetting("NoggingIsFromStartToEnd", arrayLimits?.LimitIsFromStartToEnd);
                                        hfs.SetSerializedSetting("NoggingIsOnlyThroughOpening", reasonIfInvalid);

                                        startEndJoiningTypeSetter.Set(hfs, current, next);

                                        // Added only when the manager allows bay i and the length
                                        // passed; a bay that failed only the length test is passed
                                        // to the manager separately.
                                        if (transaction)
                                        {
                                            bayManager.AddNogging(neededNoggings, hfs);
                                            currentNoggings.Add(hfs);
                                        }
                                        else if (!isMinLengthPass)
                                        {
                                            bayManager.CurrentAndNextFormsInvalidSegmentMinLength(hfs);
                                        }

                                        // Start and end angles are measured against the end
                                        // members' curves; each bottom angle starts as a copy of
                                        // the top angle, and the cut steps below may overwrite
                                        // either one separately through ref.
                                        hfs.StartAngleTop = GetAngle(neededCurveDirection, current.C, frameBottomToTopDirection, datumPlane.Normal,
                                    noggingInfo.RotateBySlope, noggingInfo.StudsType, out var d);
                                        hfs.StartAngleBottom = hfs.StartAngleTop;

                                        hfs.EndAngleTop = GetAngle(neededCurveDirection, next.C,
                                            frameBottomToTopDirection, datumPlane.Normal, noggingInfo.RotateBySlope, noggingInfo.StudsType, out d);
                                        hfs.EndAngleBottom = hfs.EndAngleTop;

                                        hfs.spacing = spacing;

                                        // Vertical noggings measure against the frame's
                                        // left-to-right vector and use each plate's own
                                        // rotate-by-slope setting, with false for non-plate ends.
                                        if (StudTypeUtilities.IsVerticalNogging(noggingInfo.StudsType))
                                        {
                                            hfs.Angles.StartAngle = GetAngle(frame.CommonWallFrameInfo.FrameV.LeftToRight,
                                            current.C, frameBottomToTopDirection, datumPlane.Normal, GetVerticalNoggingRotateBySlope(current, frame), noggingInfo.StudsType,
                                                out hfs.Angles.StartAngleOnZPlane);
                                            hfs.Angles.EndAngle = GetAngle(frame.CommonWallFrameInfo.FrameV.LeftToRight,
                                                next.C,
                                                frameBottomToTopDirection, datumPlane.Normal, GetVerticalNoggingRotateBySlope(next, frame), noggingInfo.StudsType,
                                                out hfs.Angles.EndAngleOnZPlane);
                                        }
                                        else
                                        {
                                            hfs.Angles.StartAngle = GetAngle(neededCurveDirection,
                                           current.C, frameBottomToTopDirection, datumPlane.Normal, noggingInfo.RotateBySlope, noggingInfo.StudsType, out hfs.Angles.StartAngleOnZPlane);
                                            hfs.Angles.EndAngle = GetAngle(neededCurveDirection,
                                                    next.C,
                                                    frameBottomToTopDirection, datumPlane.Normal, noggingInfo.RotateBySlope, noggingInfo.StudsType, out hfs.Angles.EndAngleOnZPlane);
                                        }

                                        // These overwrite the on-Z-plane values that the GetAngle
                                        // calls above wrote through out, so the BeamCreator
                                        // perpendicular slope is the value kept.
                                        hfs.Angles.StartAngleOnZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1(VectorUtils.GetVectorOfCurve(current.C), neededCurveDirection);
                                        hfs.Angles.EndAngleOnZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1(VectorUtils.GetVectorOfCurve(next.C), neededCurveDirection);

                                        hfs.StartRimAngleWithGround = current.C.SlopeAngle();
                                        hfs.EndRimAngleWithGround = next.C.SlopeAngle();
                                        hfs.StartTAngle = BeamCreator.GetAnglePerpendicularyWithGround(datumPlane, VectorUtils.GetVectorOfCurve(current.C), true);
                                        hfs.EndTAngle = BeamCreator.GetAnglePerpendicularyWithGround(datumPlane, VectorUtils.GetVectorOfCurve(next.C), true);

                                        // Marks the ends that meet a member splitting a sloped
                                        // frame vertically; a failure in these tag checks is
                                        // ignored.
                                        try
                                        {
                                            if (current.Seg.TMP_TAG == GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVertically)
                                                hfs.SetSerializedSetting(GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVerticallyStart, true);
                                            if (next.Seg.TMP_TAG == GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVertically)
                                                hfs.SetSerializedSetting(GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVerticallyEnd, true);
                                        }
                                        catch
                                        {
                                        }
                                        hfs.LeftLengthen = current.CurvePlane;
                                        hfs.RightLengthen = next.CurvePlane;

                                        // Join targets are set only when the intersection came
                                        // from an element; an element that is not a FamilyInstance
                                        // gives a null join, and a failure reading the flange
                                        // leaves the defaults.
                                        if (current.HasElement)
                                        {
                                            try
                                            {
                                                hfs.JoinsToOnStart = current.ElementUsedToGenerateCurve as FamilyInstance;
                                                hfs.StartFlange = FramingBeamUtils.GetB(current.ElementUsedToGenerateCurve);
                                            }
                                            catch { }
                                        }

                                        if (next.HasElement)
                                        {
                                            try
                                            {
                                                hfs.JoinsToOnEnd = next.ElementUsedToGenerateCurve as FamilyInstance;
                                                hfs.endFlange = FramingBeamUtils.GetB(next.ElementUsedToGenerateCurve);
                                            }
                                            catch { }
                                        }

                                        bool isBottomTopLines = noggingBottomLine != null && noggingTopLine != null;
                                        // True when both ends are attached to openings; if they
                                        // share the same opening, the bay is treated as lying
                                        // inside one opening, which still allows cuts.
                                        bool isOpeningBetw = current.HasOpeningAttached() && next.HasOpeningAttached();
                                        bool isTheSameOpenings = false;
                                        if (isOpeningBetw && current.IsEqualOpenings(next))
                                        {
                                            isOpeningBetw = false;
                                            isTheSameOpenings = true;
                                        }

                                        // End cuts are only worked out when both edge lines exist
                                        // and the bay does not run between two different openings.
                                        if (isBottomTopLines && !isOpeningBetw)
                                        {
                                            // Made unbounded so that the crossing with each end
                                            // member is found even where it lies beyond the edge
                                            // line's own extent.
                                            noggingBottomLine.MakeUnbound();
                                            noggingTopLine.MakeUnbound();


                                            // A null point means that edge of the nogging misses
                                            // that end member, which is the case that needs a cut.
                                            XYZ iPoint = current.C.GetIntersectPointFirst(noggingBottomLine);
                                            XYZ iPoint2 = next.C.GetIntersectPointFirst(noggingBottomLine);
                                            XYZ iPoint3 = current.C.GetIntersectPointFirst(noggingTopLine);
                                            XYZ iPoint4 = next.C.GetIntersectPointFirst(noggingTopLine);

                                            bool currentIsBottomOrTopPlate = current.Seg.IsBottomOrTopPlate();
                                            bool nextIsBottomOrTopPlate = next.Seg.IsBottomOrTopPlate();
                                            bool currentIsSlopedHeaderSill = current.Seg.TMP_TAG == "SlopedHeaderSill";
                                            bool nextIsSlopedHeaderSill = next.Seg.TMP_TAG == "SlopedHeaderSill";

                                            // A crossing exactly at an end point of the member
                                            // curve counts as a miss, so an edge meeting the
                                            // member's corner is still cut.
                                            if (iPoint != null && (iPoint.IsTwoPointsEqual(CurveUtils.GetEndPoint(current.C, 0)) || iPoint.IsTwoPointsEqual(CurveUtils.GetEndPoint(current.C, 1))))
                                                iPoint = null;
                                            if (iPoint2 != null && (iPoint2.IsTwoPointsEqual(CurveUtils.GetEndPoint(next.C, 0)) || iPoint2.IsTwoPointsEqual(CurveUtils.GetEndPoint(next.C, 1))))
                                                iPoint2 = null;
                                            if (iPoint3 != null && (iPoint3.IsTwoPointsEqual(CurveUtils.GetEndPoint(current.C, 0)) || iPoint3.IsTwoPointsEqual(CurveUtils.GetEndPoint(current.C, 1))))
                                                iPoint3 = null;
                                            if (iPoint4 != null && (iPoint4.IsTwoPointsEqual(CurveUtils.GetEndPoint(next.C, 0)) || iPoint4.IsTwoPointsEqual(CurveUtils.GetEndPoint(next.C, 1))))
                                                iPoint4 = null;

                                            // For plate-to-plate bays with both bottom edges
                                            // missing, both points get a non-null dummy so no
                                            // bottom cut is computed; siding noggings and wood-log
                                            // frames that cut log ends keep the cut.
                                            if (iPoint == null && iPoint2 == null && currentIsBottomOrTopPlate && nextIsBottomOrTopPlate && 
                                                !ConfigurationTypeUtils.IsSidingNoggings(configurationType, noggingInfo.StudsType))
                                            {
                                                if (configurationType != ConfigurationType.WoodLog || !frame.CommonWallFrameInfo.ToolsSettings.CutLogEnds)
                                                {
                                                    iPoint = XYZ.Zero;
                                                    iPoint2 = XYZ.Zero;
                                                }
                                            }

                                            // Same rule for the two top edges.
                                            if (iPoint3 == null && iPoint4 == null && currentIsBottomOrTopPlate && nextIsBottomOrTopPlate
                                                && !ConfigurationTypeUtils.IsSidingNoggings(configurationType, noggingInfo.StudsType))
                                            {
                                                if (configurationType != ConfigurationType.WoodLog || !frame.CommonWallFrameInfo.ToolsSettings.CutLogEnds)
                                                {
                                                    iPoint3 = XYZ.Zero;
                                                    iPoint4 = XYZ.Zero;
                                                }
                                            }

                                            XYZ cutStartPoint;


                                            // Bottom start cut: needed when the edge misses the
                                            // start member and that member has no opening, is a
                                            // sloped header sill, or both ends share one opening.
                                            if (iPoint == null && (!current.HasOpeningAttached() || currentIsSlopedHeaderSill || isTheSameOpenings))
                                            {
                                                // Writes the start cut height and the bottom start
                                                // angle through ref.
                                                cutStartPoint = CalculateCutHeightAndAngles(doc, current, CurveUtils.GetEndPoint(nogggingCenterLine, 0), ref hfs.CutStartHeight, ref hfs.StartAngleBottom, calculated, currentIsBottomOrTopPlate, noggingBottomLine, nogggingCenterLine, current.C as Line,
                                                    frame, frameBottomToTopDirection, neededCurveDirection, realRestrictedDirection, current.Seg.TMP_TAG, blockingB, noggingInfo.RotateBySlope, noggingInfo.StudsType, currentIsSlopedHeaderSill, current.HasOpeningAttached());

                                                if (cutStartPoint != null)
                                                    hfs.ProfileCurve.Curve.StartPoint = new LanmeNo.Revit.Extentions.Serialization.XYZ(cutStartPoint);
                                            }

                                            XYZ cutEndPoint;
                                            if (iPoint2 == null && (!next.HasOpeningAttached() || nextIsSlopedHeaderSill || isTheSameOpenings))
                                            {
                                                cutEndPoint = CalculateCutHeightAndAngles(doc, next, CurveUtils.GetEndPoint(nogggingCenterLine, 1), ref hfs.cutEndHeight, ref hfs.EndAngleBottom, calculated, nextIsBottomOrTopPlate, noggingBottomLine, nogggingCenterLine, next.C as Line,
                                                    frame, frameBottomToTopDirection, neededCurveDirection, realRestrictedDirection, next.Seg.TMP_TAG, blockingB, noggingInfo.RotateBySlope, noggingInfo.StudsType, nextIsSlopedHeaderSill, next.HasOpeningAttached());

                                                if (cutEndPoint != null)
                                                    hfs.ProfileCurve.Curve.EndPoint = new LanmeNo.Revit.Extentions.Serialization.XYZ(cutEndPoint);
                                            }

                                            // Top edge pass for the start; it writes the same
                                            // CutStartHeight field as the bottom pass, so when
                                            // both run the top result is the one kept.
                                            if (iPoint3 == null && (!current.HasOpeningAttached() || currentIsSlopedHeaderSill || isTheSameOpenings))
                                            {
                                                cutStartPoint = CalculateCutHeightAndAngles(doc, current, CurveUtils.GetEndPoint(nogggingCenterLine, 0), ref hfs.CutStartHeight, ref hfs.StartAngleTop, calculated, currentIsBottomOrTopPlate, noggingTopLine, nogggingCenterLine, current.C as Line,
                                                    frame, frameBottomToTopDirection, neededCurveDirection, realRestrictedDirection, current.Seg.TMP_TAG, blockingB, noggingInfo.RotateBySlope, noggingInfo.StudsType, currentIsSlopedHeaderSill, current.HasOpeningAttached());
                                                if (cutStartPoint != null)
                                                    hfs.ProfileCurve.Curve.StartPoint = new LanmeNo.Revit.Extentions.Serialization.XYZ(cutStartPoint);
                                            }

                                            // Top edge pass for the end, which likewise overwrites
                                            // cutEndHeight from the bottom pass.
                                            if (iPoint4 == null && (!next.HasOpeningAttached() || nextIsSlopedHeaderSill || isTheSameOpenings))
                                            {
                                                cutEndPoint = CalculateCutHeightAndAngles(doc, next, CurveUtils.GetEndPoint(nogggingCenterLine, 1), ref hfs.cutEndHeight, ref hfs.EndAngleTop, calculated, nextIsBottomOrTopPlate, noggingTopLine, nogggingCenterLine, next.C as Line,
                                                    frame, frameBottomToTopDirection, neededCurveDirection, realRestrictedDirection, next.Seg.TMP_TAG, blockingB, noggingInfo.RotateBySlope, noggingInfo.StudsType, nextIsSlopedHeaderSill, next.HasOpeningAttached());
                                                if (cutEndPoint != null)
                                                    hfs.ProfileCurve.Curve.EndPoint = new LanmeNo.Revit.Extentions.Serialization.XYZ(cutEndPoint);
                                            }
                                        }

                                        // A built segment always ends the bay here; the code after
                                        // this handles bays that were skipped or were too short.
                                        break;
                                    }
                                    else
                                    {
                                        // The crossing check asked for the bay to be skipped.
                                        bayManager.CurrentAndNextFormsInvalidSegment();
                                    }
                                }
                            }

                            // Reached with a too-short bay only when it is not SplitAtDouble, so
                            // nothing was built; it is reported as a minimum-length failure and
                            // alternating is flipped back so the next bay keeps this bay's parity.
                            if (!isMinLengthPass && !skip)
                            {
                                bayManager.CurrentAndNextFormsInvalidSegmentMinLength();
                                alternating = !alternating;
                            }

                            // Bays that failed the crossing check also end here; an exception in
                            // the body goes to the catch and ends the bay the same way.
                            break;
                        }
                        catch
                        {
                            break;
                        }
                    }
                }

                // The bay manager gets a final pass over the row once all bays have been visited.
                neededNoggings = bayManager.OnOneRowOfIntersectionsProcessed(neededNoggings);

                // Distance from start is set along neededCurveDirection, only for the noggings
                // added in this call.
                DistanceFromStartSetter distanceFromStartSetter = new DistanceFromStartSetter(neededCurveDirection);
                distanceFromStartSetter.Set(currentNoggings);
            }
            catch { }
        }

        /// <summary>
        /// SplitAtDouble takes priority over the long-bay rule, and the base manager is used when
        /// neither applies; each manager receives the intersection count.
        /// </summary>
        private static BayCountManager GetBayManager(NoggingInfo noggingInfo, TotalFrame frame, List<CurveAndSegmentInfo> intersections)
        {
            if (noggingInfo.BayType == NoggingBayType.SplitAtDouble)
                return new SplitAtDoubleBayCountManager(frame, noggingInfo, intersections.Count);

            if (LongBayCountManager.UseBaysForLongNoggings(noggingInfo))
                return new LongBayCountManager(frame, noggingInfo, intersections.Count);

            return new BayCountManager(frame, noggingInfo, intersections.Count);
        }

        /// <summary>
        /// If the center line hit a real-height box, the skip flag came back false and no
        /// lengthen-through has happened, horizontal noggings are skipped anyway while vertical
        /// noggings go on; in every other case the skip worked out by CenterIntersectsOpeningBoxes
        /// is returned.
        /// </summary>
        private static bool CheckOpeningIntersections(Document doc,
            NoggingInfo noggingInfo,
            List<OrientedXYZBox> openingBoxes,
            List<OrientedXYZBox> openingBoxesRealHeight,
            TotalFrame frame,
            Curve nogggingCenterLine,
            Curve noggingBottomLine,
            bool missLastTakeNext,
            Curve noggingTopLine,
            CurveAndSegmentInfo current,
            CurveAndSegmentInfo next,
            bool skip,
            bool tryToLengthenSidingIfLesThenHaftInterectsWithOpening)
        {

            if (CenterIntersectsOpeningBoxes(doc,
                        openingBoxes,
                        openingBoxesRealHeight,
                        nogggingCenterLine,
                        noggingBottomLine,
                        missLastTakeNext,
                        noggingTopLine,
                        current,
                        next,
                        ref skip,
                        frame.CommonWallFrameInfo.FrameV,
                        tryToLengthenSidingIfLesThenHaftInterectsWithOpening, StudTypeUtilities.IsVerticalNogging(noggingInfo.StudsType), noggingInfo) && skip == false && missLastTakeNext == false)
            {
                if (StudTypeUtilities.IsVerticalNogging(noggingInfo.StudsType) == false || skip)
                {
                    skip = true;
                }
            }

            return skip;
        }

        /// <summary>
        /// Walks from the end, comparing each entry with the one before it. Example: [P without
        /// element, P with element, Q] sets a mark on index 0 at i = 1, which is removed after the
        /// loop, leaving [P with element, Q]. Equal points where both entries, or neither, have
        /// elements are both kept.
        /// </summary>
        private static void RemoveDuplicateIntersections(List<CurveAndSegmentInfo> intersections)
        {
            try
            {
                // Removal of an earlier duplicate is deferred until the loop reaches its index,
                // because that index has not been visited yet.
                int elementToSkipIsDuplicationCurveWithReference = -1; //-1=none, V>0= Index with reference
                for (int i = intersections.Count - 1; i > 0; i--)
                {
                    // A marked entry is removed without being compared to its own predecessor.
                    if (elementToSkipIsDuplicationCurveWithReference == i)
                    {
                        intersections.RemoveAt(i);
                        elementToSkipIsDuplicationCurveWithReference = -1;
                    }
                    else if (intersections[i].Point.IsTwoPointsEqual(intersections[i - 1].Point))
                    {
                        if (!intersections[i].HasElement && intersections[i - 1].HasElement)//order of precidence to one with reference rather than without
                        {
                            intersections.RemoveAt(i);
                        }
                        else if (intersections[i].HasElement && !intersections[i - 1].HasElement)//order of precidence to one with reference rather than without
                        {
                            elementToSkipIsDuplicationCurveWithReference = i - 1;
                        }
                    }
                }

                // The loop stops at i = 1, so a mark on the first entry is handled here.
                if (elementToSkipIsDuplicationCurveWithReference == 0)
                {
                    intersections.RemoveAt(0);
                    elementToSkipIsDuplicationCurveWithReference = -1;
                }
            }
            catch { }
        }

        /// <summary>
        /// Plate ends use the frame's bottom or top rotate-by-slope setting, depending on which
        /// plate it is; any other end, or missing data, gives false.
        /// </summary>
        private static bool GetVerticalNoggingRotateBySlope(CurveAndSegmentInfo startOrEndSegment, TotalFrame frame)
        {
            if (startOrEndSegment != null && startOrEndSegment.Seg?.IsBottomOrTopPlate() == true && frame != null)
            {
                if (startOrEndSegment.Seg.IsBottomPlate())
                    return frame.IsBottomRotateBySlope();
                else
                    return frame.IsTopRotateBySlope();
            }

            return false;
        }

        /// <summary>
        /// Two independent checks. When noggings may not cross plates to studs, a bay with an end
        /// on a sloped plate has its plate ends shortened back to the nearest stud; a plate counts
        /// as not sloped when it runs along the frame's start-to-end direction or its cross product
        /// with that direction is zero or along frameBottomToTop. For diagonal placement within
        /// bounds, short bays with ends outside are skipped and long bays are pulled back inside.
        /// Returns true to skip; current, next and the center line are replaced through ref.
        /// </summary>
        private static bool CheckIfCanCross(FrameDatumPlane datumPlane,
            NoggingInfo noggingInfo,
            XYZ neededCurveDirection,
            TotalFrame totalWallFrame,
            CalculatedOuterProfile calculatedForCrossTopBottomToStudCheck,
            ref CurveAndSegmentInfo current,
            bool isHorizontalNoggings,
            XYZ frameBottomToTopDirection,
            ref CurveAndSegmentInfo next,
            ref Curve nogggingCenterLine, 
            bool skip,
            TwoBoundingPlanes bouningRangeOfValidShorthenToStud)
        {
            if (!noggingInfo.CrossTopBottomToStud && calculatedForCrossTopBottomToStudCheck != null)
            {
                try
                {
                    if (current.Seg.IsBottomOrTopPlate() || next.Seg.IsBottomOrTopPlate())
                    {
                        bool invalid = true;

                        if (current.Seg.IsBottomOrTopPlate())
                        {
                            if (current.Seg.CurveOfProfile.GetVector().IsVectorsEqualAnySide(totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ()))
                                invalid = false;

                            XYZ vv = current.Seg.CurveOfProfile.GetVector().CrossProduct(totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ()).Normalize();
                            if (vv.IsVectorsEqualAnySide(XYZ.Zero) || vv.IsVectorsEqualAnySide(frameBottomToTopDirection))
                                invalid = false;
                        }

                        if (next.Seg.IsBottomOrTopPlate())
                        {
                            if (next.Seg.CurveOfProfile.GetVector().IsVectorsEqualAnySide(totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ()))
                                invalid = false;

                            XYZ vv = next.Seg.CurveOfProfile.GetVector().CrossProduct(totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ()).Normalize();
                            if (vv.IsVectorsEqualAnySide(XYZ.Zero) || vv.IsVectorsEqualAnySide(frameBottomToTopDirection))
                                invalid = false;
                        }

                        if (invalid)
                        {
                            // The center line is intersected with the full vertical profile to
                            // find the studs it crosses; SchortenToStud expects an entry at each
                            // end point.
                            List<CurveAndSegmentInfo> fullVerticalSegments =
                                calculatedForCrossTopBottomToStudCheck
                                .GetIntersections(nogggingCenterLine, true, neededCurveDirection, datumPlane);

                            current = SchortenToStud(current, fullVerticalSegments, bouningRangeOfValidShorthenToStud);
                            // The bay is skipped when shortening makes its two ends meet; this is
                            // checked after each end is moved.
                            if (next.Point.IsAlmostEqualTo(current.Point))
                                skip = true;

                            next = SchortenToStud(next, fullVerticalSegments, bouningRangeOfValidShorthenToStud);
                            if (next.Point.IsAlmostEqualTo(current.Point))
                                skip = true;

                            // Rebuilt from the shortened points and oriented again, so the
                            // caller's later steps use the shortened bay.
                            nogggingCenterLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineBound(current.Point, next.Point), isHorizontalNoggings);
                            nogggingCenterLine = nogggingCenterLine.MakeCurveGoDirection(neededCurveDirection);
                        }
                    }
                }
                catch { }
            }

            try
            {
                // Diagonal placement means any placement type other than None.
                bool isWoodTruss = noggingInfo.DiagonalSettings.PlacementType != DiagonalNoggingPlacementType.None;
                if (isWoodTruss && bouningRangeOfValidShorthenToStud != null && noggingInfo.IsShortBays())
                {
                    // Short bays are skipped when both ends lie outside the bounds, or when one
                    // end is outside and the other also fails the tolerance check.
                    bool iis1 = !bouningRangeOfValidShorthenToStud.IsPointBetweenBounds(current.Point, true);
                    bool iis2 = !bouningRangeOfValidShorthenToStud.IsPointBetweenBounds(next.Point, true);
                    if (iis1 && iis2)
                    {
                        return true;
                    }

                    if (iis1 && !iis2 && !bouningRangeOfValidShorthenToStud.IsPointBetweenBoundsWithTolerance(next.Point, BetweenPlanesTolerance, true))
                    {
                        return true;
                    }

                    if (iis2 && !iis1 && !bouningRangeOfValidShorthenToStud.IsPointBetweenBoundsWithTolerance(current.Point, BetweenPlanesTolerance, true))
                    {
                        return true;
                    }
                }

                // Long bays: if either end fails the tolerance check, each end that also fails the
                // negated-tolerance check is shortened to a stud whatever its member type, and the
                // center line is rebuilt.
                if (isWoodTruss && bouningRangeOfValidShorthenToStud != null && noggingInfo.IsLongBays())
                {
                    if (!bouningRangeOfValidShorthenToStud.IsPointBetweenBoundsWithTolerance(current.Point, BetweenPlanesTolerance, true) ||
                        !bouningRangeOfValidShorthenToStud.IsPointBetweenBoundsWithTolerance(next.Point, BetweenPlanesTolerance, true))
                    {
                        List<CurveAndSegmentInfo> fullVerticalSegments =
                                calculatedForCrossTopBottomToStudCheck
                                .GetIntersections(nogggingCenterLine, true, neededCurveDirection, datumPlane);

                        if (!bouningRangeOfValidShorthenToStud.IsPointBetweenBoundsWithTolerance(current.Point, -BetweenPlanesTolerance, true))
                        {
                            current = SchortenToStud(current, fullVerticalSegments, bouningRangeOfValidShorthenToStud, true);
                        }

                        if (!bouningRangeOfValidShorthenToStud.IsPointBetweenBoundsWithTolerance(next.Point, -BetweenPlanesTolerance, true))
                        {
                            next = SchortenToStud(next, fullVerticalSegments, bouningRangeOfValidShorthenToStud, true);
                        }

                        nogggingCenterLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineBound(current.Point, next.Point), isHorizontalNoggings);
                        nogggingCenterLine = nogggingCenterLine.MakeCurveGoDirection(neededCurveDirection);
                    }
                }
            }
            catch
            {
            }

            // The early returns above skip the bay regardless of this value.
            return skip;
        }

        /// <summary>
        /// Example: with minLengthOfNogging 0.3, a 0.2 bay between two studs fails, but the same
        /// bay between a bottom plate and a top plate passes; a length equal to the minimum fails
        /// because the test is strict.
        /// </summary>
        private static bool IsMinLengthPass(double minLengthOfNogging, Curve nogggingCenterLine, CurveAndSegmentInfo current, CurveAndSegmentInfo next)
        {
            bool isMinLengthPass = nogggingCenterLine.Length > minLengthOfNogging;
            try
            {
                if (!isMinLengthPass)
                    isMinLengthPass = current.Seg.IsBottomOrTopPlate() && next.Seg.IsBottomOrTopPlate();
            }
            catch { }

            return isMinLengthPass;
        }

        /// <summary>
        /// Decides whether a bay whose end member belongs to an opening should run on to the
        /// following intersection. This applies only with lengthening enabled and when an edge line
        /// misses next's curve by at least NOGGING_BOTTOM_TOP_OVERLAP_DELTA. The opening's
        /// real-height box must then leave at least SplitSidingIfRemainingWidthLessThen on that
        /// side, no joined-opening box or sloped header sill may block the way, and a slanted end
        /// member needs the box on the matching side. On success i is advanced and missLastTakeNext
        /// set.
        /// </summary>
        private static bool LethThroughIfLessThenHalfIntersectsOpening(XYZ neededCurveDirection, List<OrientedXYZBox> openingBoxesRealHeight,
    XYZ arrayDirection,
    TotalFrame totalWallFrame,
    CurveAndSegmentInfo next, Curve noggingBottomCurve, Curve noggingTopLine,
    bool tryToLengthenSidingIfLesThenHaftInterectsWithOpening, ref int i, ref bool missLastTakeNext, FrameAsCurveModel frameCurveModel, List<CurveAndSegmentInfo> intersections, bool isHorizontalNoggings, CalculatedOuterProfile calculated)
        {
            try
            {
                // The non-short-circuit & still evaluates both operands; both must hold.
                if (next.HasOpeningAttached() & tryToLengthenSidingIfLesThenHaftInterectsWithOpening == true)
                {
                    bool minOn = false;
                    bool plusOn = false;
                    XYZ bottomIntersection = next.C.GetIntersectPointFirst(noggingBottomCurve);
                    XYZ topIntersection = next.C.GetIntersectPointFirst(noggingTopLine);
                    // The bottom edge misses the end member; if its distance from next's curve,
                    // measured across the nogging direction, is below the overlap delta, it is not
                    // counted as a miss.
                    if (bottomIntersection == null)
                    {
                        minOn = true;
                        if (Abs(next, noggingBottomCurve, neededCurveDirection) < GLOBAL_SETTINGS.NOGGING_BOTTOM_TOP_OVERLAP_DELTA) //check if doesnt overlap
                            minOn = false;
                    }

                    if (topIntersection == null)
                    {
                        plusOn = true;
                        if (Abs(next, noggingTopLine, neededCurveDirection) < GLOBAL_SETTINGS.NOGGING_BOTTOM_TOP_OVERLAP_DELTA) //check if doesnt overlap
                            plusOn = false;
                    }
                    // Slanted means next's curve runs along neither the frame's left-to-right nor
                    // its bottom-to-top vector; then only the side that the box delta points to
                    // may lengthen.
                    bool currentIsNotTrimmerOnTheSide = false;
                    if (plusOn | minOn)
                    {
                        var vec3 = VectorUtils.GetVectorOfCurve(next.C);
                        if (!totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight.IsVectorsEqualAnySide(vec3) && !totalWallFrame.CommonWallFrameInfo.FrameV.BottomToTop.IsVectorsEqualAnySide(vec3))
                            currentIsNotTrimmerOnTheSide = true;
                    }

                    if (plusOn | minOn)
                    {
                        OrientedXYZBox box = null;
                        try
                        {
                            // The real-height box is matched by next's opening UID; boxes marked
                            // as gaps never lengthen.
                            box = openingBoxesRealHeight.Find((x) => x.OpeningUID == next.OpeningUid);
                        }
                        catch { }
                        if (box != null && !box.IsGap)
                        {
                            Tuple<double, XYZ> tp;
                            if (plusOn)
                            {
                                // Item1 is the remaining width between the top edge and the box,
                                // measured with arrayDirection × neededCurveDirection. Example:
                                // with a threshold of 0.1, a width of 0.15 allows lengthening and
                                // 0.05 does not.
                                tp = OrientedXYZBox.GetDeltaBetweenBoxAndCurve(noggingTopLine, box, arrayDirection.CrossProduct(neededCurveDirection));
                                if (tp.Item1 >= totalWallFrame.CommonWallFrameInfo.ToolsSettings.SplitSidingIfRemainingWidthLessThen && IsPassedThroughtLineIntersectingJoinedOpening(next, i, frameCurveModel, intersections, calculated) == false)
                                {
                                    // The top side looks upward for horizontal noggings and along
                                    // left-to-right for vertical ones; the bottom side below uses
                                    // the negated vectors.
                                    XYZ direction = totalWallFrame.CommonWallFrameInfo.FrameV.BottomToTop;
                                    if (isHorizontalNoggings == false)
                                        direction = totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight;
                                    if ((currentIsNotTrimmerOnTheSide == false) || ((currentIsNotTrimmerOnTheSide == true) && tp.Item2.IsVectorPointingToSide(direction)))
                                    {
                                        // The caller's for loop adds one more to i afterwards, so
                                        // the skipped intersection never starts a bay.
                                        i++;
                                        missLastTakeNext = true;
                                        return true;
                                    }
                                }
                            }

                            if (minOn)
                            {
                                tp = OrientedXYZBox.GetDeltaBetweenBoxAndCurve(noggingBottomCurve, box, arrayDirection.CrossProduct(neededCurveDirection));
                                if (tp.Item1 >= totalWallFrame.CommonWallFrameInfo.ToolsSettings.SplitSidingIfRemainingWidthLessThen && IsPassedThroughtLineIntersectingJoinedOpening(next, i, frameCurveModel, intersections, calculated) == false)
                                {
                                    XYZ direction = totalWallFrame.CommonWallFrameInfo.FrameV.BottomToTop.Negate();
                                    if (isHorizontalNoggings == false)
                                        direction = totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight.Negate();

                                    if ((currentIsNotTrimmerOnTheSide == false) || ((currentIsNotTrimmerOnTheSide == true) && tp.Item2.IsVectorPointingToSide(direction)))
                                    {
                                        i++;
                                        missLastTakeNext = true;
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            
            return false;
        }

        /// <summary>
        /// Returns true, which blocks lengthen-through, when there is no intersection after next,
        /// when the line from next to that intersection hits the middle protection box of joined
        /// openings, or when next's opening has a sloped header sill in the calculated profile; an
        /// exception gives false.
        /// </summary>
        private static bool IsPassedThroughtLineIntersectingJoinedOpening(CurveAndSegmentInfo next,
            int i, FrameAsCurveModel frameCurveModel, List<CurveAndSegmentInfo> intersections, CalculatedOuterProfile calculated)
        {
            try
            {
                if (i + 2 >= intersections.Count)
                    return true;

                Line line = LineUtils.NewLineBound(next.Point, intersections[i + 2].Point);

                foreach (var item in frameCurveModel.ProtectionBoxesOpenings)
                {
                    if (item.OpeningUID == "--JoinedOpeningMiddleProtecttionBox--")
                    {
                        if (item.IsIntersecting(line, true))
                            return true;
                    }
                }

                var hasJSHS = calculated.VerticalAndOpenings.Any((x) => x.OpeningUid == next.OpeningUid && x.Seg.TMP_TAG == "SlopedHeaderSill");
                if (hasJSHS)
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returns whether an opening hit is reported for the bay, and sets skip to say whether the
        /// bay must be dropped. Lines are first shortened at both ends so touching a box only at
        /// the ends does not count. A center hit on a real-height box sets both flags; the
        /// edge-line tests, the lengthened-center test and the slanted-member test below can clear
        /// skip again, and a bay whose ends share one opening is forced to skip.
        /// </summary>
        private static bool CenterIntersectsOpeningBoxes(Document doc,
            List<OrientedXYZBox> openingBoxes,
            List<OrientedXYZBox> openingBoxesRealHeight,
            Curve nogggingCenterLine,
            Curve noggingBottomLine,
            bool missLastTakeNext,
            Curve noggingTopLine,
            CurveAndSegmentInfo current,
            CurveAndSegmentInfo next,
            ref bool skip,
            FrameVectorBase fv,
            bool tryToLengthenSidingIfLesThenHaftInterectsWithOpening, bool isVerticalNogging, NoggingInfo noggingInfo)
        {
            // Contact on a box edge counts as an intersection in every box test here.
            bool includeIntersectionsOnEdge = true;
            bool hasOpeningsForNoggings = false;
            try
            {
                if (openingBoxes != null)
                {
                    Curve tmpLine = BlockingUpdater.ShorthenLineForOpeningItersectionChecking(nogggingCenterLine, doc.Application);
                    Curve tmpBottomLine = BlockingUpdater.ShorthenLineForOpeningItersectionChecking(noggingBottomLine, doc.Application);
                    Curve tmpTopLine = BlockingUpdater.ShorthenLineForOpeningItersectionChecking(noggingTopLine, doc.Application);

                    // Real-height boxes decide the first hit; for vertical noggings in move mode,
                    // IsIntersectingOpeningBox also requires both edge lines to hit.
                    if (openingBoxesRealHeight.Any((x) => IsIntersectingOpeningBox(x, tmpLine, tmpBottomLine, tmpTopLine, isVerticalNogging, noggingInfo)))
                    {
                        skip = true;
                        hasOpeningsForNoggings = true;
                        // With lengthening enabled, the bay is kept if either edge line clears the
                        // boxes: the real-height boxes before any lengthen-through, the plain
                        // boxes after it; the top edge is tested only while skip is still set.
                        if (tryToLengthenSidingIfLesThenHaftInterectsWithOpening == true)
                        {
                            if (noggingBottomLine != null)
                            {
                                if (missLastTakeNext == false)
                                {
                                    if (!openingBoxesRealHeight.Any((x) => x.IsIntersecting(tmpBottomLine, includeIntersectionsOnEdge)))
                                    {
                                        skip = false;
                                    }
                                }
                                else
                                {
                                    if (!openingBoxes.Any((x) => x.IsIntersecting(tmpBottomLine, includeIntersectionsOnEdge)))
                                    {
                                        skip = false;
                                    }
                                }
                            }

                            if (noggingTopLine != null & skip == true)
                            {
                                if (missLastTakeNext == false)
                                {
                                    if (!openingBoxesRealHeight.Any((x) => x.IsIntersecting(tmpTopLine, includeIntersectionsOnEdge)))
                                    {
                                        skip = false;
                                    }
                                }
                                else
                                {
                                    if (!openingBoxes.Any((x) => x.IsIntersecting(tmpTopLine, includeIntersectionsOnEdge)))
                                    {
                                        skip = false;
                                    }
                                }
                            }
                        }

                        // After a lengthen-through, a center line that clears the plain boxes also
                        // keeps the bay.
                        if (missLastTakeNext == true && skip == true)
                        {
                            if (!openingBoxes.Any((x) => x.IsIntersecting(tmpLine, includeIntersectionsOnEdge)))
                            {
                                skip = false;
                            }
                        }
                        // Both ends on the same opening skip at this point, though the
                        // slanted-member rule below can still clear it.
                        if(current.IsEqualOpenings(next))
                        {
                            skip = true;
                        }
                        try
                        {
                            // If either end is attached to an opening and its member curve is
                            // slanted, a center line that clears the plain boxes clears both skip
                            // and the reported hit.
                            if ((!string.IsNullOrWhiteSpace(current.OpeningUid) && (!VectorUtils.GetVectorOfCurve(current.C).IsVectorsEqualAnySide(fv.LeftToRight) &&
                                !VectorUtils.GetVectorOfCurve(current.C).IsVectorsEqualAnySide(fv.BottomToTop)))
                                || (!string.IsNullOrWhiteSpace(next.OpeningUid) && (!VectorUtils.GetVectorOfCurve(next.C).IsVectorsEqualAnySide(fv.LeftToRight) &&
                                !VectorUtils.GetVectorOfCurve(next.C).IsVectorsEqualAnySide(fv.BottomToTop))))
                            {
                                if (!openingBoxes.Any((x) => x.IsIntersecting(tmpLine, includeIntersectionsOnEdge)))
                                {
                                    skip = false;
                                    hasOpeningsForNoggings = false;
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            catch
            {
            }

            return hasOpeningsForNoggings;
        }

        /// <summary>
        /// Center-line hit with edges included; for vertical noggings whose conflict resolve type
        /// is move, the bottom and top lines must hit too, so a box touched by only part of the
        /// nogging's width does not count.
        /// </summary>
        private static bool IsIntersectingOpeningBox(OrientedXYZBox box, Curve centerLine, Curve bottomLine, Curve topLine, bool isVerticalNogging, NoggingInfo noggingInfo)
        {
            bool res = box.IsIntersecting(centerLine, true);
            if (isVerticalNogging && res)
            {
                if (noggingInfo.DeleteOtherIntersectedElementsOptions.DeleteOtherElementsThenNoggingIntersectsThemResolveType.IsMove())//if move then proceed with creation, otherwise just stop nogging creation
                {
                    res = box.IsIntersecting(bottomLine, true) && box.IsIntersecting(topLine, true);
                }
            }
            return res;
        }

        /// <summary>
        /// Builds the center line and two edge lines offset by half of blockingB each way along the
        /// restricted direction, all pushed onto the datum plane. On alternating passes with
        /// UseAlternatingOffset, the line is moved from currentP by blockingB + AlternatingOffset
        /// along arrayDirection and intersected with both end member curves; if either is missed,
        /// all three lines stay null. Example: blockingB 0.15 and AlternatingOffset 0.1 move the
        /// line by 0.25, and the edges lie 0.075 on each side.
        /// </summary>
        private static void GetNoggingLines(out Curve nogggingCenterLine, out Curve noggingBottomLine, out Curve noggingTopLine, bool isHorizontalNoggings,
            FrameDatumPlane datumPlane, NoggingInfo noggingInfo, XYZ neededCurveDirection, double blockingB,
            XYZ arrayDirection, bool alternating, CurveAndSegmentInfo current, CurveAndSegmentInfo next, XYZ currentP, XYZ externalNoggingLeftToRightDirection = null)
        {
            nogggingCenterLine = null;
            noggingBottomLine = null;
            noggingTopLine = null;
            XYZ realRestrictedDirection = arrayDirection;
            if (externalNoggingLeftToRightDirection != null)
            {
                realRestrictedDirection = externalNoggingLeftToRightDirection;
            }

            if (alternating && noggingInfo.UseAlternatingOffset)
            {

                XYZ xyz = currentP + arrayDirection * (blockingB + noggingInfo.AlternatingOffset);
                Curve striaghtLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineUnbound(xyz, neededCurveDirection), isHorizontalNoggings);
                XYZ intersectionPointStart = current.C.GetIntersectPointFirst(striaghtLine);
                if (intersectionPointStart != null)
                {
                    XYZ intersectionPointEnd = next.C.GetIntersectPointFirst(striaghtLine);
                    if (intersectionPointEnd != null)
                    {
                        nogggingCenterLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineBound(intersectionPointStart, intersectionPointEnd), isHorizontalNoggings);
                        noggingBottomLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineBound(intersectionPointStart + realRestrictedDirection.Negate() * blockingB / 2, intersectionPointEnd + realRestrictedDirection.Negate() * blockingB / 2), isHorizontalNoggings);
                        noggingTopLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineBound(intersectionPointStart + realRestrictedDirection * blockingB / 2, intersectionPointEnd + realRestrictedDirection * blockingB / 2), isHorizontalNoggings);
                    }
                }
            }
            else
            {
                // Without the offset, the lines run straight between the two intersection points.
                nogggingCenterLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineBound(current.Point, next.Point), isHorizontalNoggings);
                noggingBottomLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineBound(current.Point + realRestrictedDirection.Negate() * blockingB / 2, next.Point + realRestrictedDirection.Negate() * blockingB / 2), isHorizontalNoggings);
                noggingTopLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineBound(current.Point + realRestrictedDirection * blockingB / 2, next.Point + realRestrictedDirection * blockingB / 2), isHorizontalNoggings);
            }
        }

        /// <summary>
        /// Siding configurations use B. Otherwise the choice flips between wall hosts and other
        /// hosts: on a wall it is H unless Rotate90 is set, elsewhere H only with Rotate90.
        /// Example: B 0.15 and H 0.3 on a wall without Rotate90 give 0.3; a failure keeps B.
        /// </summary>
        public static double GetBolckingSideWidth(HostObject frameHost, FamilySymbol framingSymbol, NoggingInfo noggingInfo, ConfigurationType ct)
        {
            double width = framingSymbol.GetB();
            try
            {
                if (!ConfigurationTypeUtils.IsSidingConfiguration(ct))
                {
                    if (frameHost is Autodesk.Revit.DB.Wall)
                    {
                        if (!noggingInfo.Rotate90)
                        {
                            width = framingSymbol.GetH();
                        }
                        else
                        {
                            width = framingSymbol.GetB();
                        }
                    }
                    else
                    {
                        if (noggingInfo.Rotate90)
                        {
                            width = framingSymbol.GetH();
                        }
                        else
                        {
                            width = framingSymbol.GetB();
                        }
                    }
                }
            }
            catch
            {
            }

            return width;
        }

        /// <summary>
        /// Counterpart of the side width, with no siding exception: on a wall it is B unless
        /// Rotate90 is set, elsewhere B only with Rotate90, so for a non-siding frame the side and
        /// top widths take opposite dimensions; a failure keeps B.
        /// </summary>
        public static double GetBolckingTopWidth(HostObject frameHost, FamilySymbol framingSymbol, NoggingInfo noggingInfo)
        {
            double width = framingSymbol.GetB();
            try
            {
                if (frameHost is Autodesk.Revit.DB.Wall)
                {
                    if (!noggingInfo.Rotate90)
                    {
                        width = framingSymbol.GetB();
                    }
                    else
                    {
                        width = framingSymbol.GetH();
                    }
                }
                else
                {
                    if (noggingInfo.Rotate90)
                    {
                        width = framingSymbol.GetB();
                    }
                    else
                    {
                        width = framingSymbol.GetH();
                    }
                }
            }
            catch
            {
            }

            return width;
        }

        /// <summary>
        /// Entry point for one row of an array: it builds the measuring line and runs the core
        /// routine with the array's direction, max point and left-to-right direction. number is
        /// taken by value and the updated count is returned, so the caller must store the result;
        /// rowNumber is shared by ref.
        /// </summary>
        public static int TryAddNogging(FrameDatumPlane datumPlane,
            FramePolygon framePolygon,
            double spacing,
            Document doc,
            NoggingInfo noggingInfo,
            XYZ neededCurveDirection,
            List<OrientedXYZBox> openingBoxes,
            List<OrientedXYZBox> openingBoxesRealHeight,
            CalculatedOuterProfile calculated,
            List<HorizontalFrameSegment> neededNoggings,
            double blockingB,
            ArrayNoggingsLimits arrayLimits,
            Plane tspPlane,
            XYZ measuringPoint,
            int number,
            TotalFrame frame,
            double minLengthOfNogging,
            FrameAsCurveModel frameCurveModel,
            CalculatedOuterProfile calculatedForCrossTopBottomToStudCheck,
            bool allowZeroSpacing,
            bool tryToLengthenSidingIfLesThenHaftInterectsWithOpening,
            XYZ frameBottomToTopDirection,
            ref int rowNumber,
            bool allowOnMaxPoint = false,
            TwoBoundingPlanes bouningRangeOfValidShorthenToStud = null)
        {
            // Vertical noggings are the only kind treated as not horizontal.
            bool isHorizontalNoggings = !StudTypeUtilities.IsVerticalNogging(noggingInfo.StudsType);

            try
            {
                // A null arrayLimits throws here, and the catch returns number unchanged.
                XYZ curveArrayDirection = arrayLimits.ArrayDirection;
                XYZ maxPoint = arrayLimits.MaxPoint;
                XYZ curveStartingPointMeasuringPoint = measuringPoint;

                // Unbounded line through the measuring point along the nogging direction, pushed
                // onto the datum plane.
                Curve intersectionLine = datumPlane.PushCurveOnPlane(LineUtils.NewLineUnbound(curveStartingPointMeasuringPoint, neededCurveDirection), isHorizontalNoggings);

                TryAddNogging(datumPlane,
                framePolygon,
                spacing,
                doc,
                noggingInfo,
                neededCurveDirection,
                openingBoxes,
                openingBoxesRealHeight,
                calculated,
                neededNoggings,
                blockingB,
                curveArrayDirection,
                tspPlane,
                maxPoint,
                ref number,
                frame,
                minLengthOfNogging,
                frameCurveModel,
                calculatedForCrossTopBottomToStudCheck,
                intersectionLine,
                curveStartingPointMeasuringPoint,
                isHorizontalNoggings,
                tryToLengthenSidingIfLesThenHaftInterectsWithOpening,
                frameBottomToTopDirection,
                ref rowNumber,
                arrayLimits,
                allowOnMaxPoint,
                bouningRangeOfValidShorthenToStud, arrayLimits.NoggingLeftToRightDirection);
            }
            catch { }
            return number;
        }

        /// <summary>
        /// Trims 0.30 from each end so a line that only touches an opening box at its ends does not
        /// count as a hit. Lines shorter than 0.60 are trimmed down to about twice
        /// ShortCurveTolerance t instead: a 0.5 line loses 0.25 - t at each end and keeps 2t. Lines
        /// shorter than 2t come back cast to Line, and any failure returns the input.
        /// </summary>
        public static Curve ShorthenLineForOpeningItersectionChecking(Curve curve, Autodesk.Revit.ApplicationServices.Application app)
        {
            try
            {
                double length = 0.30;

                if (curve.Length < length * 2)
                {
                    length = (curve.Length - app.ShortCurveTolerance * 2) / 2;

                    if (length < 0)
                    {
                        return curve as Line;
                    }
                }

                return curve.LenthenCurve(-length, -length);
            }
            catch { }

            return curve;
        }

        /// <summary>
        /// Same trimming rule with 0.01 per end instead of 0.30, so a line of 0.02 or more loses
        /// only 0.01 at each end.
        /// </summary>
        public static Curve ShorthenLineForOpeningItersectionCheckingOpeningLimits(Curve curve, Autodesk.Revit.ApplicationServices.Application app)
        {
            try
            {
                double length = 0.01;

                if (curve.Length < length * 2)
                {
                    length = (curve.Length - app.ShortCurveTolerance * 2) / 2;

                    if (length < 0)
                    {
                        return curve as Line;
                    }
                }

                return curve.LenthenCurve(-length, -length);
            }
            catch { }

            return curve;
        }

        /// <summary>
        /// For plate ends, or for any end when shortenAlways is set, the end moves to the nearest
        /// other intersection on the full vertical profile, measured from the entry at the end's
        /// own point. With bounds, candidates must pass the plain or the negated-tolerance bounds
        /// test, and a nearest candidate tagged TOP or BOTTOM leaves the end as it was. Example: a
        /// plate end at 0 with studs at 0.4 and 1.2 along the line moves to 0.4. Expects an entry
        /// at current.Point; both callers run it inside try blocks.
        /// </summary>
        private static CurveAndSegmentInfo SchortenToStud(CurveAndSegmentInfo current, List<CurveAndSegmentInfo> fullVerticalSegments, TwoBoundingPlanes bouningRangeOfValidShorthenToStud, bool shortenAlways = false)
        {
            if (current.Seg.IsBottomOrTopPlate() | shortenAlways)
            {
                var h = fullVerticalSegments.Find((x) => x.Point.IsAlmostEqualTo(current.Point));
                var shortest = double.MaxValue;

                CurveAndSegmentInfo correctSegment = null;
                foreach (var ver in fullVerticalSegments)
                {
                    if (!ver.Point.IsAlmostEqualTo(h.Point))
                    {
                        if (bouningRangeOfValidShorthenToStud == null || 
                            (bouningRangeOfValidShorthenToStud.IsPointBetweenBounds(ver.Point,true) == true ||
                            bouningRangeOfValidShorthenToStud.IsPointBetweenBoundsWithTolerance(ver.Point, -BetweenPlanesTolerance, true) == true))
                        {
                            var distance = ver.Point.DistanceTo(h.Point);
                            if (distance < shortest)
                            {
                                shortest = distance;
                                correctSegment = ver;
                            }
                        }
                    }
                }

                if (correctSegment != null && correctSegment.Seg.TMP_TAG !="TOP" && correctSegment.Seg.TMP_TAG != "BOTTOM")
                {
                    current = correctSegment;
                }
            }

            return current;
        }


        /// <summary>
        /// Distance between the start points of next's curve and the given curve after both are
        /// projected onto a plane normal to neededCurveDirection, so only their separation across
        /// the nogging direction counts; only end 0 of each curve is used.
        /// </summary>
        private static double Abs(CurveAndSegmentInfo next, Curve noggingBottomCurve, XYZ neededCurveDirection)
        {
            Plane projPlane = PlaneUtils.NewPlane(neededCurveDirection, XYZ.Zero);
            XYZ nextPoint = ProjectionUtils.PointProjectionOnPlane(projPlane, CurveUtils.GetEndPoint(next.C, 0));
            XYZ noggingPoint = ProjectionUtils.PointProjectionOnPlane(projPlane, CurveUtils.GetEndPoint(noggingBottomCurve, 0));
            return nextPoint.DistanceTo(noggingPoint);
        }

        /// <summary>
        /// Works out how far one nogging edge must be cut at one end, and the angle of that cut;
        /// both results come back through cutHeight and angle. The height is first taken against
        /// the nearest profile hit straight up from the end point, then refined for plate ends and
        /// sloped header sills. The angle comes from the nearest member along the edge line or from
        /// the joined member, as set out below, and heights of half blockingB or more are reset to
        /// 0.
        /// </summary>
        public static XYZ CalculateCutHeightAndAngles(Document doc,
            CurveAndSegmentInfo intersection,
            XYZ centerZ, ref double cutHeight, ref double angle,
            CalculatedOuterProfile calculated,
            bool currentintersectionIsTopBottom,
            Curve toBottomCurve,
            Curve centerLine,
            Line noggingCenterJoinsToThis,
            TotalFrame frame,
            XYZ frameBottomToTopDirection,
            XYZ neededCurveDirection,
            XYZ arrayDirection,
            string topBottomTag,
            double blockingB,
            bool rotateBySlope,
            StudType studType, bool currentIntersectionIsSlopedHeaderSill, bool isAttachedToOpening)
        {
            CurveAndSegmentInfo correctEnd = null;

            XYZ tstPoint = intersection.Point;
            try
            {
                // Kept so that a failure in the angle step can restore the incoming angle;
                // otherwise angle starts again from 0.
                double currentAngle = angle;
                angle = 0;

                Line upToTop = LineUtils.NewLineUnbound(tstPoint, frameBottomToTopDirection);
                List<CurveAndSegmentInfo> intersectionsInCurrentDirection = calculated.GetIntersections(upToTop, false);
                List<CurveAndSegmentInfo> intersectionsToBottom;
                if (intersectionsInCurrentDirection != null)
                {
                    // Nearest hit on a vertical line through the end point; an empty result throws
                    // here, and the outer catch then leaves angle at 0.
                    correctEnd = intersectionsInCurrentDirection.OrderBy((x) => x.Point.DistanceTo(tstPoint)).ToList()[0];
                    XYZ colisionWithPoint = correctEnd.Point;

                    // Both points are projected onto a plane through the origin built from the
                    // start-to-end and bottom-to-top directions, so offsets across the frame do
                    // not count; the height is negated when the vector between the two projections
                    // points along frameBottomToTop.
                    Plane framePlane = PlaneUtils.NewPlane(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), frameBottomToTopDirection, XYZ.Zero);
                    XYZ proj1 = ProjectionUtils.PointProjectionOnPlane(framePlane, colisionWithPoint);
                    XYZ proj2 = ProjectionUtils.PointProjectionOnPlane(framePlane, centerZ);

                    cutHeight = proj1.DistanceTo(proj2);
                    if (VectorUtils.GetVector(proj1, proj2).IsVectorPointingToSide(frameBottomToTopDirection))
                    {
                        cutHeight = -cutHeight;
                    }
                }

                try
                {
                    // Made unbounded so the whole edge line is tested against the profile; if this
                    // fails, the curve is used as given.
                    toBottomCurve.MakeUnbound();
                }
                catch { }
                intersectionsToBottom = calculated.GetIntersections(toBottomCurve as Line, false);
                if (currentintersectionIsTopBottom)
                {
                    try
                    {
                        // For a plate end, the SIDE rule applies only when some hits are not
                        // plates and the nearest hit is not tagged SIDE... otherwise the
                        // nearest-hit rule further down is used.
                        bool containsAllPlates = intersectionsToBottom.All((x) => x.Seg.IsBottomOrTopPlate());

                        if (!containsAllPlates)
                        {
                            containsAllPlates = intersectionsToBottom.OrderBy((x) => x.Point.DistanceTo(tstPoint)).FirstOrDefault().Seg.TMP_TAG
                             != "SIDE";
                        }

                        if (!containsAllPlates)
                        {
                            CurveAndSegmentInfo plate = intersectionsToBottom.FindAll((x) => x.Seg.TMP_TAG == "SIDE").OrderBy((x) => x.Point.DistanceTo(tstPoint)).ToList()[0];

                            if (plate != null)
                            {
                                correctEnd = plate;
                                // A vertical line through the start point of the SIDE segment
                                // gives one point on the center line and one on the joined member;
                                // their distance is the height, negated when the vector between
                                // them equals the downward direction.
                                Line checkPlateWithCenterLine = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(plate.C, 0), frameBottomToTopDirection);
                                Curve unboundedCenterLine = CurveUtils.MakeUnbound(centerLine);
                                XYZ inter = checkPlateWithCenterLine.GetIntersectPointFirst(unboundedCenterLine);

                                Line needToJoinToThisLine = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(noggingCenterJoinsToThis, 0), noggingCenterJoinsToThis.Direction);
                                XYZ join1 = checkPlateWithCenterLine.GetIntersectPointFirst(needToJoinToThisLine);

                                double distance = inter.DistanceTo(join1);
                                cutHeight = distance;
                                if (VectorUtils.GetVector(inter, join1).IsVectorsEqual(frameBottomToTopDirection.Negate()))
                                {
                                    cutHeight = -cutHeight;
                                }

                                ProfileSegment plateSegment = SegmentsInFameExtensions.SearchAnyPlateSegmentByBeamUid(frame, intersection?.Seg?.UID);
                                // When this plate's segment has top plates, the height becomes
                                // half the flange of the last connectable top plate, divided by
                                // the cosine of the angle between the start-to-end direction and
                                // the joined member, minus that distance. Example: a flange of
                                // 0.15 at angle 0 with a distance of 0.05 gives 0.075 - 0.05 =
                                // 0.025.
                                if (PlateFrameExtensionUtils.GetTopPlateCount(frame, plateSegment) > 0)
                                {
                                    double halfFlange = PlateFrameExtensionUtils.GetLastConnectableElementFlangeTopPlate(frame, plateSegment, doc, true) / 2
                                        / Math.Cos(AngleUtils.GetMinAngle(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), noggingCenterJoinsToThis.Direction));
                                    cutHeight = halfFlange - distance;
                                }
                            }
                        }
                        else
                        {
                            // Otherwise the nearest hit's line is intersected with the joined
                            // member, and the height is measured from that point to the end point
                            // with PointUtils.GetDistance along arrayDirection, negated when the
                            // vector between them points along arrayDirection.
                            if (intersectionsToBottom.Count > 0)
                            {
                                CurveAndSegmentInfo check = intersectionsToBottom.OrderBy((x) => x.Point.DistanceTo(tstPoint)).ToList()[0];

                                if (check != null)
                                {
                                    Line checkLine = check.C as Line;
                                    Line needToJoinToThisLine = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(noggingCenterJoinsToThis, 0), noggingCenterJoinsToThis.Direction);

                                    XYZ join1 = LineUtils.MakeLineUnbound(checkLine).GetIntersectPointFirst(needToJoinToThisLine);
                                    if (join1 != null)
                                    {
                                        correctEnd = check;
                                        cutHeight = PointUtils.GetDistance(join1, tstPoint, arrayDirection, 0);
                                        if (VectorUtils.GetVector(join1, tstPoint).IsVectorPointingToSide(arrayDirection))
                                        {
                                            cutHeight = -cutHeight;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else if (currentIntersectionIsSlopedHeaderSill)
                {
                    // For sloped header sills, only hits on SlopedHeaderSill segments are used for
                    // the height, with the same join-and-measure rule; the full hit list is then
                    // reloaded for the angle step.
                    intersectionsToBottom = calculated.GetIntersections(toBottomCurve as Line, true);
                    intersectionsToBottom = intersectionsToBottom.Where((x) => x.Seg.TMP_TAG == "SlopedHeaderSill").ToList();

                    if (intersectionsToBottom.Any())
                    {
                        var plate = intersectionsToBottom.OrderBy((x) => x.Point.DistanceTo(tstPoint)).ToList()[0];
                        if (plate != null)
                        {
                            Line cHeaderSill = plate.C as Line;
                            Line needToJoinToThisLine = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(noggingCenterJoinsToThis, 0), noggingCenterJoinsToThis.Direction);

                            XYZ join1 = LineUtils.MakeLineUnbound(cHeaderSill).GetIntersectPointFirst(needToJoinToThisLine);
                            if (join1 != null)
                            {
                                correctEnd = plate;
                                cutHeight = PointUtils.GetDistance(join1, tstPoint, arrayDirection, 0);
                                if (VectorUtils.GetVector(join1, tstPoint).IsVectorPointingToSide(arrayDirection))
                                {
                                    cutHeight = -cutHeight;
                                }
                            }
                        }
                    }

                    intersectionsToBottom = calculated.GetIntersections(toBottomCurve as Line, true);
                }

                try
                {
                    // Hits sorted by distance from the end point; an empty list throws on First,
                    // and the incoming angle is restored.
                    var segmentsByDistance = intersectionsToBottom.Select((intersecting) => new { intersecting, distance = intersecting.Point.DistanceTo(tstPoint) })
                        .OrderBy((x) => x.distance)
                        .Select((x) => new { Distance = x.distance, Segment = x.intersecting }).ToList();

                    var intersectingSegment = segmentsByDistance.First();

                    Curve angleCurve = intersectingSegment.Segment.C;
                    // The angle source is the height member when the cut is under half blockingB;
                    // else the joined member when the nearest hit lies more than 1.5 blockingB
                    // away, or when several hits tie at the nearest distance and one of them runs
                    // parallel to it; otherwise the nearest hit. Example with blockingB 0.15: a
                    // height of 0.05 (under 0.075) picks the height member.
                    if (correctEnd != null && !DoubleUtilities.IsMoreOrEqual(Math.Abs(cutHeight), blockingB / 2))
                    {
                        angleCurve = correctEnd.C;
                    }
                    else if (intersectingSegment.Distance > blockingB * 1.5)
                    {
                        angleCurve = noggingCenterJoinsToThis;
                    }
                    else if (segmentsByDistance.Count > 1 && segmentsByDistance.FindAll((x) => DoubleUtilities.IsDoublesEqual(x.Distance, intersectingSegment.Distance)).Count > 1
                        && segmentsByDistance.Any((x) => VectorUtils.IsVectorsEqualAnySide(VectorUtils.GetVectorOfCurve(x.Segment.C), VectorUtils.GetVectorOfCurve(noggingCenterJoinsToThis))))
                    {
                        angleCurve = noggingCenterJoinsToThis;
                    }


                    angle = GetAngle(neededCurveDirection, angleCurve, frameBottomToTopDirection, frame.CommonWallFrameInfo.FrameV.Normal, rotateBySlope, studType, out double angleOnZPlane);
                }
                catch
                {
                    angle = currentAngle;
                }
            }
            catch
            {
            }

            // A cut of half the nogging width or more is dropped: with blockingB 0.15, a height of
            // -0.1 becomes 0.
            if (DoubleUtilities.IsMoreOrEqual(Math.Abs(cutHeight), blockingB / 2))
                cutHeight = 0;

            return null;
        }

        /// <summary>
        /// Slope of the nogging against curve c. BeamCreator.GetSlope always supplies
        /// angleOnZPlane; while DIAGONAL_NOGGINGS is on and the nogging is not vertical, the slope
        /// itself comes from GetStartSlopeNewWay with the given normal instead. A slope of ±π/2 or
        /// ±2π, or any exception, gives 0.
        /// </summary>
        public static double GetAngle(XYZ neededCurveDirection, Curve c, XYZ frameBottomToTopDirection, XYZ normal, bool rotateBySlope, StudType studType, out double angleOnZPlane)
        {
            angleOnZPlane = 0;
            try
            {
                double slope = BeamCreator.GetSlope(VectorUtils.GetVectorOfCurve(c), neededCurveDirection, frameBottomToTopDirection, rotateBySlope, out angleOnZPlane);

                if (DIAGONAL_NOGGINGS == true && StudTypeUtilities.IsVerticalNogging(studType) == false)
                {
                    slope = GetStartSlopeNewWay(neededCurveDirection, VectorUtils.GetVectorOfCurve(c), normal, rotateBySlope, false, false);
                }

                if (DoubleUtilities.IsDoublesEqual(Math.Abs(slope), Math.PI * 2) == false && DoubleUtilities.IsDoublesEqual(Math.Abs(slope), Math.PI / 2) == false)
                {
                    return slope;
                }
            }
            catch
            {
            }

            return 0;
        }

        ///<summary>Calculates [angle] between vector [currentDirection] and [nextDirection] on a plane with the given normal vector 
        ///(if rotateBySlope!=true, both vectors will be projected to the XY plane) </summary>
        public static double GetStartSlopeNewWay(XYZ currentDirection,
            XYZ nextDirection,
            XYZ normal,
            bool rotateBySlope,
            bool isTopBottomPlateAngleFromPerpendicular = false,
            bool specialCase = false)
        {
            // The magnitude comes from AngleUtils.GetMinAngle against nextDirection, or against
            // nextDirection × normal in the perpendicular plate variant. The sign comes from
            // AngleOnPlaneTo around normal, measured before any projection. Example: an
            // orientation of 100° negates the angle and one of 80° keeps it; results of ±90°
            // become 0.
            XYZ nextDirectionV1 = nextDirection;
            XYZ currentDirectionV1 = currentDirection;
            XYZ nextDirectionAngleReference = nextDirection;
            if (isTopBottomPlateAngleFromPerpendicular)
            {
                nextDirectionAngleReference = nextDirectionV1.CrossProduct(normal);
            }

            double angle = AngleUtils.GetMinAngle(nextDirectionAngleReference, currentDirectionV1);

            // Both halves require specialCase, so this is simply specialCase; it flips
            // nextDirection when the minimum angle matches the reversed reference but not the
            // reference itself, which changes only the orientation used for the sign.
            if ((!isTopBottomPlateAngleFromPerpendicular && specialCase)
                || (specialCase && isTopBottomPlateAngleFromPerpendicular))
            {
                if (isTopBottomPlateAngleFromPerpendicular)
                {
                    if (!DoubleUtilities.IsDoublesEqual(currentDirectionV1.AngleTo(nextDirectionAngleReference), angle)
                        && DoubleUtilities.IsDoublesEqual(currentDirectionV1.AngleTo(nextDirectionAngleReference.Negate()), angle))
                    {
                        nextDirection = nextDirection.Negate();
                    }
                }
                else
                {
                    if (!DoubleUtilities.IsDoublesEqual(currentDirectionV1.AngleTo(nextDirection), angle)
                        && DoubleUtilities.IsDoublesEqual(currentDirectionV1.AngleTo(nextDirection.Negate()), angle))
                    {
                        nextDirection = nextDirection.Negate();
                    }
                }
            }

            double orientationAngle = currentDirectionV1.AngleOnPlaneTo(nextDirection, normal);
            // After projecting to Z = 0, the reference is the projected nextDirection, also in the
            // perpendicular variant.
            if (!rotateBySlope)
            {
                nextDirectionV1 = nextDirectionV1.GetXYZWithZ(0);
                currentDirectionV1 = currentDirectionV1.GetXYZWithZ(0);
                nextDirectionAngleReference = nextDirection.GetXYZWithZ(0);

                angle = AngleUtils.GetMinAngle(nextDirectionAngleReference, currentDirectionV1);
                angle = AngleUtils.GetMinAngle(nextDirectionAngleReference, currentDirectionV1);
            }

            // Same as orientationAngle > π/2, since any value above 3π/2 also exceeds π/2.
            if ((orientationAngle > 0) && orientationAngle > Math.PI / 2 || orientationAngle > Math.PI * 3 / 2)
            {
                angle = -angle;
            }

            angle = SpecialCase90Degree(angle);

            return angle;
        }

        /// <summary>
        /// A cut of ±90° is treated as no cut.
        /// </summary>
        private static double SpecialCase90Degree(double slope)
        {
            if (DoubleUtilities.Is90OrMinus90Angle(slope))
                slope = 0;
            return slope;
        }


        ///<summary>Calculates the end angle between the current and the next segment vectors</summary> 
        public static double GetEndSlopeNewWay(XYZ segCurrentVec, XYZ segNextVec, bool rotateBySlope, XYZ normal, bool isTopBottomPlateAngleFromPerpendicular = false)
        {
            // The result has magnitude min(a, π - a), where a is GetRealAngle between the
            // reference vector and segNextVec; isFlipVector and the side test set its sign.
            // Example: a = π/3 with no flip and a passing side test gives π/3, and with a flip
            // gives -π/3. Without rotateBySlope both vectors are projected to Z = 0 and the
            // reference is current × BasisZ, whatever the perpendicular flag says.
            var v0 = segCurrentVec;
            if (isTopBottomPlateAngleFromPerpendicular)
            {
                v0 = segCurrentVec.CrossProduct(normal);
            }

            double realAngle = v0.GetRealAngle(segNextVec);
            if (!rotateBySlope)
            {
                segNextVec = segNextVec.GetXYZWithZ(0);
                segCurrentVec = segCurrentVec.GetXYZWithZ(0);
                v0 = segCurrentVec.CrossProduct(XYZ.BasisZ);
                realAngle = v0.GetRealAngle(segNextVec);
            }

            // Flip when the angle from segNextVec to the reversed current vector around normal
            // exceeds π.
            var isFlipVector = (segNextVec.AngleOnPlaneTo(segCurrentVec.Negate(), normal) > Math.PI);

            realAngle = Math.PI - realAngle;

            if (isFlipVector)
            {
                if (realAngle > Math.PI / 2)
                {
                    realAngle = Math.PI - realAngle;
                }
            }
            else
            {
                if (realAngle > Math.PI / 2)
                {
                    realAngle = -(Math.PI - realAngle);
                }
                else
                {
                    realAngle = -realAngle;
                }
            }

            // Reverses the sign when the side test between the current and next vectors fails.
            if (!VectorUtils.IsVectorPointingToSide(segCurrentVec, segNextVec, 0))
            {
                realAngle = -realAngle;
            }

            realAngle = SpecialCase90Degree(realAngle);

            return -realAngle;
        }

        ///<summary>Calcs stud transform trim angle</summary>
        public static double GetStudSlopeNewWay(XYZ currentDirection, XYZ currentFacing, XYZ cutPlaneLine)
        {
            // Measures the cut on the plane whose normal comes from the stud direction and facing,
            // from the facing to the cut line; a null direction or facing, or an exception, gives
            // 0, and ±90° also becomes 0.
            try
            {
                if (currentDirection != null && currentFacing != null)
                {
                    XYZ measurePlaneNormal = GetStudSlopesMeasuringPlaneNormal(currentDirection, currentFacing);
                    return SpecialCase90Degree(GetSlopeWithSign(currentFacing, cutPlaneLine, measurePlaneNormal));
                }
            }
            catch
            {
            }

            return 0;
        }


        ///<summary>Creates plane normal from two vectors</summary>
        public static XYZ GetStudSlopesMeasuringPlaneNormal(XYZ currentDirection, XYZ currentFacing)
        {
            // Negated cross product of direction and facing, at unit length.
            XYZ normal = currentDirection.CrossProduct(currentFacing).Negate().Normalize();

            return normal;
        }

        /// <summary>
        /// Takes the smaller of the two on-plane angles, to the cut line and to its reverse, which
        /// is always below π. Angles that DoubleUtilities.IsBetween places within 0 to π/2 are
        /// negated, and larger ones become π minus the angle. Example: 30° and 210° give -30°; 120°
        /// and 300° give 60°. A null normal or an exception gives 0.
        /// </summary>
        public static double GetSlopeWithSign(XYZ beamCutZeroVector, XYZ cutPlaneLine, XYZ measurePlaneNormal)
        {
            double val = 0;
            try
            {
                if (measurePlaneNormal != null)
                {
                    val = new double[]
                     {
                        beamCutZeroVector.AngleOnPlaneTo(cutPlaneLine, measurePlaneNormal)
                     ,
                        beamCutZeroVector.AngleOnPlaneTo(cutPlaneLine.Negate(), measurePlaneNormal)
                     }
                         .GetMin();

                    if (DoubleUtilities.IsBetween(val, 0, Math.PI / 2))
                        val = -val;
                    else
                        val = Math.PI - val;
                }
            }
            catch
            { }
            return val;
        }
    }
}
