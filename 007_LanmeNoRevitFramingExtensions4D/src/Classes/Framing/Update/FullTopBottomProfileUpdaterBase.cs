/*
 * Computes how top and bottom plate curves are lengthened and how end data carries over when a
 * plate is split, then writes the results to Revit beam parameters. AddWallSideOffsetsIfNeeded
 * extends a segment's insertion curve by its V-join and side-cut-opening distances and records
 * matching EndLengthen planes on the segment. GetSplitSegmentParameters builds a new segment for
 * one piece of a split plate, copying end data only for the end that piece shares with the uncut
 * line. InitSplitBeamGetIsLockedPosition, SetSplitParameters and ApplyGapInLayerSettings then
 * write split information onto the placed beam. The remaining static predicates decide whether a
 * plate is kept or rejected.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions;
using System;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Geometry.Extensions;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Plain data holder: the constructor copies both arguments into public, mutable fields.
    /// </summary>
    public class InersectionResult
    {
        public XYZ Point;
        public bool DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes = false;
        public InersectionResult(XYZ point, bool doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes)
        {
            this.Point = point;
            this.DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes = doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes;
        }
    }

    public class FullTopBottomProfileUpdaterBase
    {
        /// <summary>
        /// Static and mutable, so it is shared by every caller. When true,
        /// GetSplitSegmentParameters copies the lengthen setting and join element from the uncut
        /// segment; when false, it calls the supplied callback instead.
        /// </summary>
        public static bool IsNewWayOfDetectingLengthenParametersForSplitted = true;
        /// <summary>
        /// Returns insertCurve lengthened at each end. As a side effect it sets
        /// segment.LeftLengthen and RightLengthen, and possibly JoinsToOnStart and JoinsToOnEnd.
        /// The V-join and side-cut distances are measured along startToEndDirection and are
        /// converted to distances along the curve's own direction before use.
        /// </summary>
        public static Curve AddWallSideOffsetsIfNeeded(
            ProfileSegment segment
            , Curve insertCurve, XYZ startToEndDirection, bool startIsSplited = false, bool endIsSplited = false)
        {
            try
            {
                XYZ segmentCurveStartToEndDir = insertCurve.GetVectorOfCurve();
                XYZ topBottomStudVecotBotToTop = startToEndDirection;
                double ddp = segmentCurveStartToEndDir.DotProduct(topBottomStudVecotBotToTop);
                bool needToSwapSideOffsetsStartEnd = false;
                // Only for roof rafter hosts, and only when the curve clearly runs against
                // startToEndDirection, is the curve reversed. For example, a dot product of -0.8
                // reverses it, while a value equal to zero within tolerance (a perpendicular
                // curve) leaves it unchanged.
                if (ddp < 0 && !DoubleUtilities.IsDoublesEqual(ddp, 0) && GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.RafterFrame)
                {
                    insertCurve = insertCurve.ReverseCurve();
                    // Negating the reversed curve's vector restores the pre-reversal direction,
                    // and that direction is what the distance conversions below use.
                    segmentCurveStartToEndDir = insertCurve.GetVectorOfCurve().Negate();
                    needToSwapSideOffsetsStartEnd = true;
                }

                double endLengthenV = segment.VJoinData.End.LengthenV;
                double startLengthenV = segment.VJoinData.Start.LengthenV;

                // The join data stores distances along startToEndDirection; each is converted to
                // the equivalent distance along the curve direction, so a sloped curve is
                // lengthened by the matching amount along itself.
                startLengthenV = startLengthenV.ConvertDistanceInSrcVectorToDistanceInDestVector(startToEndDirection, segmentCurveStartToEndDir);
                endLengthenV = endLengthenV.ConvertDistanceInSrcVectorToDistanceInDestVector(startToEndDirection, segmentCurveStartToEndDir);

                // A split end meets another piece of the same plate, so V-join lengthening is
                // dropped there. Side-cut-opening lengthening further down still applies to that
                // end.
                if (startIsSplited) startLengthenV = 0;
                if (endIsSplited) endLengthenV = 0;

                if (!DoubleUtilities.IsDoublesEqual(startLengthenV, 0) || !DoubleUtilities.IsDoublesEqual(endLengthenV, 0))
                {
                    // The start plane is built at the curve's start point, facing against
                    // startToEndDirection. Each later assignment replaces the earlier one, so a
                    // miter plane overrides a miter normal, which overrides the plain lengthen.
                    // The miter-normal variant keeps only the plain plane's origin.
                    if (!DoubleUtilities.IsZero(startLengthenV))
                    {
                        segment.LeftLengthen = EndLengthen.CreateOrSetToPoint(segment.LeftLengthen, insertCurve.GetEndPoint(0), startToEndDirection.Negate(), startLengthenV);
                        if (segment.VJoinData.Start.MiterNormal != null)
                            segment.LeftLengthen = new EndLengthen(segment.VJoinData.Start.MiterNormal, segment.LeftLengthen.Plane.Origin, EndLengthenType.ExternallyLengthenedByOtherElements);
                        if (segment.VJoinData.Start.MiterPlane != null)
                            segment.LeftLengthen = new EndLengthen(segment.VJoinData.Start.MiterPlane, EndLengthenType.ExternallyLengthenedByOtherElements);
                    }

                    if (!DoubleUtilities.IsZero(endLengthenV))
                    {
                        // The end is handled in the same order, with the plane placed at the
                        // curve's end point and facing along startToEndDirection.
                        segment.RightLengthen = EndLengthen.CreateOrSetToPoint(segment.RightLengthen, insertCurve.GetEndPoint(1), startToEndDirection, endLengthenV);
                        if (segment.VJoinData.End.MiterNormal != null)
                            segment.RightLengthen = new EndLengthen(segment.VJoinData.End.MiterNormal, segment.RightLengthen.Plane.Origin, EndLengthenType.ExternallyLengthenedByOtherElements);
                        if (segment.VJoinData.End.MiterPlane != null)
                            segment.RightLengthen = new EndLengthen(segment.VJoinData.End.MiterPlane, EndLengthenType.ExternallyLengthenedByOtherElements);
                    }

                    // The planes above are created before this lengthening, so they sit at the
                    // unlengthened end points.
                    if (!needToSwapSideOffsetsStartEnd)
                    {
                        insertCurve = insertCurve.LenthenCurve(startLengthenV, endLengthenV);
                    }
                    else
                    {
                        insertCurve = insertCurve.LenthenCurve(startLengthenV, endLengthenV);
                    }
                }

                // The null-conditional check skips this block for a segment with no
                // side-cut-opening connection or one that reports none. The EndLengthen set here
                // is placed at the curve's current end points, which already include any V-join
                // lengthening.
                if (segment.SideCutOpeningConnection?.HasConnection() ?? false)
                {
                    double startLen = segment.SideCutOpeningConnection.Start.LengthenDistance.ConvertDistanceInSrcVectorToDistanceInDestVector(startToEndDirection, segmentCurveStartToEndDir);
                    double endLen = segment.SideCutOpeningConnection.End.LengthenDistance.ConvertDistanceInSrcVectorToDistanceInDestVector(startToEndDirection, segmentCurveStartToEndDir);

                    if (!DoubleUtilities.IsZero(startLen))
                    {
                        segment.LeftLengthen = EndLengthen.CreateOrSetToPoint(segment.LeftLengthen, insertCurve.GetEndPoint(0), startToEndDirection.Negate(), startLen);
                        // An attached cripple beam becomes the segment's start join element; the
                        // as-cast yields null when it is not a FamilyInstance.
                        if (segment.SideCutOpeningConnection.Start.CrippleBeam != null)
                            segment.JoinsToOnStart = segment.SideCutOpeningConnection.Start.CrippleBeam as FamilyInstance;
                    }

                    if (!DoubleUtilities.IsZero(endLen))
                    {
                        segment.RightLengthen = EndLengthen.CreateOrSetToPoint(segment.RightLengthen, insertCurve.GetEndPoint(1), startToEndDirection, endLen);
                        if (segment.SideCutOpeningConnection.End.CrippleBeam != null)
                            segment.JoinsToOnEnd = segment.SideCutOpeningConnection.End.CrippleBeam as FamilyInstance;
                    }

                    insertCurve = insertCurve.LenthenCurve(startLen, endLen);
                }
            }
            catch
            {

            }
            return insertCurve;
        }




        /// <summary>
        /// Invalid only when the profile curve is parallel to the frame's bottom-to-top direction,
        /// within tolerance 0.001, and a ridge is on. Every non-vertical segment, and every segment
        /// when the ridge is off, is valid.
        /// </summary>
        public static bool TopProfileIsValid(ProfileSegment topSegment, XYZ frameBottomToTopDirection, bool isRidgeOn)
        {
            bool valid = !frameBottomToTopDirection.IsCollinearVectors(topSegment.ProfileCurve.GetVector(),0.001);
            if(!valid && !isRidgeOn)
            {
                valid = true;
            }
            return valid;
        }


        /// <summary>
        /// Every piece starts with neutral ends: the given slope at both ends, zero flanges of type
        /// Node, and no end-left or end-right flag. Only the end shared with the uncut line,
        /// matched by start point first and then by end point, inherits the uncut segment's end
        /// data. When neither end matches, both stay neutral. The new segment reuses the uncut
        /// segment's ProfileCurve object.
        /// </summary>
        public static ProfileSegment GetSplitSegmentParameters(Curve unCutLine, Curve cut,
                FramingBeam splitFramingBeam,
                ProfileSegment unCutSegment,
                double slope,
                Func<bool, ProfileSegment, double> setMostLeftAndRightFlangeCallback = null)
        {
            ProfileSegment segment = new ProfileSegment();
            try
            {
                segment.ProfileCurve = unCutSegment.ProfileCurve;
                segment.IsEndLeft = false;
                segment.IsEndRight = false;
                segment.SlopeP0 = slope;
                segment.SlopeP1 = slope;
                segment.StartFlange = 0;
                segment.EndFlange = 0;
                segment.StartFlangeType = segment.EndFlangeType = StartFlangeType.Node;
                segment.RoofSlope = unCutSegment.RoofSlope;
                // The start is tested first, so a piece whose start and end both match the uncut
                // line inherits only start data.
                if (CurveUtils.GetEndPoint(unCutLine, 0).IsTwoPointsEqual(CurveUtils.GetEndPoint(cut, 0)))
                {
                    segment.SlopeP0 = unCutSegment.SlopeP0;
                    segment.SlopeP0onZPlane = unCutSegment.SlopeP0onZPlane;
                    segment.StartFlange = unCutSegment.StartFlange;
                    segment.StartFlangeType = unCutSegment.StartFlangeType;
                    segment.IsEndLeft = unCutSegment.IsEndLeft;
                    segment.IsTConnectionStart = unCutSegment.IsTConnectionStart;

                    // An opening cut at the start replaces the inherited flange with the stored
                    // cut flange and marks its type External.
                    if (unCutSegment.StartIsCuttedByOpening)
                    {
                        segment.StartFlange = unCutSegment.StartIsCuttedFlange;
                        segment.StartFlangeType = StartFlangeType.External;
                        segment.StartIsCuttedFlange = unCutSegment.StartIsCuttedFlange;
                    }
      
                    // When the split beam carries end split info, the shared start's flags are
                    // reasserted and the end's end flag and T-connection flag are explicitly
                    // cleared.
                    if (splitFramingBeam.HasEndSplitInfo())
                    {
                        if (segment.StartFlange == -99)
                        {
                            segment.StartFlange = 0;
                            segment.StartFlangeType = StartFlangeType.External;
                        }

                        // The start lengthen setting is copied only if the uncut segment has it,
                        // so a missing setting stays absent instead of becoming zero.
                        if(IsNewWayOfDetectingLengthenParametersForSplitted)
                        {
                            if (unCutSegment.HasSetting(GLOBAL_PARAMETERS.GetBeamLenghthenStartParameterName()))
                            {
                                double lenBeam;
                                unCutSegment.GetSetting(GLOBAL_PARAMETERS.GetBeamLenghthenStartParameterName(), out lenBeam);
                                segment.SetSetting(GLOBAL_PARAMETERS.GetBeamLenghthenStartParameterName(), lenBeam);
                            }
                            segment.JoinsToOnStart = unCutSegment.JoinsToOnStart;
                        }
                        else
                        {
                            // The callback computes the value instead; its return value is
                            // ignored.
                            setMostLeftAndRightFlangeCallback(true, segment);
                        }

                        segment.IsEndLeft = unCutSegment.IsEndLeft;
                        segment.IsTConnectionStart = unCutSegment.IsTConnectionStart;
                        segment.IsEndRight = false;
                        segment.IsTConnectionEnd = false;
                    }
                    // Copied whenever the start matches, whether or not split info exists.
                    segment.VJoinData.Start.LengthenSolidV = unCutSegment.VJoinData.Start.LengthenSolidV;
                }
                else if (CurveUtils.GetEndPoint(unCutLine, 1).IsTwoPointsEqual(CurveUtils.GetEndPoint(cut, 1)))
                {
                    segment.SlopeP1 = unCutSegment.SlopeP1;
                    segment.SlopeP1onZPlane = unCutSegment.SlopeP1onZPlane;
                    segment.EndFlange = unCutSegment.EndFlange;
                    segment.EndFlangeType = unCutSegment.EndFlangeType;
                    segment.IsEndRight = unCutSegment.IsEndRight;
                    segment.IsTConnectionEnd = unCutSegment.IsTConnectionEnd;

                    if (unCutSegment.EndIsCuttedByOpening)
                    {
                        segment.EndFlange = unCutSegment.EndIsCuttedByFlange;
                        segment.EndFlangeType = StartFlangeType.External;
                        segment.EndIsCuttedByFlange = unCutSegment.EndIsCuttedByFlange;
                    }
                    if (splitFramingBeam.HasStartSplitInfo())
                    {
                        if (segment.EndFlange == -99)
                        {
                            segment.EndFlange = 0;
                            segment.EndFlangeType = StartFlangeType.External;
                        }
                        if (IsNewWayOfDetectingLengthenParametersForSplitted)
                        {
                            if (unCutSegment.HasSetting(GLOBAL_PARAMETERS.GetBeamLenghthenEndParameterName()))
                            {
                                double lenBeam;
                                unCutSegment.GetSetting(GLOBAL_PARAMETERS.GetBeamLenghthenEndParameterName(), out lenBeam);
                                segment.SetSetting(GLOBAL_PARAMETERS.GetBeamLenghthenEndParameterName(), lenBeam);
                            }
                            segment.JoinsToOnEnd = unCutSegment.JoinsToOnEnd;
                        }
                        else
                        {
                            setMostLeftAndRightFlangeCallback(false, segment);
                        }

                        segment.IsEndLeft = false;
                        segment.IsTConnectionStart = false;

                        segment.IsEndRight = unCutSegment.IsEndRight;
                        segment.IsTConnectionEnd = unCutSegment.IsTConnectionEnd;
                    }
                    segment.VJoinData.End.LengthenSolidV = unCutSegment.VJoinData.End.LengthenSolidV;
                }

                // Opening-cut flags are derived from the end flags rather than copied. For
                // example, a start-matching piece whose uncut segment had IsEndLeft true gets
                // StartIsCuttedByOpening true, while EndIsCuttedByOpening is false because
                // IsEndRight stayed false.
                segment.StartIsCuttedByOpening = segment.IsEndLeft;
                segment.EndIsCuttedByOpening = segment.IsEndRight;
            }
            catch
            {

            }
            return segment;
        }


        /// <summary>
        /// Returns the locked state, read before any parameter writes so those writes cannot change
        /// the result. Only when writeOtherData is true and settings exist does each end split for
        /// a top/bottom plate get its side flag cleared, its cuts removed and its split data
        /// written. buildInPlaceParameterSet is true only if some FrameEndSplitData was written.
        /// </summary>
        public static bool InitSplitBeamGetIsLockedPosition(FramingBeam splitFramingBeam, Element beam,
            ProfileSegment segment,
            bool writeOtherData,
            out bool buildInPlaceParameterSet)
        {
            buildInPlaceParameterSet = false;
            var beamIsLocked = beam.IsBeamLocked();
            try
            {
                if (splitFramingBeam != null && beam != null && writeOtherData && splitFramingBeam.Settings != null)
                {
                    StudsSplitsPlateInfo startSplitInfo = splitFramingBeam.GetStartSplitInfo();
                    if (startSplitInfo != null && startSplitInfo.SplitReason == SplitReasons.TopBottomPlateSplit)
                    {
                        beam.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, false);
                        beam.RemoveCuts();
                        if (startSplitInfo.FrameEndSplitData != null)
                        {
                            // The true argument marks the start end; the end branch passes false.
                            startSplitInfo.FrameEndSplitData.SetToElement(beam, true);
                            buildInPlaceParameterSet = true;
                        }
                        else
                        {
                            // Without split data, defaults derived from the segment are written
                            // instead, and buildInPlaceParameterSet is not set for this end.
                            FrameJoinSplitData.SetDefaultValues(beam, segment);
                        }
                        // Optional, and written after the join data whichever path above was
                        // taken.
                        startSplitInfo.AutoPlateSplitData?.SetToElement(beam);
                    }
                    StudsSplitsPlateInfo endSplitInfo = splitFramingBeam.GetEndSplitInfo();
                    if (endSplitInfo != null && endSplitInfo.SplitReason == SplitReasons.TopBottomPlateSplit)
                    {
                        beam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, false);
                        beam.RemoveCuts();

                        if (endSplitInfo.FrameEndSplitData != null)
                        {
                            endSplitInfo.FrameEndSplitData.SetToElement(beam, false);
                            buildInPlaceParameterSet = true;
                        }
                        else
                        {
                            FrameJoinSplitData.SetDefaultValues(beam, segment);
                        }
       
                        endSplitInfo.AutoPlateSplitData?.SetToElement(beam);
                    }
                }
            }
            catch
            {
            }
            return beamIsLocked;
        }


        /// <summary>
        /// True only when exactly one restriction is set and the curve contradicts it. A curve
        /// parallel to the frame's left-to-right direction, in either orientation, counts as
        /// horizontal. Example: allowOnlyOnSloped true with a horizontal curve gives equalAnySide
        /// true and allowOnlyOnHorizontal false, so the plate is disallowed. Equal flags or a
        /// missing curve disallow nothing.
        /// </summary>
        public static bool IsPlateDisallowedBecauseOfAllowOnSlopedOrHorizontalFrameSettings(ProfileSegment segment, FrameVectorBase fv, bool allowOnlyOnSloped, bool allowOnlyOnHorizontal)
        {
            if (segment?.ProfileCurve != null)
            {
                if (allowOnlyOnHorizontal != allowOnlyOnSloped)
                {
                    Curve curve = segment.ProfileCurve.GetCurve();
                    var equalAnySide = fv.LeftToRight.IsVectorsEqualAnySide(curve.GetVectorOfCurve());
                    return (equalAnySide && allowOnlyOnHorizontal == false) ||
                                    (!equalAnySide && allowOnlyOnSloped == false);
                }
            }
            return false;
        }


        /// <summary>
        /// Applies only to curves parallel to the frame's bottom-to-top direction, in either
        /// orientation. The comparison is inclusive, so a curve exactly at the bottom-stud minimal
        /// distance counts as too short.
        /// </summary>
        public static bool IfVerticalAndLengthIsLessThenMinAllowed(TotalFrame frame, Curve insertCurve)
        {
            if (frame.CommonWallFrameInfo.FrameV.BottomToTop.IsVectorsEqualAnySide(insertCurve.GetVectorOfCurve()))
            {
                double minDist = frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.BottomStud);
                if (insertCurve.Length.IsLessOrEqual(minDist))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// A split end's brace slope angle is 0 when the global perpendicular-split setting is on,
        /// and the given slope otherwise; that end is then marked as split. Ends without split info
        /// are not written, so their existing values remain.
        /// </summary>
        public static void SetSplitParameters(Element beam, double slope, bool hasStartSplitInfo, bool hasEndSplitInfo)
        {
            if (GLOBAL_SETTINGS.SPLIT_TOP_BOTTOM_PLATE_PERPENDICULAR)
            {
                if (hasStartSplitInfo)
                {
                    beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_START, 0);
                }
                if (hasEndSplitInfo)
                {
                    beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_END, 0);
                }
            }
            else
            {
                if (hasStartSplitInfo)
                {
                    beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_START, slope);
                }

                if (hasEndSplitInfo)
                {
                    beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_END, slope);
                }
            }

            if (hasStartSplitInfo)
            {
                beam.SetBeamStartIsSplited();
            }

            if (hasEndSplitInfo)
            {
                beam.SetBeamEndIsSplited();
            }
        }


        /// <summary>
        /// Writes each end's gap-in-layer lengthen distance into the same start and end lengthen
        /// parameters that GetSplitSegmentParameters copies as segment settings. An end without
        /// info or without FrameEndSplitData keeps its current parameter value.
        /// </summary>
        public static void ApplyGapInLayerSettings(Element beam, FramingBeam splitFramingBeam)
        {
            try
            {
                TJoinGapSplitInfo splitJointInfoStart = splitFramingBeam.GetStartGapInLayerSplitInfo();
                TJoinGapSplitInfo splitJointInfoEnd = splitFramingBeam.GetEndGapInLayerSplitInfo();

                if (splitJointInfoStart?.FrameEndSplitData != null)
                    beam.SetParameterValue(GLOBAL_PARAMETERS.GetBeamLenghthenStartParameterName(), splitJointInfoStart.FrameEndSplitData.LengthenDistance);
                
                if (splitJointInfoEnd?.FrameEndSplitData != null)
                    beam.SetParameterValue(GLOBAL_PARAMETERS.GetBeamLenghthenEndParameterName(), splitJointInfoEnd.FrameEndSplitData.LengthenDistance);
            }
            catch
            {
            }
        }
    }
}
