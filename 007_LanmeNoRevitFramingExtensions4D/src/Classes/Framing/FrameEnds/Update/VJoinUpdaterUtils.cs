/*
 * Writes V-join parameters onto the framing beams at an angled wall end. SetVConnectionParameters
 * handles one side beam. It marks which end the beam is on and sets its angle. It then builds a
 * plane at the beam's start, with the frame's left-to-right direction as normal (reversed for the
 * right end). In each of the top, bottom, top cover and bottom pad plate groups it picks the
 * segment nearest that plane. That segment's beams nearest the plane get the plate angle and V
 * flag, and its other beams get zero and the opposite flag. Noggings are set separately from the
 * frame's end segments.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Update;

public static class VJoinUpdaterUtils
{
    /// <summary>
    /// Left and right differ only in the position value (0 or 1), which start or end parameter pair
    /// is written, and the sign of the plane normal. The flag value passed to the plate step is
    /// always true.
    /// </summary>
    public static void SetVConnectionParameters(EndFrameSegment sideSegment, TotalFrame frame,
        FamilyInstance sideBeam, double angleForTopBottomBeams, double angleForSideBeams, Document doc)
    {
        if (sideSegment.Side == FrameSide.Left)
        {
            sideBeam.SetParameterValue(GLOBAL_PARAMETERS.V_JOIN_POSITION, 0);
            sideBeam.SetParameterValue(
                GLOBAL_PARAMETERS.V_JOIN_ANGLE_START,
                angleForSideBeams);
            // Any exception in the plate updates is swallowed. The side beam's own position and
            // angle stay written, and regeneration below still runs.
            try
            {
                // For the left end the plane normal is the frame's left-to-right direction. The
                // right branch reverses it, so the same closest-to-plane search works from the
                // other end.
                XYZ sidePlaneNormal = frame.CommonWallFrameInfo.FrameV.LeftToRight;
                SetVJoinAngleForTopBotomBeamsJoiningSide(frame, sideBeam, angleForTopBottomBeams, doc,
                    sidePlaneNormal,
                    GLOBAL_PARAMETERS.V_JOIN_ANGLE_START, sideSegment);
                // Plates nearest the left end get START_V true and the rest of that segment's
                // plates false.
                SetVStartEndForPlates(frame, sideBeam, true, doc, sidePlaneNormal, GLOBAL_PARAMETERS.START_V,
                    sideSegment);
            }
            catch
            {
            }

            // Regenerates after the writes whether the plate updates succeeded or threw, so the
            // model reflects the new parameter values.
            sideBeam.Document.RegenerateDocument();
        }
        else
        {
            // Position 1 marks the right end and pairs with the END parameters. Position 0 and the
            // START parameters mark the left end.
            sideBeam.SetParameterValue(GLOBAL_PARAMETERS.V_JOIN_POSITION, 1);
            sideBeam.SetParameterValue(
                GLOBAL_PARAMETERS.V_JOIN_ANGLE_END,
                angleForSideBeams);
            try
            {
                XYZ sidePlaneNormal = frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate();
                SetVJoinAngleForTopBotomBeamsJoiningSide(frame, sideBeam, angleForTopBottomBeams, doc,
                    sidePlaneNormal,
                    GLOBAL_PARAMETERS.V_JOIN_ANGLE_END, sideSegment);
                SetVStartEndForPlates(frame, sideBeam, true, doc, sidePlaneNormal, GLOBAL_PARAMETERS.END_V,
                    sideSegment);
            }
            catch
            {
            }

            sideBeam.Document.RegenerateDocument();
        }
    }


    /// <summary>
    /// For each of the four plate groups, the nearest segment is searched over the left and right
    /// segment lists together. Each result goes to the private overload, which skips a group whose
    /// result is null.
    /// </summary>
    public static void SetVJoinAngleForTopBotomBeamsJoiningSide(TotalFrame frame,
        FamilyInstance sideBeam, double angle, Document doc, XYZ sidePlaneNormal, string vAngleParameterName,
        EndFrameSegment sideSegment)
    {
        // The plane is rebuilt in SetVStartEndForPlates from the same inputs, so both steps pick
        // the same segments.
        Plane sidePlane = GetSidePlane(sideBeam, sidePlaneNormal, sideSegment);

        LeftProfileSegmentGroup<TopProfileSegment> topGroupLeft = frame.TopLeftProfileSegmentGroup;
        RightProfileSegmentGroup<TopProfileSegment> topGroupRight = frame.TopRightProfileSegmentGroup;
        ProfileSegment topSegmentClosest =
            ProfileSegmentUtils.GetSegmentClosestToPlane<TopProfileSegment>(sidePlane, topGroupLeft.Segments,
                topGroupRight.Segments);
        LeftProfileSegmentGroup<BottomProfileSegment> bottomGroupLeft = frame.BottomLeftProfileSegmentGroup;
        RightProfileSegmentGroup<BottomProfileSegment> bottomGroupRight = frame.BottomRightProfileSegmentGroup;
        ProfileSegment bottomSegmentClosest =
            ProfileSegmentUtils.GetSegmentClosestToPlane<BottomProfileSegment>(sidePlane, bottomGroupLeft.Segments,
                bottomGroupRight.Segments);
        LeftProfileSegmentGroup<TopProfileSegment> topCoverGroupLeft = frame.TopCover.LeftSegmentGroup;
        RightProfileSegmentGroup<TopProfileSegment> topCoverGroupRight = frame.TopCover.RightSegmentGroup;
        ProfileSegment topCoverSegmentClosest =
            ProfileSegmentUtils.GetSegmentClosestToPlane<TopProfileSegment>(sidePlane, topCoverGroupLeft.Segments,
                topCoverGroupRight.Segments);
        LeftProfileSegmentGroup<BottomProfileSegment> bottomPadGroupLeft = frame.BottomPad.LeftSegmentGroup;
        RightProfileSegmentGroup<BottomProfileSegment> bottomPadGroupRight = frame.BottomPad.RightSegmentGroup;
        ProfileSegment bottomPadSegmentClosest =
            ProfileSegmentUtils.GetSegmentClosestToPlane<BottomProfileSegment>(sidePlane, bottomPadGroupLeft.Segments,
                bottomPadGroupRight.Segments);
        SetVJoinAngleForTopBotomBeamsJoiningSide(topSegmentClosest, doc, angle, vAngleParameterName, sidePlane);
        SetVJoinAngleForTopBotomBeamsJoiningSide(bottomSegmentClosest, doc, angle, vAngleParameterName, sidePlane);
        SetVJoinAngleForTopBotomBeamsJoiningSide(topCoverSegmentClosest, doc, angle, vAngleParameterName, sidePlane);
        SetVJoinAngleForTopBotomBeamsJoiningSide(bottomPadSegmentClosest, doc, angle, vAngleParameterName, sidePlane);
    }

    /// <summary>
    /// The plane passes through the start point of the beam's location curve. It falls back to the
    /// start of the side segment's profile curve when that point is null.
    /// </summary>
    private static Plane GetSidePlane(FamilyInstance sideBeam, XYZ sidePlaneNormal, EndFrameSegment sideSegment)
    {
        Curve locationCurveCurve = sideBeam.GetLocationCurveCurve();
        XYZ? sidePlaneCenter = CurveUtils.GetEndPoint(locationCurveCurve, 0);
        sidePlaneCenter ??= sideSegment.ProfileCurve.GetStartPoint();
        return PlaneUtils.NewPlane(sidePlaneNormal, sidePlaneCenter);
    }

    /// <summary>
    /// Each nogging end gets the plate angle and its V flag only when three things hold. The
    /// frame's end segment on that side must be the one the nogging's end UID names, its join type
    /// must be a V join, and its profile curve must carry no beams. Otherwise the end is reset to
    /// angle 0 and flag false, clearing values left by an earlier update.
    /// </summary>
    public static void SetVJoinAngleForNoggingsJoiningSide(TotalFrame frame,
        HorizontalFrameSegment noggingSegment, FamilyInstance noggingBeam)
    {
        // One try spans both ends, so an exception while handling the left end leaves the right
        // end unchanged.
        try
        {
            EndFrameSegment leftFrameSegment = frame.GetLeftEndFrameSegment();
            if (leftFrameSegment.UID == noggingSegment.LeftUID &&
                leftFrameSegment.JoinType.IsVJoin() &&
                !leftFrameSegment.ProfileCurve.HasBeams(noggingBeam?.Document))
            {
                noggingBeam.SetParameterValue(
                    GLOBAL_PARAMETERS.V_JOIN_ANGLE_START,
                    GetAngleForTopBottomBeams(leftFrameSegment));
                noggingBeam.SetParameterValue(GLOBAL_PARAMETERS.START_V, true);
            }
            else
            {
                noggingBeam.SetParameterValue(GLOBAL_PARAMETERS.V_JOIN_ANGLE_START, 0);
                noggingBeam.SetParameterValue(GLOBAL_PARAMETERS.START_V, false);
            }

            EndFrameSegment rightFrameSegment = frame.GetRightEndFrameSegment();
            if (rightFrameSegment.UID == noggingSegment.RightUID &&
                rightFrameSegment.JoinType.IsVJoin() &&
                !rightFrameSegment.ProfileCurve.HasBeams(noggingBeam?.Document))
            {
                noggingBeam.SetParameterValue(GLOBAL_PARAMETERS.V_JOIN_ANGLE_END,
                    GetAngleForTopBottomBeams(rightFrameSegment));
                noggingBeam.SetParameterValue(GLOBAL_PARAMETERS.END_V, true);
            }
            else
            {
                noggingBeam.SetParameterValue(GLOBAL_PARAMETERS.V_JOIN_ANGLE_END, 0);
                noggingBeam.SetParameterValue(GLOBAL_PARAMETERS.END_V, false);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Beams of the segment nearest the side plane get the angle. The segment's other beams are set
    /// to 0, so only the end at the joint carries the angle.
    /// </summary>
    private static void SetVJoinAngleForTopBotomBeamsJoiningSide(ProfileSegment topSegmentClosest,
        Document doc, double angle, string vAngleParameterName, Plane sidePlane)
    {
        try
        {
            if (topSegmentClosest != null)
            {
                List<Autodesk.Revit.DB.Element> remainingBeams;
                ProfileSegmentUtils.GetBeamsClosestToPlaneAndRemaining(sidePlane, topSegmentClosest, doc,
                        out remainingBeams)
                    .ForEach(x => { x.SetParameterValue(vAngleParameterName, angle); });
                remainingBeams.ForEach(x => { x.SetParameterValue(vAngleParameterName, 0); });
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Follows the same search as the angle routine above, but writes a boolean V flag and
    /// analytical-line ends instead of an angle.
    /// </summary>
    private static void SetVStartEndForPlates(TotalFrame totalFrame, FamilyInstance sideBeam, bool parameterValue,
        Document doc, XYZ sidePlaneNormal,
        string parameterName, EndFrameSegment sideSegment)
    {
        Plane sidePlane = GetSidePlane(sideBeam, sidePlaneNormal, sideSegment);

        LeftProfileSegmentGroup<TopProfileSegment> topGroupLeft = totalFrame.TopLeftProfileSegmentGroup;
        RightProfileSegmentGroup<TopProfileSegment> topGroupRight = totalFrame.TopRightProfileSegmentGroup;
        ProfileSegment topSegmentClosest =
            ProfileSegmentUtils.GetSegmentClosestToPlane<TopProfileSegment>(sidePlane, topGroupLeft.Segments,
                topGroupRight.Segments);
        LeftProfileSegmentGroup<BottomProfileSegment> bottomGroupLeft = totalFrame.BottomLeftProfileSegmentGroup;
        RightProfileSegmentGroup<BottomProfileSegment> bottomGroupRight = totalFrame.BottomRightProfileSegmentGroup;
        ProfileSegment bottomSegmentClosest =
            ProfileSegmentUtils.GetSegmentClosestToPlane<BottomProfileSegment>(sidePlane, bottomGroupLeft.Segments,
                bottomGroupRight.Segments);
        LeftProfileSegmentGroup<TopProfileSegment> topCoverGroupLeft = totalFrame.TopCover.LeftSegmentGroup;
        RightProfileSegmentGroup<TopProfileSegment> topCoverGroupRight = totalFrame.TopCover.RightSegmentGroup;
        ProfileSegment topCoverSegmentClosest =
            ProfileSegmentUtils.GetSegmentClosestToPlane<TopProfileSegment>(sidePlane, topCoverGroupLeft.Segments,
                topCoverGroupRight.Segments);
        LeftProfileSegmentGroup<BottomProfileSegment> bottomPadGroupLeft = totalFrame.BottomPad.LeftSegmentGroup;
        RightProfileSegmentGroup<BottomProfileSegment> bottomPadGroupRight = totalFrame.BottomPad.RightSegmentGroup;
        ProfileSegment bottomPadSegmentClosest =
            ProfileSegmentUtils.GetSegmentClosestToPlane<BottomProfileSegment>(sidePlane, bottomPadGroupLeft.Segments,
                bottomPadGroupRight.Segments);
        SetVStartEndForPlates(topSegmentClosest, doc, parameterName, parameterValue, sidePlane);
        SetVStartEndForPlates(bottomSegmentClosest, doc, parameterName, parameterValue, sidePlane);
        SetVStartEndForPlates(topCoverSegmentClosest, doc, parameterName, parameterValue, sidePlane);
        SetVStartEndForPlates(bottomPadSegmentClosest, doc, parameterName, parameterValue, sidePlane);
    }

    /// <summary>
    /// The nearest beams get parameterValue and the others its negation. With true passed in, the
    /// flag is set at the joint end and cleared elsewhere.
    /// </summary>
    private static void SetVStartEndForPlates(ProfileSegment segmentClosest, Document doc, string parameterName,
        bool parameterValue,
        Plane sidePlane)
    {
        try
        {
            if (segmentClosest != null)
            {
                List<Autodesk.Revit.DB.Element> remainingBeams;
                List<Autodesk.Revit.DB.Element> elements = ProfileSegmentUtils.GetBeamsClosestToPlaneAndRemaining(
                    sidePlane, segmentClosest, doc, out remainingBeams);
                elements
                    .ForEach(x => { x.SetParameterValue(parameterName, parameterValue); });
                remainingBeams.ForEach(x => { x.SetParameterValue(parameterName, !parameterValue); });


                // This step has its own try, so a failure here does not undo the flag writes
                // above.
                try
                {
                    // Runs only when the global lengthen setting is off and the wood tool is not
                    // active. The nearest beams then take the segment's LengthenAnalyticalLines0
                    // and LengthenAnalyticalLines1 as start and end, and all other beams are reset
                    // to 0.
                    if (!GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES && !GLOBAL_STATE.IsWoodTool())
                    {
                        foreach (Autodesk.Revit.DB.Element beam in elements)
                        {
                            beam.SetParameterValue(GLOBAL_PARAMETERS.ANALYTICAL_START,
                                segmentClosest.LengthenAnalyticalLines0);
                            beam.SetParameterValue(GLOBAL_PARAMETERS.ANALYTICAL_END,
                                segmentClosest.LengthenAnalyticalLines1);
                        }

                        foreach (Autodesk.Revit.DB.Element beam in remainingBeams)
                        {
                            beam.SetParameterValue(GLOBAL_PARAMETERS.ANALYTICAL_START, 0);
                            beam.SetParameterValue(GLOBAL_PARAMETERS.ANALYTICAL_END,
                                0);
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
    /// Halves the angle between the connecting walls, so 90 gives 45. The cut check comes first: if
    /// plates are not cut by the connection angle the result is 0, even for a non-mitred V join.
    /// Otherwise a non-mitred V join passes the half angle through
    /// TopBottomVJoinExtender.RecalculateJoinAngleT.
    /// </summary>
    public static double GetAngleForTopBottomBeams(EndFrameSegment sideSegment)
    {
        double angle = sideSegment.AngleBetweenConnectingWalls / 2;
        if (!sideSegment.ConnectionConfig.PlatesSplitInfo.CutEndByConnectionAngle)
            angle = 0;
        else if (sideSegment.VJoinData.IsVJoinAndNonMittered())
            angle =
                TopBottomVJoinExtender.RecalculateJoinAngleT(sideSegment.AngleBetweenConnectingWalls / 2);

        return angle;
    }
}
