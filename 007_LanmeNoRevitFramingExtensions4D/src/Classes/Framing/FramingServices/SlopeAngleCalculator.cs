/*
 * Writes on a frame's members the slope of the frame with the ground: the angle between the frame's
 * bottom-to-top direction and its projection on the ground plane (0 for a plumb wall, the pitch for a
 * sloped wall or a roof frame), into the members' "Roof Slope 2" parameter (read back by the vertical
 * noggings from the element they join). Written from FramingUpdater, MultiHostBracingService and the
 * additional element updaters.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public static class SlopeAngleCalculator
    {
        /// <summary>Every member of the manager's frame.</summary>
        public static void SetSlopeWithGround(WallFramingManager frameManager, Document doc)
        {
            if (frameManager?.Frame == null) return;
            SetSlopeWithGround(frameManager, frameManager.Frame.GetAllFrameBeams(doc));
        }

        public static void SetSlopeWithGround(WallFramingManager frameManager, IEnumerable<FamilyInstance> beams)
        {
            if (frameManager?.DatumPlane == null || beams == null) return;
            var slope = frameManager.DatumPlane.GetBottomToTopSlopeWithGround();
            foreach (var beam in beams)
            {
                beam?.SetParameterValue(GLOBAL_PARAMETERS.ROOF_SLOPE2, slope);
            }
        }
    }
}
