// Stands in for HelixToolkit.Wpf.Vector3DExtensions: a vector perpendicular to the given one.
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public static class Vector3DExtensions
    {
        public static Vector3D FindAnyPerpendicular(this Vector3D n)
        {
            n.Normalize();
            var u = Vector3D.CrossProduct(new Vector3D(0, 1, 0), n);
            if (u.LengthSquared < 1e-3)
                u = Vector3D.CrossProduct(new Vector3D(1, 0, 0), n);
            return u;
        }
    }
}
