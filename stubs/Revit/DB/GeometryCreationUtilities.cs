// Stands in for Revit's Autodesk.Revit.DB.GeometryCreationUtilities. An extrusion is built for real from its profile:
// a bottom and a top face, one side face for each profile curve (flat for a line, cylindrical for an arc, ruled
// otherwise) and the edges between them; volume and centroid come from the profile's area. A revolution keeps only
// its volume and centroid (by Pappus' rule): the stand-in makes no revolved faces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class GeometryCreationUtilities
    {
        public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ extrusionDir, double extrusionDist)
        {
            if (profileLoops == null || profileLoops.Count == 0 || profileLoops.Any(l => l.IsOpen() || !l.HasPlane()))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The profile loops must be closed and planar.");
            if (extrusionDist <= 0) throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException("extrusionDist");
            XYZ dir = extrusionDir.Normalize();
            XYZ offset = dir * extrusionDist;
            Plane plane = profileLoops[0].GetPlane();
            if (Math.Abs(plane.Normal.DotProduct(dir)) < 1e-9)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The extrusion direction lies in the profile plane.");
            // The largest loop is the outline; it runs counter-clockwise about the direction, the holes clockwise.
            List<CurveLoop> loops = profileLoops.Select(CurveLoop.CreateViaCopy).OrderByDescending(l => l.Area()).ToList();
            for (int i = 0; i < loops.Count; i++)
                if (loops[i].IsCounterclockwise(dir) != (i == 0)) loops[i].Flip();

            Transform up = Transform.CreateTranslation(offset);
            List<List<Edge>> bottom = loops.Select(l => l.Select(c => new Edge(c)).ToList()).ToList();
            List<List<Edge>> top = loops.Select(l => l.Select(c => new Edge(c.CreateTransformed(up))).ToList()).ToList();
            List<List<Edge>> risers = loops.Select(l => l.Select(c => new Edge(Line.CreateBound(c.GetEndPoint(0), c.GetEndPoint(0) + offset))).ToList()).ToList();

            List<Face> faces = new List<Face>();
            // Bottom face looks against the direction, top face along it (a face's normal is XVector x YVector).
            XYZ t = plane.Normal.DotProduct(dir) > 0 ? plane.Normal : plane.Normal.Negate();
            XYZ x = plane.XVec;
            faces.Add(new PlanarFace(plane.Origin, x, x.CrossProduct(t), bottom.Select(l => (IEnumerable<Edge>)l)));
            faces.Add(new PlanarFace(plane.Origin + offset, x, t.CrossProduct(x), top.Select(l => (IEnumerable<Edge>)l)));
            for (int li = 0; li < loops.Count; li++)
            {
                List<Curve> curves = loops[li].ToList();
                for (int ci = 0; ci < curves.Count; ci++)
                {
                    Curve c = curves[ci];
                    List<Edge> sideLoop = new List<Edge> { bottom[li][ci], risers[li][(ci + 1) % curves.Count], top[li][ci], risers[li][ci] };
                    faces.Add(SideFace(c, dir, new[] { sideLoop }));
                }
            }
            double area = loops[0].Area() - loops.Skip(1).Sum(l => l.Area());
            double volume = area * extrusionDist * Math.Abs(plane.Normal.DotProduct(dir));
            XYZ centroid = Centroid(loops) + offset / 2;
            return new Solid(faces, bottom.Concat(top).Concat(risers).SelectMany(e => e), volume, centroid);
        }

        private static Face SideFace(Curve c, XYZ dir, IEnumerable<IEnumerable<Edge>> loops)
        {
            if (c is Line line)
                return new PlanarFace(line.GetEndPoint(0), line.Direction, dir, loops);
            if (c is Arc arc && Math.Abs(Math.Abs(arc.Normal.DotProduct(dir)) - 1) < 1e-9)
            {
                // The normal points away from the axis: (radius0 x radius1) runs along the axis.
                XYZ r0 = arc.XDirection * arc.Radius, r1 = arc.YDirection * arc.Radius;
                XYZ axis = arc.Normal.DotProduct(dir) > 0 ? dir : dir.Negate();
                return new CylindricalFace(arc.Center, axis, r0, r1, loops);
            }
            return new RuledFace(c, dir, loops);
        }

        private static XYZ Centroid(List<CurveLoop> loops)
        {
            XYZ sum = loops[0].AreaCentroid() * loops[0].Area();
            double area = loops[0].Area();
            foreach (CurveLoop hole in loops.Skip(1))
            {
                sum -= hole.AreaCentroid() * hole.Area();
                area -= hole.Area();
            }
            return sum / area;
        }

        /// <summary>The stand-in makes no faces for a revolution; its volume and centroid follow Pappus' rule.</summary>
        public static Solid CreateRevolvedGeometry(Frame coordinateFrame, IList<CurveLoop> profileLoops, double startAngle, double endAngle)
        {
            XYZ axis = coordinateFrame.BasisZ.Normalize();
            double area = 0;
            XYZ moment = XYZ.Zero;
            List<CurveLoop> ordered = profileLoops.OrderByDescending(l => l.Area()).ToList();
            for (int i = 0; i < ordered.Count; i++)
            {
                double sign = i == 0 ? 1 : -1;
                area += sign * ordered[i].Area();
                moment += ordered[i].AreaCentroid() * (sign * ordered[i].Area());
            }
            XYZ centroid = moment / area;
            XYZ radial = centroid - coordinateFrame.Origin;
            radial -= axis * radial.DotProduct(axis);
            double sweep = endAngle - startAngle;
            double volume = area * radial.GetLength() * sweep;
            // The centroid of the swept area lies on the bisecting half-plane.
            XYZ onAxis = coordinateFrame.Origin + axis * (centroid - coordinateFrame.Origin).DotProduct(axis);
            XYZ mid = Transform.CreateRotationAtPoint(axis, (startAngle + endAngle) / 2, onAxis).OfVector(radial.Normalize());
            double distance = sweep < 1e-12 ? radial.GetLength() : radial.GetLength() * 2 * Math.Sin(sweep / 2) / sweep;
            return new Solid(Enumerable.Empty<Face>(), Enumerable.Empty<Edge>(), volume, onAxis + mid * distance);
        }
    }
}
