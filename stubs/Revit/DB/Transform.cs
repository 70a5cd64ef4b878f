// Stands in for Revit's Autodesk.Revit.DB.Transform: an origin and three basis vectors, with real math.
using System;

namespace Autodesk.Revit.DB
{
    public class Transform
    {
        public Transform(Transform source)
        {
            Origin = source.Origin;
            BasisX = source.BasisX;
            BasisY = source.BasisY;
            BasisZ = source.BasisZ;
        }

        private Transform(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ)
        {
            Origin = origin;
            BasisX = basisX;
            BasisY = basisY;
            BasisZ = basisZ;
        }

        /// <summary>Stand-in only: a transform from its origin and basis (curve derivatives, solids).</summary>
        internal static Transform CreateBasis(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ) => new Transform(origin, basisX, basisY, basisZ);

        public static Transform Identity => new Transform(XYZ.Zero, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        public static Transform CreateTranslation(XYZ vector) => new Transform(vector, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        /// <summary>Rotation by angle (radians, right-handed) about an axis through the origin.</summary>
        public static Transform CreateRotation(XYZ axis, double angle)
        {
            XYZ k = axis.Normalize();
            XYZ Rotate(XYZ v) => v * Math.Cos(angle) + k.CrossProduct(v) * Math.Sin(angle) + k * (k.DotProduct(v) * (1 - Math.Cos(angle)));
            return new Transform(XYZ.Zero, Rotate(XYZ.BasisX), Rotate(XYZ.BasisY), Rotate(XYZ.BasisZ));
        }

        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            Transform rotation = CreateRotation(axis, angle);
            rotation.Origin = origin - rotation.OfVector(origin);
            return rotation;
        }

        /// <summary>Mirror in the plane: a point goes to its image on the plane's other side.</summary>
        public static Transform CreateReflection(Plane plane)
        {
            XYZ n = plane.Normal.Normalize();
            XYZ Reflect(XYZ v) => v - n * (2 * n.DotProduct(v));
            return new Transform(n * (2 * n.DotProduct(plane.Origin)), Reflect(XYZ.BasisX), Reflect(XYZ.BasisY), Reflect(XYZ.BasisZ));
        }

        public XYZ Origin { get; set; }
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }

        public XYZ OfVector(XYZ vector) => BasisX * vector.X + BasisY * vector.Y + BasisZ * vector.Z;

        public XYZ OfPoint(XYZ point) => Origin + OfVector(point);

        public bool IsIdentity => AlmostEqual(Identity);

        public bool IsTranslation => BasisX.IsAlmostEqualTo(XYZ.BasisX) && BasisY.IsAlmostEqualTo(XYZ.BasisY) && BasisZ.IsAlmostEqualTo(XYZ.BasisZ);

        public double Determinant => BasisX.DotProduct(BasisY.CrossProduct(BasisZ));

        public bool HasReflection => Determinant < 0;

        public double Scale => BasisX.GetLength();

        public bool AlmostEqual(Transform right) =>
            Origin.IsAlmostEqualTo(right.Origin) && BasisX.IsAlmostEqualTo(right.BasisX) && BasisY.IsAlmostEqualTo(right.BasisY) && BasisZ.IsAlmostEqualTo(right.BasisZ);

        /// <summary>The transform that undoes this one.</summary>
        public Transform Inverse
        {
            get
            {
                double det = Determinant;
                // In this stub a zero determinant is divided by here, giving infinite or NaN
                // entries, whereas Revit's Inverse throws an InvalidOperationException for a
                // transform that cannot be inverted.
                XYZ r0 = BasisY.CrossProduct(BasisZ) / det, r1 = BasisZ.CrossProduct(BasisX) / det, r2 = BasisX.CrossProduct(BasisY) / det;
                // Rows r0, r1, r2 of the inverse matrix; its columns are the new basis.
                Transform inverse = new Transform(XYZ.Zero, new XYZ(r0.X, r1.X, r2.X), new XYZ(r0.Y, r1.Y, r2.Y), new XYZ(r0.Z, r1.Z, r2.Z));
                inverse.Origin = inverse.OfVector(Origin).Negate();
                return inverse;
            }
        }

        /// <summary>This transform applied after the right one.</summary>
        public Transform Multiply(Transform right) =>
            new Transform(OfPoint(right.Origin), OfVector(right.BasisX), OfVector(right.BasisY), OfVector(right.BasisZ));

        public static Transform operator *(Transform left, Transform right) => left.Multiply(right);

        public XYZ get_Basis(int index) => index == 0 ? BasisX : index == 1 ? BasisY : index == 2 ? BasisZ : throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException("The basis index is 0, 1 or 2.");

        public void set_Basis(int index, XYZ basis)
        {
            if (index == 0) BasisX = basis;
            else if (index == 1) BasisY = basis;
            else if (index == 2) BasisZ = basis;
            else throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException("The basis index is 0, 1 or 2.");
        }

    }
}
