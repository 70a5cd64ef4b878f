/*
 * Splits a part's outline into bottom, top, left and right sides of edge objects and compares
 * those edges with another part's outline to flag joins. It also yields the outline's curves for
 * extrusion and a bottom-left point. Every method swallows exceptions and returns partial or
 * default results instead of throwing.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
	public class PartProfileModel
	{
		public PartEdgePosition EdgePositionByProfile
		{
			get;
			set;
		}

		public ProfileCurveModel PartProfile
		{
			get;
			set;
		}

		public PartSideInfo Bottom { get; set; }

		public PartSideInfo Left { get; set; }

		public PartSideInfo Right { get; set; }

		public PartSideInfo Top { get; set; }

		public XYZ Normal { get; set; }

		public XYZ BottomLeftPoint
		{
			get;
			set;
		}

		public PartProfileModel()
		{

		}

		public PartProfileModel(ProfileCurveModel partProfile, PartEdgePosition edgePositionByProfile, FrameVectors fv)
		{
			try
			{
				PartProfile = partProfile;
				EdgePositionByProfile = edgePositionByProfile;

				// An exception here leaves later sides, Normal and BottomLeftPoint unset.
				Bottom = new PartSideInfo(partProfile.BottomCurves, EdgePosition.Bottom);
				Top = new PartSideInfo(partProfile.TopCurves, EdgePosition.Top);
				Left = new PartSideInfo(partProfile.LeftSideCurves, EdgePosition.Left);
				Right = new PartSideInfo(partProfile.RightSideCurves, EdgePosition.Right);
				Normal = fv.Normal;
				// Must come after the sides are assigned because it reads their curves.
				BottomLeftPoint = GetBottomLeftPoint(fv);
			}
			catch { }
		}

		public PartSideInfo GetParticularPartSideInfo(EdgePosition position)
		{
			switch (position)
			{
				case EdgePosition.Left:
					return Left;
				case EdgePosition.Right:
					return Right;
				case EdgePosition.Top:
					return Top;
				case EdgePosition.Bottom:
					return Bottom;
				default:
					return null;
			}
		}

		/// <summary>
		/// Edges are listed in the order bottom, top, right, left; missing sides are skipped.
		/// </summary>
		public List<PartEdgeInfo> GetAllEdges()
		{
			var edges = new List<PartEdgeInfo>();
			if (Bottom is not null && Bottom.Edges != null)
			{
				edges.AddRange(Bottom.Edges);
			}
			if (Top is not null && Top.Edges != null)
			{
				edges.AddRange(Top.Edges);
			}
			if (Right is not null && Right.Edges != null)
			{
				edges.AddRange(Right.Edges);
			}
			if (Left is not null && Left.Edges != null)
			{
				edges.AddRange(Left.Edges);
			}
			return edges;
		}

		public List<Curve> GetAllCurves()
		{
			var curves = new List<Curve>();
			if (Bottom is not null && Bottom.Edges != null)
			{
				curves.AddRange(Bottom.Edges.Select(x => x.EdgeCurve));
			}
			if (Top is not null && Top.Edges != null)
			{
				curves.AddRange(Top.Edges.Select(x => x.EdgeCurve));
			}
			if (Right is not null && Right.Edges != null)
			{
				curves.AddRange(Right.Edges.Select(x => x.EdgeCurve));
			}
			if (Left is not null && Left.Edges != null)
			{
				curves.AddRange(Left.Edges.Select(x => x.EdgeCurve));
			}
			return curves;
		}

		/// <summary>
		/// Each of this model's edges that another model's edge contains marks both edges as
		/// joined, so one call per pair updates both parts.
		/// </summary>
		public void AnalyseWith(PartProfileModel other)
		{
			try
			{
				AnalyseWith(Bottom, other);
				AnalyseWith(Top, other);
				AnalyseWith(Left, other);
				AnalyseWith(Right, other);
			}
			catch { }
		}

		private void AnalyseWith(PartSideInfo side, PartProfileModel other)
		{
			try
			{
				if (side is not null && side.Edges != null)
				{
					foreach (var edge in side.Edges)
					{
						// Runs on the other model, so containment is tested with the other model's
						// Normal.
						var candidates = other.FindContainingEdges(edge);
						if (candidates.Any())
						{
							edge.EdgeType = PartEdgeType.SideEdgeJoinsWithOtherPart;
							candidates.ForEach(x =>
							{
								x.EdgeType = PartEdgeType.SideEdgeJoinsWithOtherPart;
							});
						}
					}
				}
			}
			catch { }
		}

		private List<PartEdgeInfo> FindContainingEdges(PartEdgeInfo edge)
		{
			var foundEdges = new List<PartEdgeInfo>();
			try
			{
				foundEdges.AddRange(FindContainingEdges(Bottom, edge));
				foundEdges.AddRange(FindContainingEdges(Top, edge));
				foundEdges.AddRange(FindContainingEdges(Left, edge));
				foundEdges.AddRange(FindContainingEdges(Right, edge));
			}
			catch { }
			return foundEdges;
		}

		private List<PartEdgeInfo> FindContainingEdges(PartSideInfo side, PartEdgeInfo edge)
		{
			var foundEdges = new List<PartEdgeInfo>();
			try
			{
				foreach (PartEdgeInfo item in side.Edges)
				{
					// A null side or edge list throws here, which is caught and gives an empty
					// result for that side.
					if (item.IsContaining(edge, this.Normal))
					{
						foundEdges.Add(item);
					}
				}
			}
			catch { }
			return foundEdges;
		}

		public XYZ GetBottomLeftPoint(FrameVectors fv)
		{
			try
			{
				var allPoints = new List<XYZ>();
				foreach (var c in GetAllCurves())
				{
					allPoints.Add(CurveUtils.GetEndPoint(c, 0));
					allPoints.Add(CurveUtils.GetEndPoint(c, 1));
				}
				var xyzComparer = new XYZ_ByMultipleDirectionComparer(fv.LeftToRight, fv.BottomToTop);
				// Endpoints are ordered with a comparer built from LeftToRight and BottomToTop and
				// the first is taken; no curves give null, an exception gives XYZ.Zero.
				allPoints.Sort(xyzComparer);
				return allPoints.FirstOrDefault();
			}
			catch { }
			return XYZ.Zero;
		}

		public Solid GetInflatedSolid(XYZ extrusionDir, double depth)
		{
			try
			{
				// Extrudes all edge curves of the four sides; returns null if that throws.
				return SolidUtilities.GetInflatedSolid(GetAllCurves(), extrusionDir, depth);
			}
			catch { }
			return null;
		}
	}
}
