// Stands in for HelixToolkit.Wpf.BoxVisual3D: an axis-aligned box around Center, Length along X, Width along Y and
// Height along Z, made of six faces of two triangles each.
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public class BoxVisual3D : MeshElement3D
    {
        private Point3D _center = new Point3D();
        private double _length = 1;
        private double _width = 1;
        private double _height = 1;

        public Point3D Center
        {
            get => _center;
            set { _center = value; UpdateModel(); }
        }

        public double Length
        {
            get => _length;
            set { _length = value; UpdateModel(); }
        }

        public double Width
        {
            get => _width;
            set { _width = value; UpdateModel(); }
        }

        public double Height
        {
            get => _height;
            set { _height = value; UpdateModel(); }
        }

        protected override MeshGeometry3D Tessellate()
        {
            double dx = Length / 2, dy = Width / 2, dz = Height / 2;
            var mesh = new MeshGeometry3D();
            for (int i = 0; i < 8; i++)
            {
                mesh.Positions.Add(new Point3D(
                    Center.X + ((i & 1) == 0 ? -dx : dx),
                    Center.Y + ((i & 2) == 0 ? -dy : dy),
                    Center.Z + ((i & 4) == 0 ? -dz : dz)));
            }

            // Corner index bits: 1 = +X, 2 = +Y, 4 = +Z. Each face is wound counter-clockwise seen from outside.
            int[][] faces =
            {
                new[] { 0, 2, 3, 1 }, // bottom (-Z)
                new[] { 4, 5, 7, 6 }, // top (+Z)
                new[] { 0, 1, 5, 4 }, // front (-Y)
                new[] { 2, 6, 7, 3 }, // back (+Y)
                new[] { 0, 4, 6, 2 }, // left (-X)
                new[] { 1, 3, 7, 5 }, // right (+X)
            };
            foreach (var f in faces)
            {
                mesh.TriangleIndices.Add(f[0]); mesh.TriangleIndices.Add(f[1]); mesh.TriangleIndices.Add(f[2]);
                mesh.TriangleIndices.Add(f[0]); mesh.TriangleIndices.Add(f[2]); mesh.TriangleIndices.Add(f[3]);
            }

            return mesh;
        }
    }
}
