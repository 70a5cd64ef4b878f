/*
 * Extension methods for Revit lines: end points, centre, moving bound and unbound lines, plane
 * crossing, parameter evaluation, drawing and face intersection. Tolerant distance checks use one
 * shared DoubleEqualityComparerWithTolerance.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.Extensions
{
    using LanmeNo.Utilities.Comparers;
    using LanmeNo.Utilities.Extensions;
    using System.Collections.Generic;

    public static class LineExtensions
    {

        /// <summary>
        /// Lets IsPointLine treat a distance of zero within the comparer's tolerance instead of by
        /// exact equality.
        /// </summary>
        private static readonly IEqualityComparer<double> _doubleEqualityComparer = new DoubleEqualityComparerWithTolerance();

        /// <summary>
        /// This is an iterator, so the null check and any exception from GetEndPoint, such as on an
        /// unbound line, happen when the result is enumerated, not when it is called.
        /// </summary>
        public static IEnumerable<XYZ?> GetEnds(this Line line)
        {
            if (line == null)
            {
                yield break;
            }
            
            yield return line.GetEndPoint(0);
            yield return line.GetEndPoint(1);
        }
        
        public static XYZ Center(this Line line)
        {
            return LineUtils.GetCenter(line)!;
        }

        /// <summary>
        /// A bound line is shifted so that its centre lands on the point. An unbound line has no
        /// centre, so its origin is moved there instead. For example, the line (0,0,0)–(2,0,0)
        /// moved to (5,5,0) is shifted by (4,5,0).
        /// </summary>
        public static Line MoveTo(this Line line, XYZ point)
        {
            if (line.IsBound)
            {
                XYZ v = point - line.Center();
                return line.MoveBy(v);
            }

            XYZ u = point - line.Origin;
            return line.MoveUnboundBy(u);

        }

        public static Line MoveBy(this Line line, XYZ vector)
        {
            return LineUtils.MoveLine(line, vector);
        }

        public static Line MoveUnboundBy(this Line line, XYZ vector)
        {
            // Keeps the direction and shifts only the origin, so the result is unbound as well.
            return Line.CreateUnbound(line.Origin + vector, line.Direction);
        }

        /// <summary>
        /// Returns true when the two end points get different side values. This needs a bound line
        /// so that both ends exist.
        /// </summary>
        public static bool IsIntersectingPlane(this Line line, Plane plane)
        {
            int pointAState = plane.PointSideOfPlane(line.GetEndPoint(0));
            int bState = plane.PointSideOfPlane(line.GetEndPoint(1));
            return pointAState != bState;
        }

        ///<summary>
        ///(0.0 - lineStartPoint ; 1.0 - lineEndPoint)
        ///</summary>
        public static double EvaluatePoint(this Line line, XYZ point)
        {
            // Divides the straight distance from the start by the length. A length of 10 with a
            // point 5 from the start gives 0.5. Because a distance is used, the value is never
            // negative.
            double length = (point - line.GetEndPoint(0)).GetLength();
            return length / line.Length;
        }

        public static bool IsPointLine(this Line line, XYZ point)
        {
            // Line.Distance gives the shortest distance to the line, and the comparer accepts it
            // as zero within its tolerance.
            return _doubleEqualityComparer.Equals(line.Distance(point), 0);

        }

        public static void DrawLines (this List<Line> curves, Document doc)
        {
            foreach (Line curve in curves)
            {
                curve.DrawCurve(doc);
            }
        }
        
        public static void Visualize (this Line line, Document doc)
        {
            // Wraps the line in a generic-model DirectShape. Like any Revit document change, this
            // needs an open transaction.
            DirectShape ds = DirectShape.CreateElement(doc, ElementIdWrapper.Create((long)BuiltInCategory.OST_GenericModel));  
            ds.SetShape(new List<GeometryObject>() { line });
        }

        /// <summary>The faces the line crosses (IntersectionUtils.GetIntersectingFaces without the points).</summary>
        public static List<Face> GetIntersectingFaces(this Line line, List<Face> faces) =>
            System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(IntersectionUtils.GetIntersectingFaces(line, faces) ?? new List<System.Tuple<Face, XYZ>>(), t => t.Item1));
    }
}
