/*
 * The width of the walls touching a wall on its exterior face, seen from one of its ends (at an outer corner the
 * frame of the joining wall runs past them). Written from WallJoinInfo's call.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils.TouchingWalls
{
    public class TouchingWallsDetector
    {
        public double Detect(Wall wall, int endPoint)
        {
            if (wall == null) return 0;
            return new TouchingWallsDetectorCollinear().DetectWidthOfTouchingWalls(wall, wall.Orientation);
        }
    }
}
