/*
 * The wall's location curve end indexes at which its frame starts and ends, asked of the wall.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class WallStartEndPointsExtensions
    {
        public static void GetWallStartEndPoints(this Wall wall, out int startPointIndex, out int endPointIndex)
        {
            CoreConnectionInfo.GetWallStartEndPoints(wall, out startPointIndex, out endPointIndex);
        }
    }
}
