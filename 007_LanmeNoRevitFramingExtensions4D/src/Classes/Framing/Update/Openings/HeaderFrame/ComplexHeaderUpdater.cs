/*
 * Specialises the header/sill base for the header above an opening. It takes the custom join type
 * and the rotate-by-slope flag from the opening's settings, marks each created beam as a header
 * stud, and supplies header-specific side lengthen values and a perpendicular top offset.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame;


public class ComplexHeaderUpdater : ComplexHeaderSillBase
{
    public ComplexHeaderUpdater(FrameOpening fOpening, WallFramingManager frameManager) :
                        base(fOpening, frameManager, "", false)
    {
        _customConnection = fOpening.OpeningSettings.CustommHeaderType;
        _rotateBySlope = FOpening.OpeningHeader.RotateBySlope;
        _isHeader = true;
    }

    /// <summary>
    /// Every beam placed for a join item is registered as a header stud, carrying that item's
    /// ExtendEnds flag.
    /// </summary>
    protected override void UpdateParametersSpecificToBottomPlateOnly(ProfileSegment segment, FamilyInstance beam, CustomJoinItemAnalyzed item, bool x)
    {
        HeaderUpdaterBase.OnHeaderAdded(beam, false, StudType.HeaderStud, null, null, item.Item.JoinItemDefinition.ExtendEnds);
    }
    /// <summary>
    /// Both side lengthen values are the FinalOffset computed for the standard header stud type, so
    /// they follow changes to that global setting.
    /// </summary>
    protected override double GetRightSideLengthen()
    {
        return HeaderStartEndDataSetter.GetSideOffsetForHeaderRight(FOpening, _doc, Frame, GLOBAL_SETTINGS.StandartHeaderStudType).FinalOffset;
    }
    protected override double GetLeftSideLengthen()
    {
        return HeaderStartEndDataSetter.GetSideOffsetForHeaderLeft(FOpening, _doc, Frame, GLOBAL_SETTINGS.StandartHeaderStudType).FinalOffset;
    }
    /// <summary>
    /// The top offset depends on the segment's angle to the ground, so a sloped segment gets an
    /// offset computed for its own angle.
    /// </summary>
    protected override double GetOffsetPerpendicularToSegment(ProfileSegment segment) =>
        FOpening.GetTopOffset(BeamCreator.GetAnglePerpendicularyWithGround(DatumPlane.FrameHost.Fv, segment.ProfileCurve.GetVector(), true), true);

    protected override XYZ GetXAxis(ProfileSegment segment) => segment.ProfileCurve.GetVector().CrossProduct(_fv.Normal).Negate();
}
