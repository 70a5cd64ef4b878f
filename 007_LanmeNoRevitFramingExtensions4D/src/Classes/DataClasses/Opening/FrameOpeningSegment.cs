/*
 * A horizontal segment of an opening's framing (a header's top segment, a sill's bottom segment,
 * a shared segment of a joined opening): a frame segment whose profile curve keeps its beams.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class FrameOpeningSegment : FrameSegment
    {
        public FrameOpeningSegment()
        {
        }

        public FrameOpeningSegment(Curve curve) : base(curve)
        {
        }

        /// <summary>
        /// Lengthens the segment's line by left at its left end and by right at its right end
        /// (negative values shorten it), left and right as the frame's vectors see them.
        /// </summary>
        public void ApplyEndOffsets(double left, double right, FrameVectorBase fv)
        {
            Line line = ProfileCurve?.GetLine();
            if (line == null)
            {
                return;
            }

            ProfileCurve.SetCurve(LengthenLeftRight(line, left, right, fv));
        }

        internal static Line LengthenLeftRight(Line line, double left, double right, FrameVectorBase fv)
        {
            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            XYZ direction = (end - start).Normalize();
            bool startIsLeft = direction.DotProduct(fv.LeftToRight) >= 0;

            double atStart = startIsLeft ? left : right;
            double atEnd = startIsLeft ? right : left;
            return Line.CreateBound(start - direction * atStart, end + direction * atEnd);
        }
    }
}
