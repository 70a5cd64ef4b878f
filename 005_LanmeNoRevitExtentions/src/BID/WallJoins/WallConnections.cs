using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.WallUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.BID.WallJoins.Container;
using LanmeNo.Revit.Extentions.BID.WallJoins.Enums;

namespace LanmeNo.Revit.Extentions.BID.WallJoins
{
    /// <summary>
    /// Finds the joints at a wall's ends: a wall joined at the end that is joined back at one of its
    /// own ends meets it end to end; one that is not (the wall ends on its side) makes a T joint.
    /// </summary>
    public static class WallConnections
    {
        public static List<WallsToConnectJoin> InvestigateWallsConnectionsOneEnd(Wall wall, WallEndType endType)
        {
            List<WallsToConnectJoin> joins = new List<WallsToConnectJoin>();
            if (!WallUtilities.IsWallEndValid(endType))
            {
                return joins;
            }
            foreach (Wall other in WallUtilities.GetJoinedWallsAtEnd(wall, (int)endType).OfType<Wall>())
            {
                WallEndType otherEnd = GetEndJoinedTo(other, wall);
                joins.Add(new WallsToConnectJoin
                {
                    ConnectionType = otherEnd == WallEndType.Midlle ? WallConnectionType.TType : WallConnectionType.EndToEnd,
                    Wall0 = wall,
                    Wall0EndType = endType,
                    Wall1 = other,
                    Wall1EndType = otherEnd
                });
            }
            return joins;
        }

        /// <summary>
        /// The joints at both ends of the wall and of the other selected walls; a joint between two
        /// of them is listed once.
        /// </summary>
        public static List<WallsToConnectJoin> InvestigateWallsConnections22(Wall wall, List<Wall> selectedWalls)
        {
            List<WallsToConnectJoin> joins = new List<WallsToConnectJoin>();
            foreach (Wall w in new[] { wall }.Concat(selectedWalls.Where(x => x.Id != wall.Id)))
            {
                foreach (WallEndType endType in new[] { WallEndType.Start, WallEndType.End })
                {
                    AddUnlisted(joins, InvestigateWallsConnectionsOneEnd(w, endType));
                }
            }
            return joins;
        }

        /// <summary>
        /// Adds the found joints that are not listed yet; a joint is listed when it stands in the
        /// list as seen from its other wall.
        /// </summary>
        public static void AddUnlisted(List<WallsToConnectJoin> joins, IEnumerable<WallsToConnectJoin> found)
        {
            joins.AddRange(found.Where(j => !joins.Any(k =>
                k.Wall0.Id == j.Wall1.Id && k.Wall0EndType == j.Wall1EndType && k.Wall1.Id == j.Wall0.Id && k.Wall1EndType == j.Wall0EndType)));
        }

        /// <summary>The end of the wall that is joined to the other wall, or Midlle when neither is.</summary>
        private static WallEndType GetEndJoinedTo(Wall wall, Wall joinedTo)
        {
            foreach (WallEndType endType in new[] { WallEndType.Start, WallEndType.End })
            {
                if (WallUtilities.GetJoinedWallsAtEnd(wall, (int)endType).Any(x => x.Id == joinedTo.Id))
                {
                    return endType;
                }
            }
            return WallEndType.Midlle;
        }
    }
}
