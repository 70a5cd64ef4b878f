/*
 * Extrudes a section along a path as a tube mesh for the preview. Texture coordinates come from
 * distances along the path, and the section axis is kept from collapsing.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using LanmeNo.Geometry.Extensions;
using HelixToolkit.Wpf;
using System.IO;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.Preview3D
{
	public class MyExtrude : ExtrudedVisual3D
	{
		/// <summary>
		/// Texture coordinates are cumulative lengths along the given points: (0,0,0), (3,4,0),
		/// (3,4,2) gives 0, 5, 7. Path itself is not set here.
		/// </summary>
		public MyExtrude(Point3DCollection path)
		{
			TextureCoordinates = new DoubleCollection();
			int NumberOfSegments = 1;
			var lengths = new List<double>() { 0.0 };
			for (int i = 1; i < path.Count; i++)
			{
				double length = path[i - 1].DistanceTo(path[i]);
				lengths.Add(lengths[lengths.Count - 1] + length / NumberOfSegments);
			}
			TextureCoordinates = new DoubleCollection(lengths);
		}
		protected override MeshGeometry3D Tessellate()
		{
			// A path with fewer than two points produces no mesh.
			if (Path == null || Path.Count < 2)
			{
				return null;
			}

			var mb = new MeshBuilder(false, true, false);
			var xAxis = SectionXAxis;
			if (xAxis.Length < 1e-6)
			{
				xAxis = new Vector3D(1, 0, 0);
			}

			var d = Path[1] - Path[0];
			// If the first path segment is parallel to the section axis, their cross product
			// vanishes and gives no plane, so any perpendicular axis is used instead.
			if (Vector3D.CrossProduct(d, xAxis).LengthSquared < 1e-6)
			{
				xAxis = d.FindAnyPerpendicular();
			}

			mb.AddTube(Path, Angles, TextureCoordinates, Diameters, Section, xAxis, IsPathClosed, IsSectionClosed, false, false);
			
			return mb.ToMesh();
		}
	}
}
