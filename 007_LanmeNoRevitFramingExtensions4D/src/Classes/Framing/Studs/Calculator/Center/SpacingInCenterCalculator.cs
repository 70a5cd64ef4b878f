/*
 * Centres a gap between two studs on the wall instead of a stud. It does this by moving the
 * inherited centre point and reporting the SpacingInCenter type.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Center;

public class SpacingInCenterCalculator : StudInCenterCalculator
{
    public SpacingInCenterCalculator(WallFramingManager frameManager) : base(frameManager)
    {
    }

    /// <summary>
    /// Moves the centre half of SPLM toward the left end. For example, an SPLM of 600 shifts it by
    /// 300.
    /// </summary>
    protected override XYZ GetCenterPoint()
    {
        return base.GetCenterPoint() + dus.FrameHost.Fv.LeftToRight.Negate() *
               dus.Frame.CommonWallFrameInfo.SPLM / 2;
    }

    protected override SpacingType GetExplicitSpacingType()
    {
        return SpacingType.SpacingInCenter;
    }
}
