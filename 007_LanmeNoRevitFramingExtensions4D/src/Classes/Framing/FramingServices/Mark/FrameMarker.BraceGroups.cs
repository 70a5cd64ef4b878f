/*
 * FrameMarker, the marks of a frame's brace groups: every beam of every group gets the marks of a
 * bracing group member. Written from its caller (BraceGroupModifyer).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public partial class FrameMarker
    {
        /// <summary>The beams of the frame's brace groups, with the marks of a bracing group member.</summary>
        public void SetBraceGroupsMarks(TotalFrame frame)
        {
            if (frame?.BracingGroupManager == null || _frameHost == null) return;
            SetFramingMark(frame.BracingGroupManager.GetAllBeams(_frameHost.Document), StudType.BracingGroupStud);
        }
    }
}
