// Stands in for HelixToolkit.Wpf.MeshBuilder: collects positions, triangle indices and texture coordinates and sweeps tubes,
// then hands them over as a MeshGeometry3D. Normals are left to WPF (it computes them from the triangles).
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public class MeshBuilder
    {
        public MeshBuilder(bool generateNormals, bool generateTextureCoordinates, bool calculateTangents)
        {
            if (generateTextureCoordinates)
                TextureCoordinates = new PointCollection();
        }

        public Point3DCollection Positions { get; } = new Point3DCollection();

        public Int32Collection TriangleIndices { get; } = new Int32Collection();

        public PointCollection TextureCoordinates { get; }

        /// <summary>
        /// Sweeps the section along the path: at each path point the section lies in the plane across the path, its x axis the
        /// given axis made perpendicular to the path, scaled by the point's diameter and turned by its angle (degrees).
        /// Consecutive rings are joined by quads; a closed path joins the last ring to the first.
        /// </summary>
        public void AddTube(IList<Point3D> path, IList<double> angles, IList<double> values, IList<double> diameters, IList<Point> section,
            Vector3D sectionXAxis, bool isTubeClosed, bool isSectionClosed, bool frontCap, bool backCap)
        {
            int pathCount = path.Count;
            int sectionCount = section.Count;
            if (pathCount < 2 || sectionCount < 2)
                return;

            int index0 = Positions.Count;
            for (int i = 0; i < pathCount; i++)
            {
                var forward = i == 0 ? path[1] - path[0]
                    : i == pathCount - 1 ? path[i] - path[i - 1]
                    : (path[i + 1] - path[i]) + (path[i] - path[i - 1]);
                forward.Normalize();
                var x = sectionXAxis - Vector3D.DotProduct(sectionXAxis, forward) * forward;
                if (x.LengthSquared < 1e-12)
                    x = forward.FindAnyPerpendicular();
                x.Normalize();
                var y = Vector3D.CrossProduct(forward, x);

                double radius = diameters != null && diameters.Count > 0 ? diameters[i % diameters.Count] / 2 : 0.5;
                double angle = angles != null && angles.Count > 0 ? angles[i % angles.Count] / 180 * Math.PI : 0;
                double cos = Math.Cos(angle), sin = Math.Sin(angle);
                for (int j = 0; j < sectionCount; j++)
                {
                    double sx = section[j].X * cos - section[j].Y * sin;
                    double sy = section[j].X * sin + section[j].Y * cos;
                    Positions.Add(path[i] + x * (sx * radius) + y * (sy * radius));
                    TextureCoordinates?.Add(new Point(values != null && values.Count > i ? values[i] : i, (double)j / (sectionCount - 1)));
                }
            }

            int rings = isTubeClosed ? pathCount : pathCount - 1;
            int sides = isSectionClosed ? sectionCount : sectionCount - 1;
            for (int i = 0; i < rings; i++)
            {
                int a = index0 + i * sectionCount;
                int b = index0 + ((i + 1) % pathCount) * sectionCount;
                for (int j = 0; j < sides; j++)
                {
                    int j1 = (j + 1) % sectionCount;
                    AddQuadIndices(a + j, b + j, b + j1, a + j1);
                }
            }
        }

        public MeshGeometry3D ToMesh(bool freeze = false)
        {
            var mesh = new MeshGeometry3D { Positions = Positions, TriangleIndices = TriangleIndices };
            if (TextureCoordinates != null)
                mesh.TextureCoordinates = TextureCoordinates;
            if (freeze)
                mesh.Freeze();
            return mesh;
        }

        private void AddQuadIndices(int i0, int i1, int i2, int i3)
        {
            TriangleIndices.Add(i0);
            TriangleIndices.Add(i1);
            TriangleIndices.Add(i2);
            TriangleIndices.Add(i2);
            TriangleIndices.Add(i3);
            TriangleIndices.Add(i0);
        }
    }
}
