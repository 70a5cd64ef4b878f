/*
 * An item (a header or sill line) and the uids of the openings of a joined opening it spans,
 * left to right. Neighbouring lines are joined into one spanning both openings.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class SharedBetweenOpenings<T> where T : Curve
    {
        public SharedBetweenOpenings(T sharedItem, string openingUid)
        {
            SharedItem = sharedItem;
            SharedBetween = new List<string> { openingUid };
        }

        public SharedBetweenOpenings(T sharedItem, List<string> sharedBetween)
        {
            SharedItem = sharedItem;
            SharedBetween = sharedBetween;
        }

        public T SharedItem { get; set; }

        public List<string> SharedBetween { get; set; }

        /// <summary>
        /// Whether this line (of the right opening) can be joined with the left opening's line:
        /// both parallel (and pointing the same way when joinOnlySameDirectionLines), the left one
        /// ending before this one starts, allowing an overlap of tolerance.
        /// </summary>
        public bool CanJoinWith(SharedBetweenOpenings<T> fromLeft, double tolerance, XYZ lastInThisVectorIsOriginalOriginIfJoined,
            FrameVectors fv, bool joinOnlySameDirectionLines = true)
        {
            Line right = SharedItem as Line;
            Line left = fromLeft?.SharedItem as Line;
            if (right == null || left == null)
            {
                return false;
            }

            double dot = right.Direction.DotProduct(left.Direction);
            bool parallel = joinOnlySameDirectionLines ? dot > 1 - 1e-6 : System.Math.Abs(dot) > 1 - 1e-6;
            if (!parallel)
            {
                return false;
            }

            double leftEnd = System.Math.Max(left.GetEndPoint(0).DotProduct(fv.LeftToRight), left.GetEndPoint(1).DotProduct(fv.LeftToRight));
            double rightStart = System.Math.Min(right.GetEndPoint(0).DotProduct(fv.LeftToRight), right.GetEndPoint(1).DotProduct(fv.LeftToRight));
            return leftEnd <= rightStart + tolerance;
        }

        /// <summary>
        /// One line from the left one's left end to this one's right end, laid where the one
        /// furthest along lastInThisVectorIsOriginalOriginIfJoined lies (the lower of two sills,
        /// the higher of two headers); it spans the openings of both.
        /// </summary>
        public SharedBetweenOpenings<T> JoinWith(SharedBetweenOpenings<T> fromLeft, XYZ lastInThisVectorIsOriginalOriginIfJoined, XYZ normal)
        {
            Line right = (Line)(Curve)SharedItem;
            Line left = (Line)(Curve)fromLeft.SharedItem;
            XYZ direction = right.Direction;

            XYZ leftStart = left.GetEndPoint(0).DotProduct(direction) <= left.GetEndPoint(1).DotProduct(direction) ? left.GetEndPoint(0) : left.GetEndPoint(1);
            XYZ rightEnd = right.GetEndPoint(0).DotProduct(direction) >= right.GetEndPoint(1).DotProduct(direction) ? right.GetEndPoint(0) : right.GetEndPoint(1);

            double leftLevel = left.GetEndPoint(0).DotProduct(lastInThisVectorIsOriginalOriginIfJoined);
            double rightLevel = right.GetEndPoint(0).DotProduct(lastInThisVectorIsOriginalOriginIfJoined);
            Line origin = leftLevel >= rightLevel ? left : right;

            XYZ start = ProjectOnUnbound(origin, leftStart);
            XYZ end = ProjectOnUnbound(origin, rightEnd);

            List<string> between = new List<string>(fromLeft.SharedBetween);
            between.AddRange(SharedBetween);
            return new SharedBetweenOpenings<T>((T)(Curve)Line.CreateBound(start, end), between);
        }

        private static XYZ ProjectOnUnbound(Line line, XYZ point)
        {
            XYZ origin = line.GetEndPoint(0);
            return origin + line.Direction * (point - origin).DotProduct(line.Direction);
        }
    }
}
