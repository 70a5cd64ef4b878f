// Stands in for Revit's Autodesk.Revit.DB.Plane: an origin with two in-plane axes and their normal, with real math.
using System;

namespace Autodesk.Revit.DB
{
    public class Plane : Surface
    {
        private Plane(XYZ origin, XYZ xVec, XYZ yVec, XYZ normal)
        {
            Origin = origin;
            XVec = xVec;
            YVec = yVec;
            Normal = normal;
        }

        public XYZ Origin { get; }

        public XYZ XVec { get; }

        public XYZ YVec { get; }

        public XYZ Normal { get; }

        /// <summary>The in-plane axes are chosen from the normal: X along Z x normal (or world X when the normal is along Z).</summary>
        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin)
        {
            XYZ n = normal.Normalize();
            if (n.IsZeroLength()) throw new Autodesk.Revit.Exceptions.ArgumentException("The normal is zero.");
            XYZ x = Math.Abs(n.Z) > 1 - 1e-9 ? XYZ.BasisX * Math.Sign(n.Z) : XYZ.BasisZ.CrossProduct(n).Normalize();
            return new Plane(origin, x, n.CrossProduct(x), n);
        }

        public static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY)
        {
            XYZ x = basisX.Normalize(), y = basisY.Normalize();
            if (Math.Abs(x.DotProduct(y)) > 1e-9) throw new Autodesk.Revit.Exceptions.ArgumentException("The basis vectors are not perpendicular.");
            return new Plane(origin, x, y, x.CrossProduct(y));
        }

        public static Plane CreateByThreePoints(XYZ point1, XYZ point2, XYZ point3)
        {
            XYZ x = (point2 - point1).Normalize();
            XYZ n = x.CrossProduct(point3 - point1);
            if (n.GetLength() < 1e-9) throw new Autodesk.Revit.Exceptions.ArgumentException("The points lie on one line.");
            n = n.Normalize();
            return new Plane(point1, x, n.CrossProduct(x), n);
        }

        /// <summary>(u, v) of the point's foot on the plane, and the unsigned distance to it.</summary>
        public override void Project(XYZ point, out UV uv, out double distance)
        {
            XYZ v = point - Origin;
            uv = new UV(v.DotProduct(XVec), v.DotProduct(YVec));
            distance = Math.Abs(v.DotProduct(Normal));
        }
    }
}
