/*
 * Turns a framing member about its own axis as the item of its custom join asks. Vertical members
 * (studs, trimmers, ridge studs, vertical noggings, T-join studs) face along the frame's left to
 * right direction, or across the frame (its normal) when the item is turned by 90 degrees; a
 * 180-degree turn makes them face the other way. Horizontal members (noggings, plates, sills,
 * headers) are turned by their section rotation. The methods returning a flag report whether the
 * member ended up turned half a turn, which reverses the sign of its top and bottom slopes.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

public static class BeamRotator
{
    /// <summary>
    /// A vertical member faces the frame's LeftToRight, or its Normal when turned by 90 degrees (which
    /// reports false). Otherwise the result is whether it was turned by 180, as Flip leaves it.
    /// </summary>
    public static bool RotateStud(WallFramingManager frameManager, FamilyInstance beam, FramingBeam fb,
        ItemInJoinVm joinItem)
    {
        if (beam == null || frameManager?.Frame == null)
            return false;
        var fv = frameManager.Frame.CommonWallFrameInfo.FrameV;
        return RotateVertical(frameManager.Frame, beam, fb, joinItem, fv.LeftToRight, fv.Normal);
    }

    /// <summary>
    /// A member whose family instance stands with its facing flipped works with its row's Y axis
    /// reversed, so the flag turns over; a 90-degree item keeps the flag.
    /// </summary>
    public static bool Flip(FamilyInstance beam, ItemInJoinVm joinItem, bool workedByRowYAxis)
    {
        if (beam == null || joinItem == null || joinItem.Rotate90)
            return workedByRowYAxis;
        return CommonTypeInfoBase.IsFlippedFacing(beam) ? !workedByRowYAxis : workedByRowYAxis;
    }

    /// <summary>
    /// A trimmer or king stud turns as a stud, and then by the tools' right-side rotate type for the
    /// side of the opening it stands on; a half turn from that reverses the result.
    /// </summary>
    public static bool RotateOpeningVertical(WallFramingManager frameManager, FamilyInstance beam, FramingBeam fb,
        ItemInJoinVm joinItem, FrameSide side)
    {
        var reversed = RotateStud(frameManager, beam, fb, joinItem);
        if (beam == null || frameManager?.Frame == null || joinItem?.Rotate90 == true)
            return reversed;

        var rotate180 = joinItem?.Rotate180 == true;
        CommonTypeInfoBase.RotateByRightSideRotateType(frameManager.Frame, beam, side, rotate180);
        var isOnRightSide = (side == FrameSide.Right) != rotate180;
        if (isOnRightSide && frameManager.Frame.CommonWallFrameInfo.ToolsSettings.RIGHT_SIDE_ROTATE_TYPE == RightSideRotateType.Rotate)
            reversed = !reversed;
        return reversed;
    }

    /// <summary>
    /// A vertical nogging faces across its insert line within the frame plane (the frame's LeftToRight
    /// for an upright line), or the frame's Normal when turned by 90 degrees.
    /// </summary>
    public static bool RotateVerticalNogging(WallFramingManager frameManager, FamilyInstance beam, FramingBeam framingBeam,
        CustomJoinItemAnalyzed item, Curve insertLine)
    {
        if (beam == null || frameManager?.Frame == null)
            return false;
        var fv = frameManager.Frame.CommonWallFrameInfo.FrameV;
        var across = fv.LeftToRight;
        if (insertLine is Line line)
        {
            var perpendicular = fv.Normal.CrossProduct(line.Direction);
            if (!perpendicular.IsZeroLength())
                across = perpendicular.DotProduct(fv.LeftToRight) < 0 ? perpendicular.Normalize().Negate() : perpendicular.Normalize();
        }

        return RotateVertical(frameManager.Frame, beam, framingBeam, item?.Item?.JoinItemDefinition, across, fv.Normal);
    }

    /// <summary>
    /// A T-join stud faces rotateDirection (else toward the joining wall, else the frame's LeftToRight);
    /// turned by 90 degrees it faces rotateYDirection, or the wall's normal when none is given.
    /// </summary>
    public static bool RotateTJoin(TotalFrame frame, FamilyInstance beam, VerticalFrameSegment segment,
        CustomJoinItemAnalyzed customJoinItem, XYZ rotateDirection, XYZ rotateYDirection, XYZ vectorFromThisToJoiner,
        Wall wall)
    {
        if (beam == null || frame == null)
            return false;
        var joinItem = customJoinItem?.Item?.JoinItemDefinition;
        var rotate180 = joinItem?.Rotate180 == true;
        if (joinItem?.Rotate90 == true)
        {
            UtilsWallPlus.RotateBeamY(frame.GetCreateBeamData()?.RotateFacingLeftToRight ?? true, wall, beam, rotate180,
                rotateYDirection);
            BeamCreator.SetIsRotated180(beam, rotate180);
            return false;
        }

        var direction = rotateDirection ?? vectorFromThisToJoiner ?? frame.CommonWallFrameInfo.FrameV.LeftToRight;
        CommonTypeInfoBase.RotateBeamRevit(frame.GetCreateBeamData(), beam, direction, rotate180, null);
        return Flip(beam, joinItem, rotate180);
    }

    /// <summary>A horizontal member's section is turned by 90 and/or 180 degrees as its item says.</summary>
    public static void Rotate(FamilyInstance beam, CustomJoinItemAnalyzed item, TotalFrame frame)
    {
        var joinItem = item?.Item?.JoinItemDefinition;
        SetSectionRotation(beam, joinItem?.Rotate90 == true, joinItem?.Rotate180 == true, frame?.GetCreateBeamData());
    }

    /// <summary>
    /// A plate's section is turned as its item says; a top plate stands mirrored to a bottom plate.
    /// Returns whether the item turned it by 180 degrees, a flip made before any flip by the plate
    /// rotate type.
    /// </summary>
    public static bool RotateTopBottomPlate(WallFramingManager frameManager, ItemInJoinVm joinItem, FamilyInstance beam,
        TotalFrame.CreateBeamSettings settings, FrameVectorBase fv, bool isTopPlate)
    {
        var rotate180 = joinItem?.Rotate180 == true;
        SetSectionRotation(beam, joinItem?.Rotate90 == true, rotate180 != isTopPlate, settings);
        return rotate180;
    }

    /// <summary>
    /// A header or sill section is turned as its item says, a sill (standing under the opening) the
    /// other way up. With a facing given, the member is turned half a turn more when it faces away from it.
    /// </summary>
    public static void RotateSillSillHeader(WallFramingManager frameManager, CustomJoinItemAnalyzed item, XYZ facing,
        FamilyInstance beam, bool isSill)
    {
        if (beam == null)
            return;
        var joinItem = item?.Item?.JoinItemDefinition;
        var rotate180 = (joinItem?.Rotate180 == true) != isSill;
        if (facing != null && !facing.IsZeroLength() && beam.FacingOrientation != null &&
            beam.FacingOrientation.DotProduct(facing) < 0)
            rotate180 = !rotate180;
        SetSectionRotation(beam, joinItem?.Rotate90 == true, rotate180, frameManager?.Frame?.GetCreateBeamData());
    }

    private static bool RotateVertical(TotalFrame frame, FamilyInstance beam, FramingBeam fb, ItemInJoinVm joinItem,
        XYZ facing, XYZ facingTurned90)
    {
        var rotate180 = joinItem?.Rotate180 == true;
        if (joinItem?.Rotate90 == true)
        {
            CommonTypeInfoBase.RotateBeamRevit(frame.GetCreateBeamData(), beam, facingTurned90, rotate180, fb);
            return false;
        }

        CommonTypeInfoBase.RotateBeamRevit(frame.GetCreateBeamData(), beam, facing, rotate180, fb);
        return Flip(beam, joinItem, rotate180);
    }

    private static void SetSectionRotation(FamilyInstance beam, bool rotate90, bool rotate180,
        TotalFrame.CreateBeamSettings settings)
    {
        if (beam == null)
            return;
        var angle = (rotate90 ? Math.PI / 2 : 0) + (rotate180 ? Math.PI : 0);
        BeamCreator.SetSectionRotationParameter(beam, angle, settings);
        BeamCreator.SetIsRotated180(beam, rotate180);
    }
}
