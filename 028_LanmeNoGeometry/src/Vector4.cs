/*
 * A point in homogeneous coordinates (X, Y, Z, W) for use with Matrix4. A point made from an XYZ
 * or from three coordinates has W = 1, so translations in a Matrix4 apply to it.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry
{
    public class Vector4
    {
        public Vector4(double x, double y, double z, double w = 1)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        public Vector4(XYZ point) : this(point.X, point.Y, point.Z) { }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double W { get; set; }
    }
}
