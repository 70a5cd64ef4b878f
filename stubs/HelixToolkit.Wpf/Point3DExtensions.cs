// Stands in for HelixToolkit.Wpf.Point3DExtensions: the distance between two points.
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public static class Point3DExtensions
    {
        public static double DistanceTo(this Point3D p1, Point3D p2) => (p2 - p1).Length;
    }
}
