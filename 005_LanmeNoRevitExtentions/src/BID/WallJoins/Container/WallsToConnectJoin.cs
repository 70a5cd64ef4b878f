using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.WallUtils;
using LanmeNo.Revit.Extentions.BID.WallJoins.Enums;

namespace LanmeNo.Revit.Extentions.BID.WallJoins.Container
{
    /// <summary>
    /// A joint between two walls as WallConnections finds it: end to end (Wall0's end meets Wall1's
    /// end) or a T joint (Wall0, the TTypeJoiner, ends on the side of Wall1, the TTypeJoinsTo;
    /// Wall1EndType is then Midlle).
    /// </summary>
    public class WallsToConnectJoin
    {
        public WallConnectionType ConnectionType;
        public Wall Wall0;
        public Wall Wall1;
        public WallEndType Wall0EndType;
        public WallEndType Wall1EndType;

        public Wall TTypeJoiner => Wall0;
        public Wall TTypeJoinsTo => Wall1;
    }
}
