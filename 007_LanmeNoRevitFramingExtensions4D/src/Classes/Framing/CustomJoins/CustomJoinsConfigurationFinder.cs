/*
 * Finds the custom connection (block) a frame member is made by: the block the frame's settings give
 * for the kind of vertical segment the member belongs to. Written from its caller
 * (VerticalFreeNoggingsFromHorSplitter).
 */
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public static class CustomJoinsConfigurationFinder
    {
        /// <summary>
        /// The block of the segment holding the member with the given unique id; null when no
        /// vertical segment of the frame holds it.
        /// </summary>
        public static CustomConnectionBase GetCustomConnectionBySegmentUid(TotalFrame frame, string beamUniqueId)
        {
            if (frame == null)
                return null;
            var segment = frame.FindAnySegmentByBeamUid(beamUniqueId, out StudType studType);
            if (segment == null)
                return null;
            return frame.GetBlocks(studType)?.FirstOrDefault(x => x != null);
        }
    }
}
