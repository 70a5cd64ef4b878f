/*
 * Moves or adds the stud at the left end of the wall so it sits centred near the wall end,
 * mirroring the right-end calculator. It lets the inherited spacing calculation build both stud
 * groups, then merges and sorts them from right to left. It measures the first stud and its
 * neighbour from the left origin and compares them with the common spacing. It then either adds a
 * stud to the left group or moves the first one, with the end-beam offset taken from the shared
 * base class.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Center;

public class FirstCenteredCalculator(WallFramingManager frameManager) : FirstLastCenteredCalculatorBase(frameManager), IStudsCalculator
{
    public void GetLeftRightStudGroups(out VerticalFrameSegmentGroup leftVerticalSegmentGroup,
        out VerticalFrameSegmentGroup rightVerticalSegmentGroup)
    {
        base.GetLeftRightStudGroups(out leftVerticalSegmentGroup,
            out rightVerticalSegmentGroup);
        List<VerticalFrameSegment> segments = new List<VerticalFrameSegment>(leftVerticalSegmentGroup.Segments);

        segments.AddRange(rightVerticalSegmentGroup.Segments);

        // The neighbouring stud is read below, so at least two studs must exist.
        if (segments.Count <= 1)
        {
            return;
        }

        // The axis points right to left, so after sorting, the final element is the stud nearest
        // the left end. xaxis.Negate() below steps inward from the left origin.
        XYZ xaxis = dus.FrameHost.Fv.LeftToRight.Negate();

        segments.Sort(new VerticalFrameSegmentByDirectionComparer(xaxis, dus.FrameHost.Document));

        VerticalFrameSegment firstSegment = segments[^1];
        XYZ leftOrigin = TotalFrameUtils.GetLeftRightOrigin(dus, FrameSide.Left);
        double distanceToWallEndFrame = firstSegment.ProfileCurve.GetStartPoint().GetDistance(leftOrigin, xaxis);
        double frameBeamOffset = GetFrameEndBeamOffset(FrameSide.Left);
        VerticalFrameSegment startStud = segments[^2];
        // This is half of the neighbour's distance from the left end, compared with the spacing to
        // decide whether the first stud can sit exactly one spacing in.
        double distanceToWallEndStud = startStud.ProfileCurve.GetStartPoint().GetDistance(leftOrigin, xaxis) / 2;
        double spacing = dus.Frame.CommonWallFrameInfo.Spacing;

        XYZ? newCenterStudPosition = null;
        // Example with spacing 600 and offset 50: if the first stud is 800 from the left end, a
        // new stud goes at (800 + 50) / 2 = 425. If it is 400 away and the neighbour is 1200 away,
        // the stud moves to 600. With the neighbour at 1000, it moves to (1000 + 50) / 2 = 525.
        bool shouldAddNewStud = distanceToWallEndFrame.IsMoreAndNotEqual(spacing);

        if (shouldAddNewStud)
        {
            newCenterStudPosition = leftOrigin + xaxis.Negate() * ((distanceToWallEndFrame + frameBeamOffset) / 2);
        }
        else if (distanceToWallEndStud.IsMoreOrEqual(spacing))
        {
            newCenterStudPosition = leftOrigin + xaxis.Negate() * spacing;
        }
        else
        {
            double distanceToWallEndPreviousStud = startStud.ProfileCurve.GetStartPoint().GetDistance(leftOrigin, xaxis);

            newCenterStudPosition = leftOrigin + xaxis.Negate() * ((distanceToWallEndPreviousStud + frameBeamOffset) / 2);
        }

        if (newCenterStudPosition == null)
        {
            return;
        }

        double distanceToMoveTheStudWithSign = firstSegment.ProfileCurve.GetStartPoint()
            .GetDistanceWithSign(newCenterStudPosition, xaxis);

        // The signed offset shifts a copy of the first stud's profile, which becomes either the
        // added stud or the new position of the first stud.
        Line lastStudProfile = firstSegment.ProfileCurve.Curve.GetLine().MoveLine(xaxis * distanceToMoveTheStudWithSign);

        if (shouldAddNewStud)
        {
            AddNewSegment(lastStudProfile, leftVerticalSegmentGroup, FrameSide.Left);
        }
        else
        {
            Relocate(firstSegment, lastStudProfile);
        }
    }
}
