// Stands in for Revit's Autodesk.Revit.DB.UV: a 2D point or vector (face parameters), with real math.
using System;

namespace Autodesk.Revit.DB
{
    public class UV
    {
        public UV() : this(0, 0) { }

        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public static UV Zero => new UV(0, 0);

        public double U { get; }

        public double V { get; }

        public double GetLength() => Math.Sqrt(U * U + V * V);

        public double DistanceTo(UV source) => (this - source).GetLength();

        public bool IsAlmostEqualTo(UV source) => DistanceTo(source) <= 1e-9;

        public static UV operator +(UV a, UV b) => new UV(a.U + b.U, a.V + b.V);

        public static UV operator -(UV a, UV b) => new UV(a.U - b.U, a.V - b.V);

        public static UV operator *(UV a, double value) => new UV(a.U * value, a.V * value);

        public static UV operator *(double value, UV a) => a * value;

        public static UV operator /(UV a, double value) => new UV(a.U / value, a.V / value);

        public override string ToString() => $"({U:0.000000000}, {V:0.000000000})";
    }
}
