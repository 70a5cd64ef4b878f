/*
 * Walls that touch a wall face to face: parallel walls whose location lines lie half their widths apart and
 * overlap along the wall (a wall modelled in several layers side by side). Finds them on one side or on both,
 * following the chain of touching walls. Written from its callers in WallJoinInfo and the stud calculators.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils.TouchingWalls
{
    public class TouchingWallsDetectorCollinear
    {
        private const double Tolerance = 0.001;

        /// <summary>
        /// The total width of the walls touching the wall on the side the direction points to.
        /// </summary>
        public double DetectWidthOfTouchingWalls(Wall wall, XYZ sideDirection)
        {
            return GetTouchingWalls(wall, sideDirection).Sum(w => w.Width);
        }

        /// <summary>
        /// The outer faces of the wall together with the walls touching it on both sides, as two planes across its
        /// thickness; null for a wall with no straight location line.
        /// </summary>
        public LeftRightCureAndBounds<Wall> GetTotalBound(Wall wall)
        {
            if (wall?.GetLocationCurve()?.Curve is not Line line) return null;
            var normal = wall.Orientation;
            var mid = line.Evaluate(0.5, true);
            var left = GetTouchingWalls(wall, normal.Negate());
            var right = GetTouchingWalls(wall, normal);
            var leftOrigin = mid - normal * (wall.Width / 2 + left.Sum(w => w.Width));
            var rightOrigin = mid + normal * (wall.Width / 2 + right.Sum(w => w.Width));
            return new LeftRightCureAndBounds<Wall>(left.LastOrDefault() ?? wall, right.LastOrDefault() ?? wall, normal, leftOrigin, rightOrigin);
        }

        /// <summary>
        /// The chain of walls touching the wall on the given side, nearest first.
        /// </summary>
        public List<Wall> GetTouchingWalls(Wall wall, XYZ sideDirection)
        {
            var result = new List<Wall>();
            var current = wall;
            while (current != null)
            {
                var next = FindTouchingWall(current, sideDirection, result);
                if (next == null || next.Id == wall.Id) break;
                result.Add(next);
                current = next;
            }
            return result;
        }

        private static Wall FindTouchingWall(Wall wall, XYZ sideDirection, List<Wall> found)
        {
            if (wall.GetLocationCurve()?.Curve is not Line line) return null;
            var side = sideDirection.Normalize();
            foreach (Wall other in new FilteredElementCollector(wall.Document).OfClass(typeof(Wall)))
            {
                if (other.Id == wall.Id || found.Any(f => f.Id == other.Id)) continue;
                if (other.GetLocationCurve()?.Curve is not Line otherLine) continue;
                if (!line.Direction.IsParallel(otherLine.Direction)) continue;

                var offset = (otherLine.GetEndPoint(0) - line.GetEndPoint(0)).DotProduct(side);
                if (Math.Abs(offset - (wall.Width + other.Width) / 2) > Tolerance) continue;
                if (!IsOverlapping(line, otherLine)) continue;
                return other;
            }
            return null;
        }

        private static bool IsOverlapping(Line line, Line other)
        {
            var dir = line.Direction;
            var a0 = line.GetEndPoint(0).DotProduct(dir);
            var a1 = line.GetEndPoint(1).DotProduct(dir);
            var b0 = other.GetEndPoint(0).DotProduct(dir);
            var b1 = other.GetEndPoint(1).DotProduct(dir);
            return Math.Min(Math.Max(a0, a1), Math.Max(b0, b1)) - Math.Max(Math.Min(a0, a1), Math.Min(b0, b1)) > Tolerance;
        }
    }
}
