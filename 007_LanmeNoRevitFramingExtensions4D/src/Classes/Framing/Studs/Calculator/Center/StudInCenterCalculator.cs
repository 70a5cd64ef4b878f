/*
 * Places a stud on the wall centre and then fills the rest of the wall with evenly spaced studs.
 * First it asks the alignment utility to set the start and end spacing as if a stud profile lay at
 * the centre point. It then hands over to the inherited spacing calculation, which builds both
 * groups from those spacings. Derived classes change the centre point and the spacing type through
 * two virtual hooks.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Allign;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Center;

public class StudInCenterCalculator(WallFramingManager frameManager) : BySpacingStudCalculator(frameManager), IStudsCalculator
{
    public void GetLeftRightStudGroups(out VerticalFrameSegmentGroup leftVerticalSegmentGroup,
        out VerticalFrameSegmentGroup rightVerticalSegmentGroup)
    {
        leftVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Left);
        rightVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Right);

        // With stud adding switched off, both groups are returned empty and no spacing is changed.
        if (!dus.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AddStuds)
        {
            return;
        }

        // The option allowing a bigger first or last spacing is turned off only while the centre
        // alignment runs. It is then restored, so later calculations see the frame's own setting.
        bool allowBiggerSpacingBackup = dus.Frame.CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing;

        dus.Frame.CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing = false;

        SetStartSpacingSuchThatStudWouldBePlacedInCenter();

        dus.Frame.CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing = allowBiggerSpacingBackup;

        // At this point start and end spacing have been changed so that the middle studs are the same as in
        // LeftToRightDefaultCalculator, the difference here is that in the previous calculator it was known which
        // studs are going to be in the middle and now it is known the the middle point and studs has to go to
        // there and then create even spacing, this means ends are assigned on both sides, and middle stud is what's
        // between the ends. This means the same calculator algorithm can be left to do the work for us

        base.GetLeftRightStudGroups(out leftVerticalSegmentGroup, out rightVerticalSegmentGroup);
    }

    private void SetStartSpacingSuchThatStudWouldBePlacedInCenter()
    {
        try
        {
            XYZ frameCenter = GetCenterPoint();
            // A bound line from the centre along the frame normal serves as the stud profile that
            // the alignment update centres on.
            Curve studProfileWholeWidth = LineUtils.NewLineBound(frameCenter, frameCenter + dus.FramesVectors.Normal * 10);
            SpacingType spacingType = GetExplicitSpacingType();

            FrameAllignUtils.UpdateStudAllignement(null, dus.FrameHost.Document, dus.Frame, null, "",
                dus, dus.FrameHostProfile.ProfilePlane, studProfileWholeWidth, null, spacingType,
                false, false);
        }
        catch
        {
        }
    }

    /// <summary>
    /// This method can be overridden so subclasses can move the target, as
    /// SpacingInCenterCalculator does.
    /// </summary>
    protected virtual XYZ GetCenterPoint()
    {
        return TotalFrameUtils.GetFrameCenter(dus);
    }

    /// <summary>
    /// This value tells the alignment update whether to centre a stud or a gap between studs.
    /// </summary>
    protected virtual SpacingType GetExplicitSpacingType()
    {
        return SpacingType.ElementInCenter;
    }
}
