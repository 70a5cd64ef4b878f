/*
 * Configures the shared header/sill machinery for the sill under an opening. The constructor takes
 * the custom connection from the opening's sill type and the slope-rotation flag from the opening
 * sill, and marks the updater as not a header. The overrides then give the base class the sill's
 * left and right extensions, its offset from the opening's bottom and its local axis. Each placed
 * sill beam is also passed to the sill-added handler along with the join item's end extensions.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
  public class ComplexSillUpdater : ComplexHeaderSillBase
  {
    public ComplexSillUpdater(FrameOpening fOpening, WallFramingManager frameManager)
      : base(fOpening, frameManager, "", true) 
    {
      _customConnection = fOpening.OpeningSettings.CustomSillType;
      _rotateBySlope = FOpening.OpeningSill.RotateBySlope;
      _isHeader = false;
    }


    #region ComplexHeaderSillBase
    protected override void UpdateParametersSpecificToBottomPlateOnly(ProfileSegment segment, FamilyInstance beam, CustomJoinItemAnalyzed item, bool x)
    {
      OpeningElementUpdaters.SillUpdaterBase.OnSillAdded(beam, false, null, null, item.Item.JoinItemDefinition.ExtendEnds);
    }

    protected override double GetRightSideLengthen()
    {
      return HeaderStartEndDataSetter.GetSideOffsetForSillRight(FOpening, _doc, Frame).FinalOffset;
    }
    
    protected override double GetLeftSideLengthen()
    {
      return HeaderStartEndDataSetter.GetSideOffsetForSillLeft(FOpening, _doc, Frame).FinalOffset;
    }

    protected override double GetOffsetPerpendicularToSegment(ProfileSegment segment)
    {
      return FOpening.GetBottomOffset(true);
    }

    protected override XYZ GetXAxis(ProfileSegment segment)
    {
      // Crossing the segment direction with the datum plane normal gives a direction perpendicular
      // to the segment, so a sloped sill segment gets a tilted axis.
      return segment.ProfileCurve.GetVector().CrossProduct(_fv.Normal);
    }
    #endregion ComplexHeaderSillBase
  }
}
