/*
 * Records one edge of a part with its curve, its position data and an optional solid, and tests
 * whether another edge overlaps it.
 */
using System;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
	public class PartEdgeInfo
	{
		/// <summary>
		/// Each instance gets a new GUID unless one is set.
		/// </summary>
		public string GUID { get; set; } = Guid.NewGuid().ToString();

		public Curve EdgeCurve { get; set; }

		private PartEdgeType _edgeType = PartEdgeType.FreeSideEdge;

		public PartEdgeType EdgeType
		{
			get
			{
				return _edgeType;
			}
			set
			{
				_edgeType = value;
			}
		}

		public PartEdgePosition EdgePositionByProfile { get; set; }

		public EdgePosition Position { get; set; }

		public Solid EdgeSolid { get; set; }

		public PartEdgeInfo(Curve c, EdgePosition position)
		{
			EdgeCurve = c;
			Position = position;
		}

		/// <summary>
		/// True when the curves match in either direction within 0.0001, or when they are parallel
		/// within 0.01, intersect in any way and share a common line. The other curve is first
		/// turned to this curve's direction, and the side vector, direction cross normal, is then
		/// tried both ways. Any exception gives false.
		/// </summary>
		public bool IsContaining(PartEdgeInfo edge, XYZ partNormal)
		{
			try
			{
				if (EdgeCurve.AreEqualInAnyDirection(edge.EdgeCurve, 0.0001))
				{
					return true;
				}
				if (EdgeCurve.AreParallel(edge.EdgeCurve, 0.01) && EdgeCurve.GetCurvesIntersectionSetComparisonResult(edge.EdgeCurve).IsIntersectingAnyWay())
				{
					XYZ vectorOfCurve = EdgeCurve.GetVectorOfCurve();
					Line edgeLine = EdgeCurve as Line;
					Curve curve = edge.EdgeCurve.MakeCurveGoDirection(vectorOfCurve);
					if (edgeLine.GetCommonLine(curve as Line, partNormal, vectorOfCurve.CrossProduct(partNormal)) != null)
					{
						return true;
					}
					if ((EdgeCurve as Line).GetCommonLine(edge.EdgeCurve.MakeCurveGoDirection(vectorOfCurve) as Line, partNormal, vectorOfCurve.CrossProduct(partNormal).Negate()) != null)
					{
						return true;
					}
				}
			}
			catch
			{
			}
			return false;
		}
	}
}
