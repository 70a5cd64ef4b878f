// Stands in for Revit's Autodesk.Revit.DB.WallUtils: whether a wall may join at each end (it may, until disallowed).
namespace Autodesk.Revit.DB
{
    public static class WallUtils
    {
        public static void AllowWallJoinAtEnd(Wall wall, int end) => wall.JoinAllowedAtEnd[end] = true;

        public static void DisallowWallJoinAtEnd(Wall wall, int end) => wall.JoinAllowedAtEnd[end] = false;

        public static bool IsWallJoinAllowedAtEnd(Wall wall, int end) => wall.JoinAllowedAtEnd[end];
    }
}
