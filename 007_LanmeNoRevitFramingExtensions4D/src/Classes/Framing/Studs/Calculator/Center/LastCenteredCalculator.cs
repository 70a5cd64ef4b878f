/*
 * Moves or adds the stud at the right end of the wall so it sits centred near the wall end. The
 * inherited spacing calculation first builds both stud groups. The groups are then merged and
 * sorted along the wall, and the last and second-to-last studs are measured from the right origin
 * and compared with the common spacing. Depending on those distances, it either adds a new stud to
 * the right group or moves the last one, using the end-beam offset from the shared base class.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Center;

public class LastCenteredCalculator(WallFramingManager frameManager) :
    FirstLastCenteredCalculatorBase(frameManager), IStudsCalculator
{
    public void GetLeftRightStudGroups(
        out VerticalFrameSegmentGroup leftVerticalSegmentGroup,
        out VerticalFrameSegmentGroup rightVerticalSegmentGroup)
    {
        base.GetLeftRightStudGroups(out leftVerticalSegmentGroup, out rightVerticalSegmentGroup);
        List<VerticalFrameSegment> segments = new(leftVerticalSegmentGroup.Segments);

        segments.AddRange(rightVerticalSegmentGroup.Segments);

        // At least two studs are needed because the second-to-last stud is read below.
        if (segments.Count <= 1)
        {
            return;
        }

        XYZ xaxis = dus.FrameHost.Fv.LeftToRight;

        segments.Sort(new VerticalFrameSegmentByDirectionComparer(xaxis, dus.FrameHost.Document));

        // After sorting from left to right, the final element is treated as the stud nearest the
        // right end and the one before it as its neighbour.
        VerticalFrameSegment lastSegment = segments[^1];
        XYZ rightOrigin = TotalFrameUtils.GetLeftRightOrigin(dus, FrameSide.Right);
        double distanceToWallEndFrame = lastSegment.ProfileCurve.GetStartPoint().GetDistance(rightOrigin, xaxis);
        double frameBeamOffset = GetFrameEndBeamOffset(FrameSide.Right);
        VerticalFrameSegment endStud = segments[^2];
        // This is half of the neighbour's distance to the wall end. It decides whether the last
        // stud can sit exactly one spacing from the end.
        double distanceToWallEndStud = endStud.ProfileCurve.GetStartPoint().GetDistance(rightOrigin, xaxis) / 2;
        double spacing = dus.Frame.CommonWallFrameInfo.Spacing;

        XYZ? newCenterStudPosition = null;
        // Example with spacing 600 and beam offset 50: if the last stud is 700 from the end, a new
        // stud goes at (700 + 50) / 2 = 525. If it is 500 away and the neighbour is 1300 away,
        // half is 650, so the last stud moves to 600. With the neighbour at 1100, half is 550, so
        // it moves to (1100 + 50) / 2 = 575.
        bool shouldAddNewStud = distanceToWallEndFrame.IsMoreAndNotEqual(spacing);

        if (shouldAddNewStud)
        {
            newCenterStudPosition = rightOrigin + xaxis.Negate() * ((distanceToWallEndFrame + frameBeamOffset) / 2);
        }
        else if (distanceToWallEndStud.IsMoreOrEqual(spacing))
        {
            newCenterStudPosition = rightOrigin + xaxis.Negate() * spacing;
        }
        else
        {
            double distanceToWallEndPreviousStud = endStud.ProfileCurve.GetStartPoint().GetDistance(rightOrigin, xaxis);

            newCenterStudPosition = rightOrigin + xaxis.Negate() * ((distanceToWallEndPreviousStud + frameBeamOffset) / 2);
        }

        if (newCenterStudPosition == null)
        {
            return;
        }

        double distanceToMoveTheStudWithSign = lastSegment.ProfileCurve.GetStartPoint()
            .GetDistanceWithSign(newCenterStudPosition, xaxis);

        // The signed offset along the axis shifts a copy of the last stud's profile onto the new
        // position, which is either added as a new stud or used to move the existing one.
        Line lastStudProfile = lastSegment.ProfileCurve.Curve.GetLine().MoveLine(xaxis * distanceToMoveTheStudWithSign);

        if (shouldAddNewStud)
        {
            AddNewSegment(lastStudProfile, rightVerticalSegmentGroup, FrameSide.Right);
        }
        else
        {
            Relocate(lastSegment, lastStudProfile);
        }
    }
}
