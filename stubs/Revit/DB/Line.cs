// Stands in for Revit's Autodesk.Revit.DB.Line: a straight line between two points (or unbound through one), with real math.
// The raw parameter is the distance from the origin along the direction; a bound line runs from 0 to its length.
namespace Autodesk.Revit.DB
{
    public class Line : Curve
    {
        /// <summary>About 1/32 inch in feet: shorter bound curves are refused, as the host does.</summary>
        internal const double ShortCurveTolerance = 0.0025602645572916664;

        private Line(XYZ origin, XYZ direction, double start, double end, bool isBound)
        {
            Origin = origin;
            Direction = direction;
            SetBounds(start, end, isBound);
        }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            double length = endpoint1.DistanceTo(endpoint2);
            if (length < ShortCurveTolerance) throw new Autodesk.Revit.Exceptions.ArgumentsInconsistentException("The points are too close to make a line.");
            return new Line(endpoint1, (endpoint2 - endpoint1) / length, 0, length, true);
        }

        /// <summary>Stand-in only: a bound line without the short-curve check (chords of tessellations).</summary>
        internal static Line CreateChord(XYZ endpoint1, XYZ endpoint2)
        {
            double length = endpoint1.DistanceTo(endpoint2);
            return new Line(endpoint1, (endpoint2 - endpoint1) / length, 0, length, true);
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction) => new Line(origin, direction.Normalize(), 0, 1, false);

        /// <summary>The start of a bound line, the given point of an unbound one.</summary>
        public XYZ Origin { get; private set; }

        public XYZ Direction { get; }

        public override double Length => IsBound ? GetEndParameter(1) - GetEndParameter(0) : double.PositiveInfinity;

        public override XYZ GetEndPoint(int index) => base.GetEndPoint(index);

        public override void MakeUnbound()
        {
            Origin = PointAt(GetEndParameter(0));
            SetBounds(0, Length, false);
        }

        protected override XYZ PointAt(double t) => Origin + Direction * t;

        protected override XYZ TangentAt(double t) => Direction;

        protected override XYZ CurvatureAt(double t) => XYZ.Zero;

        protected override Curve Copy() => new Line(Origin, Direction, GetEndParameter(0), GetEndParameter(1), IsBound);

        protected override Curve Transformed(Transform transform) =>
            new Line(transform.OfPoint(Origin), transform.OfVector(Direction), GetEndParameter(0), GetEndParameter(1), IsBound);

        public override Curve CreateReversed() => CreateBound(GetEndPoint(1), GetEndPoint(0));

        public override System.Collections.Generic.IList<XYZ> Tessellate() =>
            new System.Collections.Generic.List<XYZ> { GetEndPoint(0), GetEndPoint(1) };

        public override IntersectionResult Project(XYZ point)
        {
            double t = (point - Origin).DotProduct(Direction);
            if (IsBound) t = System.Math.Max(GetEndParameter(0), System.Math.Min(GetEndParameter(1), t));
            XYZ p = PointAt(t);
            return new IntersectionResult(p, t, p.DistanceTo(point));
        }
    }
}
