/*
 * Aligns a wall frame's studs to the project base point by treating a line through that point as
 * the stud to align with, then marks the frame as grid-aligned.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Allign
{
    public static class FrameAllignByProjectBasePointUtils
    {
        public static bool UpdateStudAllignemenByProjectBasePoint(WallFramingManager frameManager)
        {
            var result = false;
            try
            {
                var pb = ProjectBasePointUtils.GetProjectBaseCoordinate(frameManager.FrameHost.Document);
                // The line starts at the base point and runs 10 units along the frame normal.
                var pbCurve = Geometry.LineUtils.NewLineBound(pb, pb + frameManager.FramesVectors.Normal * 10);
                var spacingType = Config.SpacingType.Start;
                // With runUpdateOperation false the null updater is never used, so only the
                // frame's spacing data changes and no frame update runs.
                result = FrameAllignUtils.UpdateStudAllignement(null, frameManager.FrameHost.Document,
                    frameManager.Frame, null, "", frameManager, frameManager.FrameHostProfile.ProfilePlane, pbCurve, null, spacingType, false, false);
            }
            catch { }
            try
            {
                // Set after the call, which clears this flag, so the frame ends up grid-aligned
                // even when the call above throws.
                frameManager.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AllignWithGrid = true;
            }
            catch { }

            return result;
        }
    }
}
