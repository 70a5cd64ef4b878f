// Stands in for HelixToolkit.Wpf.ExtrudedVisual3D: a section (2D points) swept along a path as a tube, each path point with its
// own diameter and rotation of the section; texture coordinates run along the path.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public class ExtrudedVisual3D : MeshElement3D
    {
        public Point3DCollection Path { get; set; } = new Point3DCollection();

        public PointCollection Section { get; set; } = new PointCollection();

        public Vector3D SectionXAxis { get; set; } = new Vector3D();

        public DoubleCollection Angles { get; set; }

        public DoubleCollection Diameters { get; set; }

        public DoubleCollection TextureCoordinates { get; set; }

        public bool IsPathClosed { get; set; }

        public bool IsSectionClosed { get; set; } = true;

        protected override MeshGeometry3D Tessellate()
        {
            if (Path == null || Path.Count < 2)
                return null;
            var builder = new MeshBuilder(false, TextureCoordinates != null, false);
            builder.AddTube(Path, Angles, TextureCoordinates, Diameters, Section, SectionXAxis, IsPathClosed, IsSectionClosed, false, false);
            return builder.ToMesh();
        }
    }
}
