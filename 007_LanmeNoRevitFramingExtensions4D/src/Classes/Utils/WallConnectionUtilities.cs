/*
 * How walls meet: the walls whose end meets a wall's side (T joins), found on the frame host, and the
 * wall joined at one end of a wall. Written from FramingUpdater, ProfileComparer and EndFrameSegment.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class WallConnectionUtilities
    {
        /// <summary>
        /// The walls whose end meets the wall's side, not closer to its ends than verticalStudB.
        /// </summary>
        public static List<WallAndInteger> GetTTypeConnectionsFromWall(Document doc, Wall wall, double verticalStudB)
        {
            return wall == null ? new List<WallAndInteger>() : GetTTypeConnectionsFromWall(new FramingHost(wall), verticalStudB);
        }

        public static List<WallAndInteger> GetTTypeConnectionsFromWall(FramingHost frameHost, double verticalStudB)
        {
            return frameHost?.GetTTypeConnectionsFromWall(verticalStudB) ?? new List<WallAndInteger>();
        }

        /// <summary>
        /// The first wall joined at the given end (0 start, 1 end) of the wall's location curve, or null.
        /// </summary>
        public static Wall GetConnectingWall(Wall hostWall, int wallEnd)
        {
            return WallUtilities.GetJoinedWallsAtEnd(hostWall, wallEnd).OfType<Wall>().FirstOrDefault();
        }
    }
}
