/*
 * Maps a cut's position on the beam to reference side numbers and to neighbouring bounding planes
 * and edges. It also measures cut geometry: distance from the beam start, depth, length along the
 * location line, depth points and corners. Most methods read the beam's BoundingPlanes through
 * IParsedElement.BP and choose planes from fixed per-side tables, so one position always gives the
 * same side pair. The hit-test helpers cast long lines from face centers or edge points against
 * the cut's faces to see whether a face is covered by another. The last group removes cuts lying
 * on the planes of dovetail tenons at either beam end. Nearly every method swallows exceptions and
 * returns a fallback such as 0, null, false or true.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts {
	public static class CutParsingHelperUtils {

		/// <summary>
		/// Numbers the four long sides: TopSide 1, FenceOpSide 2, TableSide 3, FenceSide 4. The end
		/// faces Left and Right get 5 and 6 only when includeLeftRightPositions is set. Any other
		/// position, or an end face without the flag, yields -1, so callers must treat -1 as no
		/// reference side.
		/// </summary>
		public static int GetRederenceSide(CutPosition position, bool includeLeftRightPositions = false)
		{
			if (position == CutPosition.FenceOpSide) return 2;
			else if (position == CutPosition.FenceSide) return 4;
			else if (position == CutPosition.TableSide) return 3;
			else if (position == CutPosition.TopSide) return 1;
			if (includeLeftRightPositions)
			{
				if (position == CutPosition.Left) return 5;
				else if (position == CutPosition.Right) return 6;
			}
			return -1;
		}

		/// <summary>
		/// Passes 1 and -1 to the plane utility as its last two arguments. Any exception from that
		/// call is swallowed and reported as 0, so a zero here cannot be told apart from a point
		/// lying on the start plane.
		/// </summary>
		public static double DistanceFromStart(this XYZ p, Plane startPlane)
		{
			try
			{
				return Geometry.PlaneUtils.GetDistanceToPlaneWithRegardOfPlaneNormal(p, startPlane, 1, -1);
			}
			catch { }
			return 0;
		}

		/// <summary>
		/// The curve is intersected with Top first and with Back only when it misses Top. The hit
		/// point is then measured against StartPlaneForDistance. It returns 0 when neither plane is
		/// hit or anything throws.
		/// </summary>
		public static double DistanceFromStart(Curve curve, BoundingPlanes bp)
		{
			try
			{
				XYZ param = null;
				param = IntersectionUtils.CurvePlaneIntersection(curve, bp.Top, true);
				if (param == null)
					param = IntersectionUtils.CurvePlaneIntersection(curve, bp.Back, true);
				if (param != null)
					return DistanceFromStart(param, bp.StartPlaneForDistance);
			}
			catch { }
			return 0;
		}

		/// <summary>
		/// Calculates distance of the curve intersection with top or back plane from the left plane.
		/// </summary>
		/// <param name="curve">Curve which is intersected with top or back plane.</param>
		/// <param name="bp">Bounding planes.</param>
		/// <param name="fenceIntersection">Intersection point of the curve with top or back plane.</param>
		/// <returns></returns>
		public static double DistanceFromStartWithRef(Curve curve, BoundingPlanes bp, ref XYZ fenceIntersection)
		{
			try
			{

				// Uses the same Top-then-Back fallback as DistanceFromStart, but the hit point is
				// written back through fenceIntersection. That reference ends up null when neither
				// plane is hit, so callers can test it before using the distance.
				fenceIntersection = IntersectionUtils.CurvePlaneIntersection(curve, bp.Top, true);
				if (fenceIntersection == null)
					fenceIntersection = IntersectionUtils.CurvePlaneIntersection(curve, bp.Back, true);

				if (fenceIntersection != null)
				{
					// The distance from the point to its own projection on Left is unsigned. The
					// other overload measures against StartPlaneForDistance through the
					// normal-aware plane distance instead.
					return fenceIntersection.DistanceTo(ProjectionUtils.PointProjectionOnPlane(bp.Left, fenceIntersection));
				}
			}
			catch { }
			return 0;
		}

		#region --------------------------------------- Cut Verification

		/// <summary>
		/// For each loop edge, finds the cut face that owns it and requires that face's normal to
		/// be at a right angle to the position-plane normal. Edges with no owning face are skipped,
		/// and so are faces whose angle computation throws. An empty edge list therefore yields
		/// true, while an exception outside the inner try yields false.
		/// </summary>
		public static bool CheckIfFacesOfEdgesArePerpendicularToPositionPlane(List<Edge> loopEdges, List<FaceInfo> cutFaces, Plane cutPositionPlane)
		{
			try
			{
				foreach (Edge edge in loopEdges)
				{
					FaceInfo fi = FaceInfo.FindFaceByEdge(cutFaces, edge);
					if (fi != null && fi.F != null)
					{
						try
						{
							if (!AngleUtils.GetRealAngle(cutPositionPlane.Normal, fi.N).IsDoublesEqual(Math.PI / 2.0))
								return false;
						}
						catch { }
					}
				}

				return true;
			}
			catch { }

			return false;
		}

		/// <summary>
		/// Applies the same right-angle rule to every cut face directly, skipping null entries, so
		/// an empty or all-null list passes. Example: a mortise on TopSide with vertical walls has
		/// wall normals at PI/2 to the top normal and passes; one sloped wall makes it fail.
		/// </summary>
		public static bool CheckIfFacesArePerpendicularToPositionPlane(List<FaceInfo> cutFaces, Plane cutPositionPlane)
		{
			try
			{
				foreach (FaceInfo fi in cutFaces)
				{
					if (fi != null && fi.F != null)
					{
						if (!CheckIfFaceIsPerpendicularToPositionPlane(fi, cutPositionPlane))
							return false;
					}
				}

				return true;
			}
			catch { }

			return false;
		}

		/// <summary>
		/// A null face, or one without geometry, counts as perpendicular. An angle computation that
		/// throws also falls through to true.
		/// </summary>
		public static bool CheckIfFaceIsPerpendicularToPositionPlane(this FaceInfo f, Plane cutPositionPlane)
		{
			try
			{
				if (f != null && f.F != null)
				{
					try
					{
						if (!AngleUtils.GetRealAngle(cutPositionPlane.Normal, f.N).IsDoublesEqual(Math.PI / 2.0))
							return false;
					}
					catch { }
				}

				return true;
			}
			catch { }

			return false;
		}
		#endregion

		#region --------------------------------------- Distances and angles calcuations

		/// <summary>
		/// For a cut on a long side, returns one adjacent side plane for the center distance and
		/// writes the other adjacent plane to crossMeas2Plane. For example, FenceOpSide gives
		/// TableSide and TopSide, and FenceSide gives TopSide and TableSide. Left, Right and other
		/// positions return null and leave crossMeas2Plane as passed.
		/// </summary>
		public static Plane GetPlaneForOpeningCenterDistanceFromSide(IParsedElement beamData, CutPosition position, ref Plane crossMeas2Plane)
		{
			Plane cenDistPlane = null;

			if (position == CutPosition.FenceOpSide)
			{
				cenDistPlane = beamData.BP.GetBoundingPlaneByPosition(CutPosition.TableSide);
				crossMeas2Plane = beamData.BP.GetBoundingPlaneByPosition(CutPosition.TopSide);
			}
			else if (position == CutPosition.FenceSide)
			{
				cenDistPlane = beamData.BP.GetBoundingPlaneByPosition(CutPosition.TopSide);
				crossMeas2Plane = beamData.BP.GetBoundingPlaneByPosition(CutPosition.TableSide);
			}
			else if (position == CutPosition.TableSide)
			{
				cenDistPlane = beamData.BP.GetBoundingPlaneByPosition(CutPosition.FenceSide);
				crossMeas2Plane = beamData.BP.GetBoundingPlaneByPosition(CutPosition.FenceOpSide);
			}
			else if (position == CutPosition.TopSide)
			{
				cenDistPlane = beamData.BP.GetBoundingPlaneByPosition(CutPosition.FenceOpSide);
				crossMeas2Plane = beamData.BP.GetBoundingPlaneByPosition(CutPosition.FenceSide);
			}
			return cenDistPlane;
		}

		/// <summary>
		/// Projects the two extreme cut-face points at 90 degrees onto the unbounded location line
		/// and returns the distance between the projections. Example: extremes projecting to 1.2
		/// and 1.8 along the beam give 0.6, whatever their offset across the section. An empty
		/// point list or any failure returns 0.
		/// </summary>
		public static double CalculateCutLenghtByLocationLine(IParsedElement beamData, ICut cut)
		{
			double retVal = 0.0;
			try
			{
				List<XYZ> allpoints = FaceInfo.CollectAllCutFacesPoints(cut.CutData.CutFaces);
				if (!allpoints.IsNullOrEmptyIList())
				{
					// After sorting with the comparer built from the location line direction,
					// First and Last are taken as the two ends of the cut along the beam.
					XYZ_ByDirectionComparer byping = new XYZ_ByDirectionComparer(beamData.LoctionLineDirection());
					allpoints.Sort(byping);
					Line upLine = (beamData.LC_by_Solids as Line).MakeLineUnbound();
					XYZ point2 = ProjectionUtils.GetPointProjectedWith90Deg(upLine, allpoints.First());
					XYZ point1 = ProjectionUtils.GetPointProjectedWith90Deg(upLine, allpoints.Last());
					retVal = point1.DistanceTo(point2);
				}
			}
			catch { }
			return retVal;
		}

		/// <summary>
		/// Calculates cut depth
		/// </summary>
		public static double CalculateDepth(List<FaceInfo> cutFaces, Plane cutBoundingPlane, ref XYZ deepestPoint)
		{
			// Sorts all cut-face points with a comparer built from the bounding plane normal and
			// takes the first as the deepest point. The depth is that point's perpendicular
			// distance to cutBoundingPlane; a first point 0.12 off the plane gives 0.12. With no
			// points, deepestPoint keeps its passed value and 0 is returned.
			double depth = 0;

			try
			{
				List<XYZ> allpoints = FaceInfo.CollectAllCutFacesPoints(cutFaces);
				if (!allpoints.IsNullOrEmptyIList())
				{
					XYZ_ByDirectionComparer zy = new XYZ_ByDirectionComparer(cutBoundingPlane.Normal);
					allpoints.Sort(zy);
					deepestPoint = allpoints.First();
					depth = deepestPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(cutBoundingPlane, deepestPoint));
				}
			}
			catch { }
			return depth;
		}

		#endregion
		#region --------------------------------------- Bounding Plane For Calculations

		/// <summary>
		/// Returns the adjacent plane for lap distance and tags it with its side: FenceOpSide gives
		/// Back/TableSide, FenceSide gives Front/TopSide, TableSide gives Top/FenceSide, TopSide
		/// gives Bottom/FenceOpSide. These plane-to-side pairs match the face lists in
		/// FindEdgesOnBoundigFacesByPosition. End positions return null and leave
		/// boundingPlanePosition unchanged.
		/// </summary>
		public static Plane GetPlaneForLapCutForDistanceCalculation(IParsedElement BeamData, CutPosition position, ref CutPosition boundingPlanePosition)
		{

			if (position == CutPosition.FenceOpSide)
			{
				boundingPlanePosition = CutPosition.TableSide;
				return BeamData.BP.Back;
			}
			else if (position == CutPosition.FenceSide)
			{
				boundingPlanePosition = CutPosition.TopSide;
				return BeamData.BP.Front;
			}
			else if (position == CutPosition.TableSide)
			{
				boundingPlanePosition = CutPosition.FenceSide;
				return BeamData.BP.Top;
			}
			else if (position == CutPosition.TopSide)
			{
				boundingPlanePosition = CutPosition.FenceOpSide;
				return BeamData.BP.Bottom;
			}
			else
				return null;

		}

		/// <summary>
		/// Returns the plane opposite the cut side, using the same plane-to-side pairing. For
		/// example, FenceOpSide, which pairs with Bottom, gives Top tagged FenceSide. Unlike the
		/// lap variant, this also handles the end faces, mapping Left and Right onto each other.
		/// Other positions return null and leave the tag unchanged.
		/// </summary>
		public static Plane GetOpositePlane(IParsedElement BeamData, CutPosition position, ref CutPosition boundingPlaneForDistanceOpositePosition)
		{
			if (position == CutPosition.FenceOpSide)
			{
				boundingPlaneForDistanceOpositePosition = CutPosition.FenceSide;
				return BeamData.BP.Top;
			}
			else if (position == CutPosition.FenceSide)
			{
				boundingPlaneForDistanceOpositePosition = CutPosition.FenceOpSide;
				return BeamData.BP.Bottom;
			}
			else if (position == CutPosition.TableSide)
			{
				boundingPlaneForDistanceOpositePosition = CutPosition.TopSide;
				return BeamData.BP.Front;
			}
			else if (position == CutPosition.TopSide)
			{
				boundingPlaneForDistanceOpositePosition = CutPosition.TableSide;
				return BeamData.BP.Back;
			}
			else if (position == CutPosition.Left)
			{
				boundingPlaneForDistanceOpositePosition = CutPosition.Right;
				return BeamData.BP.Right;
			}
			else if (position == CutPosition.Right)
			{
				boundingPlaneForDistanceOpositePosition = CutPosition.Left;
				return BeamData.BP.Left;
			}
			else
				return null;
		}

		/// <summary>
		/// Returns the plane used for angle calculation of a cut on the given position.
		/// </summary>
		/// <param name="beamM"></param>
		/// <param name="position"></param>
		public static Plane GetPlaneForAngle(IParsedElement beamM, CutPosition position)
		{
			// Both fence sides use Front and both table/top sides use Bottom, so opposite sides
			// share one angle plane. Left and Right return null.
			if (position == CutPosition.FenceOpSide || position == CutPosition.FenceSide)
				return beamM.BP.Front;
			else if (position == CutPosition.TableSide || position == CutPosition.TopSide)
				return beamM.BP.Bottom;

			return null;
		}

		#endregion

		#region --------------------------------------- Curve Edges and Faces Helper Methods

		/// <summary>
		/// Gives the same adjacent-side pairs as GetPlaneForOpeningCenterDistanceFromSide, in the
		/// same order. Positions other than the four long sides leave both references unchanged.
		/// </summary>
		public static void GetCutSidePlanes(CutPosition currentCutPos, BoundingPlanes bp,
											ref Plane cutSide1Plane, ref Plane cutSide2Plane)
		{
			if (currentCutPos == CutPosition.FenceOpSide)
			{
				cutSide1Plane = bp.GetBoundingPlaneByPosition(CutPosition.TableSide);
				cutSide2Plane = bp.GetBoundingPlaneByPosition(CutPosition.TopSide);
			}
			else if (currentCutPos == CutPosition.FenceSide)
			{
				cutSide1Plane = bp.GetBoundingPlaneByPosition(CutPosition.TopSide);
				cutSide2Plane = bp.GetBoundingPlaneByPosition(CutPosition.TableSide);
			}
			else if (currentCutPos == CutPosition.TableSide)
			{
				cutSide1Plane = bp.GetBoundingPlaneByPosition(CutPosition.FenceOpSide);
				cutSide2Plane = bp.GetBoundingPlaneByPosition(CutPosition.FenceSide);
			}
			else if (currentCutPos == CutPosition.TopSide)
			{
				cutSide1Plane = bp.GetBoundingPlaneByPosition(CutPosition.FenceSide);
				cutSide2Plane = bp.GetBoundingPlaneByPosition(CutPosition.FenceOpSide);
			}
		}

		public static void GetCutSideEdges(BoundingFaces bf, BoundingPlanes bp, CutPosition currentCutPos,
										   List<CutPosition> cutSides, List<FaceInfo> cutFaces,
										   ref List<Edge> cutSide1Edges, ref List<Edge> cutSide2Edges,
										   ref Plane cutSide1Plane, ref Plane cutSide2Plane)
		{
			// For each of the two adjacent sides, collects the edges of cutFaces shared with that
			// side's bounding faces and returns the matching planes in the same order as
			// GetCutSidePlanes.
			if (currentCutPos == CutPosition.FenceOpSide)
			{
				cutSide1Edges = FindEdgesOnBoundigFacesByPosition(bf, CutPosition.TableSide, cutFaces);
				cutSide2Edges = FindEdgesOnBoundigFacesByPosition(bf, CutPosition.TopSide, cutFaces);
				cutSide1Plane = bp.GetBoundingPlaneByPosition(CutPosition.TableSide);
				cutSide2Plane = bp.GetBoundingPlaneByPosition(CutPosition.TopSide);
			}
			else if (currentCutPos == CutPosition.FenceSide)
			{
				cutSide1Edges = FindEdgesOnBoundigFacesByPosition(bf, CutPosition.TopSide, cutFaces);
				cutSide2Edges = FindEdgesOnBoundigFacesByPosition(bf, CutPosition.TableSide, cutFaces);
				cutSide1Plane = bp.GetBoundingPlaneByPosition(CutPosition.TopSide);
				cutSide2Plane = bp.GetBoundingPlaneByPosition(CutPosition.TableSide);
			}
			else if (currentCutPos == CutPosition.TableSide)
			{
				cutSide1Edges = FindEdgesOnBoundigFacesByPosition(bf, CutPosition.FenceOpSide, cutFaces);
				cutSide2Edges = FindEdgesOnBoundigFacesByPosition(bf, CutPosition.FenceSide, cutFaces);
				cutSide1Plane = bp.GetBoundingPlaneByPosition(CutPosition.FenceOpSide);
				cutSide2Plane = bp.GetBoundingPlaneByPosition(CutPosition.FenceSide);
			}
			else if (currentCutPos == CutPosition.TopSide)
			{
				cutSide1Edges = FindEdgesOnBoundigFacesByPosition(bf, CutPosition.FenceSide, cutFaces);
				cutSide2Edges = FindEdgesOnBoundigFacesByPosition(bf, CutPosition.FenceOpSide, cutFaces);
				cutSide1Plane = bp.GetBoundingPlaneByPosition(CutPosition.FenceSide);
				cutSide2Plane = bp.GetBoundingPlaneByPosition(CutPosition.FenceOpSide);
			}
		}

		/// <summary>
		/// Checks if a long line drawn from the transformed face center along the given direction
		/// intersects any other face at a point which is not on that face's edges.
		/// </summary>
		/// <param name="fi"></param>
		/// <param name="dir"></param>
		/// <param name="faces"></param>
		/// <returns></returns>
		public static bool IsUnboundLineFromFaceCenterIntersecting(FaceInfo fi, XYZ dir, List<FaceInfo> faces, Transform centerPointTransform)
		{
			try
			{
				// The ray starts at the face center moved by centerPointTransform. A face counts
				// as blocking when some hit point is neither the start point nor on fi itself, and
				// some hit point lies off that face's edges. The two conditions may be met by
				// different points. An exception returns true, so a failure reads as blocked.
				XYZ center = centerPointTransform.OfPoint(fi.C);
				Line tmpHitLine = LineUtils.NewLine(center, center + dir * 1e6, true);
				using (List<FaceInfo>.Enumerator enumerator = faces.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						FaceInfo fiOther = enumerator.Current;
						if (fiOther.GUID != fi.GUID)
						{
							List<XYZ> inters = IntersectionUtils.FindIntersectionMethod(tmpHitLine, fiOther.F);
							if (!inters.IsNullOrEmptyIList() && inters.Any((XYZ x) => !x.IsTwoPointsEqualByDoubleComparison(center, 0.0001) && !PointUtils.IsPointOnFaceByPointDoubleCompare(fi.F, x, 0.0001)) && inters.Any((XYZ x) => !fiOther.EdgesAll.Any((Edge e) => e.AsCurve().IsOnCurve(x, 0.001))))
							{
								return true;
							}
						}
					}
				}
				return false;
			}
			catch { }
			return true;
		}

		/// <summary>
		/// Tests every face in the list, with no exclusion by GUID. Hits lying on a face's edges
		/// are ignored, so a line grazing a face boundary does not count. An exception returns
		/// true.
		/// </summary>
		public static bool IsIntersectingFaces(Line hitTestLine, List<FaceInfo> faces)
		{
			try
			{
				using (List<FaceInfo>.Enumerator enumerator = faces.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						FaceInfo fiOther = enumerator.Current;
						List<XYZ> inters = IntersectionUtils.FindIntersectionMethod(hitTestLine, fiOther.F);
						if (!inters.IsNullOrEmptyIList() && inters.Any((XYZ x) => !fiOther.EdgesAll.Any((Edge e) => e.AsCurve().IsOnCurve(x, 0.001))))
						{
							return true;
						}
					}
				}
				return false;
			}
			catch { }
			return true;
		}

		/// <summary>
		/// Checks if long lines drawn from the face edge points and the transformed face center along the given direction
		/// intersect any other face at a point which is not on that face's edges.
		/// </summary>
		/// <param name="fi"></param>
		/// <param name="dir"></param>
		/// <param name="faces"></param>
		public static bool IsUnboundLineFromFaceEdgesIntersecting(FaceInfo fi, XYZ dir, List<FaceInfo> faces, Transform centerPointTransform)
		{
			try
			{
				// Casts one ray from each distinct edge point of fi and one from its transformed
				// center; the edge points themselves are not transformed. It returns true at the
				// first ray that meets another face under the same two conditions as the
				// center-only version.
				List<XYZ> distinctPoints = fi.EdgesAll.GetPoints().GetDistinctPoints();
				distinctPoints.Add(centerPointTransform.OfPoint(fi.C));
				using (List<XYZ>.Enumerator pointEnumerator = distinctPoints.GetEnumerator())
				{
					while (pointEnumerator.MoveNext())
					{
						XYZ current = pointEnumerator.Current;
						Line tmpHitLine = LineUtils.NewLine(current, current + dir * 1e6, true);
						using (List<FaceInfo>.Enumerator enumerator = faces.GetEnumerator())
						{
							while (enumerator.MoveNext())
							{
								FaceInfo fiOther = enumerator.Current;
								if (fiOther.GUID != fi.GUID)
								{
									List<XYZ> inters = IntersectionUtils.FindIntersectionMethod(tmpHitLine, fiOther.F);
									if (!inters.IsNullOrEmptyIList() && inters.Any((XYZ x) => !x.IsTwoPointsEqualByDoubleComparison(current, 0.0001) && !PointUtils.IsPointOnFaceByPointDoubleCompare(fi.F, x, 0.0001)) && inters.Any((XYZ x) => !fiOther.EdgesAll.Any((Edge e) => e.AsCurve().IsOnCurve(x, 0.001))))
									{
										return true;
									}
								}
							}
						}
					}
				}
				return false;
			}
			catch { }
			return true;
		}

		/// <summary>
		/// Checks if lengthened line drawn from face center along the given direction
		/// intersects any other face at a point which is not on that face's edges.
		/// </summary>
		/// <param name="fi"></param>
		/// <param name="dir"></param>
		/// <param name="faces"></param>
		/// <returns></returns>
		public static bool IsLenghtenedLineFromFaceCenterIntersecting(FaceInfo fi, XYZ dir, List<FaceInfo> faces)
		{
			try
			{
				// The ray starts at the untransformed center, and only the off-edge condition
				// applies. Hits at the start point or on fi itself are not excluded here.
				Line tmpHitLine = LineUtils.NewLine(fi.C, fi.C + dir * 1e6, true);
				using (List<FaceInfo>.Enumerator enumerator = faces.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						FaceInfo fiOther = enumerator.Current;
						if (fiOther.GUID != fi.GUID)
						{
							List<XYZ> inters = IntersectionUtils.FindIntersectionMethod(tmpHitLine, fiOther.F);
							if (!inters.IsNullOrEmptyIList() && inters.Any(delegate (XYZ x)
							{
								return !fiOther.EdgesAll.Any((Edge e) => e.AsCurve().IsOnCurve(x, 0.001));
							}))
							{
								return true;
							}
						}
					}
				}
				return false;
			}
			catch { }
			return true;
		}

		public static List<Edge> FindEdgesOnBoundigFacesByPosition(BoundingFaces bf, CutPosition position, List<FaceInfo> faces)
		{
			// Each position reads its own list from BoundingFaces. An unsupported position returns
			// null, while an empty match returns an empty list, so callers must handle both.
			if (position == CutPosition.FenceOpSide)
				return FindEdgesWhichAreConnectedToFaces(bf.BottomFaces, faces);
			else if (position == CutPosition.FenceSide)
				return FindEdgesWhichAreConnectedToFaces(bf.TopFaces, faces);
			else if (position == CutPosition.TableSide)
				return FindEdgesWhichAreConnectedToFaces(bf.BackFaces, faces);
			else if (position == CutPosition.TopSide)
				return FindEdgesWhichAreConnectedToFaces(bf.FrontFaces, faces);
			else if (position == CutPosition.Left)
				return FindEdgesWhichAreConnectedToFaces(bf.LeftFaces, faces);
			else if (position == CutPosition.Right)
				return FindEdgesWhichAreConnectedToFaces(bf.RightFaces, faces);
			return null;
		}

		public static List<Edge> FindEdgesWhichAreConnectedToFaces(List<FaceInfo> boundingFaces, List<FaceInfo> faces)
		{
			List<Edge> edges = new List<Edge>();
			try
			{
				foreach (FaceInfo f in faces)
				{
					// Keeps the edges of each cut face that equal any edge of any bounding face,
					// meaning the edges where the cut meets that beam side. If an exception
					// occurs, the edges gathered so far are returned.
					List<Edge> es = f.EdgesAll.FindAll(new System.Predicate<Edge>(delegate (Edge e)
					{
						return boundingFaces.Any((FaceInfo bF) => bF.EdgesAll.Any((Edge me) => e.IsEqual(me)));
					}));
					if (!es.IsNullOrEmptyIList())
						edges.AddRange(es);
				}
			}
			catch { }
			return edges;
		}

		public static bool IsLineIntersectingAnyFaceNotOnEdge(Curve hitTestLine, List<FaceInfo> faces)
		{
			try
			{
				// Works like IsIntersectingFaces but accepts any Curve, not only a Line. An
				// exception likewise returns true.
				using (List<FaceInfo>.Enumerator enumerator = faces.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						FaceInfo fiOther = enumerator.Current;
						List<XYZ> inters = IntersectionUtils.FindIntersectionMethod(hitTestLine, fiOther.F);
						if (!inters.IsNullOrEmptyIList() && inters.Any(delegate (XYZ x)
						{
							return !fiOther.EdgesAll.Any((Edge e) => e.AsCurve().IsOnCurve(x, 0.001));
						}))
						{
							return true;
						}
					}
				}
				return false;
			}
			catch { }
			return true;
		}

		/// <summary>
		/// Finds corner point of the beam boundary by given directions.
		/// </summary>
		/// <param name="beamModel"></param>
		/// <param name="leftToRightDir"></param>
		/// <param name="bottomToTopDir"></param>
		/// <param name="layerPlane"></param>
		/// <returns></returns>
		public static XYZ FindCorner(this IParsedElement beamModel, XYZ leftToRightDir, XYZ bottomToTopDir, Plane layerPlane)
		{
			// Picks the corner from the endpoints of the beam's boundary side lines, using the two
			// given directions and the layer plane normal as the third axis.
			return PointUtils.FindPoint(beamModel.BP.BoundarySideLines.GetPointsOfCurves(), leftToRightDir, bottomToTopDir, layerPlane.Normal);
		}

		/// <summary>
		/// Finds corner point of the bounding planes by given directions.
		/// </summary>
		/// <param name="bp"></param>
		/// <param name="leftToRightDir"></param>
		/// <param name="bottomToTopDir"></param>
		/// <param name="layerPlane"></param>
		/// <returns></returns>
		public static XYZ FindCorner(BoundingPlanes bp, XYZ leftToRightDir, XYZ bottomToTopDir, Plane layerPlane)
		{
			// Does the same from the end points of the bounding planes instead of the boundary
			// side lines.
			return PointUtils.FindPoint(bp.EndPoints(), leftToRightDir, bottomToTopDir, layerPlane.Normal);
		}

		public static XYZ CalculateDepthPoint(XYZ insertionPoint, Plane cutPositionPlane, Plane opositeCutPositionPlane, 
										List<FaceInfo> cutFaces, ref bool goesThrough)
		{
			// Casts a 1000-unit line from the insertion point into the beam, against the cut-side
			// normal. The default result is the insertion point projected onto the opposite plane,
			// with goesThrough set to true.
			XYZ extendedDirecTowardsIntersection = insertionPoint + cutPositionPlane.Normal.Negate() * 1000d;
			Line toFaceLine = LineUtils.NewLine(insertionPoint, extendedDirecTowardsIntersection, isFinite: true);
			XYZ pointOnCorespondingPlane = ProjectionUtils.PointProjectionOnPlane(opositeCutPositionPlane, insertionPoint);
			goesThrough = true;
			// The first face hit in exactly one point supplies the depth point and clears
			// goesThrough. Faces with no hit, several hits, or a throwing intersection are
			// skipped. Example: a blind hole 0.1 deep stops on its bottom face; a through hole's
			// axis line meets no cut face, so the opposite-plane point is kept.
			foreach (FaceInfo fi in cutFaces)
			{
				try
				{
					List<XYZ> newPoints = IntersectionUtils.FindIntersectionMethod(toFaceLine, fi.F);
					if (!newPoints.IsNullOrEmptyIList())
					{
						if (newPoints.Count() == 1)
						{
							pointOnCorespondingPlane = newPoints[0];
							goesThrough = false;
							break;
						}
					}
				}
				catch (Exception e)
				{

				}
			}
			return pointOnCorespondingPlane;
		}

		public static void GetWHCurves(List<Curve> possibleWHCurves, List<Curve> curves, ref Curve lenghtCurveCenter, ref Curve widthCurveCenter)
		{
			// Requires at least two entries in possibleWHCurves. For each of the first two, it
			// finds the farthest line in curves parallel to it, leaving out both candidates. If
			// either partner is missing, both references stay unchanged.
			Curve c1 = possibleWHCurves[0];
			Curve c2 = possibleWHCurves[1];
			Curve c11 = curves.FindAll(x => x is Line && !x.AreEqualInAnyDirection(c1, 0.0001) && !x.AreEqualInAnyDirection(c2, 0.0001) && x.AreParallel(c1, 0.01)).OrderByDescending(x => x.DistanceToParallelCurve(c1)).FirstOrDefault();
			Curve c22 = curves.FindAll(x => x is Line && !x.AreEqualInAnyDirection(c1, 0.0001) && !x.AreEqualInAnyDirection(c2, 0.0001) && x.AreParallel(c2, 0.01)).OrderByDescending(x => x.DistanceToParallelCurve(c2)).FirstOrDefault();
			if (c11 != null && c22 != null)
			{
				// Rastojanja od krugnice do  paralelne  linije
				XYZ lenghtCurveCenterP1 = c1.GetMiddlePointOfCurve();
				XYZ lenghtCurveCenterP2 = c11.GetMiddlePointOfCurve();

				double distanceToLeave1 = lenghtCurveCenterP1.DistanceTo(lenghtCurveCenterP2);

				// Rastojanja od krugnice do  paralelne  linije
				XYZ widthCurveCenterP1 = c2.GetMiddlePointOfCurve();
				XYZ widthCurveCenterP2 = c22.GetMiddlePointOfCurve();
				double distanceToLeave2 = widthCurveCenterP1.DistanceTo(widthCurveCenterP2);

				// Iste dužine
				if (distanceToLeave1.IsDoublesEqual(distanceToLeave2))
				{
					lenghtCurveCenter = LineUtils.NewLineBound(lenghtCurveCenterP1, lenghtCurveCenterP2);
					widthCurveCenter = LineUtils.NewLineBound(widthCurveCenterP1, widthCurveCenterP2);
				}
				else if (distanceToLeave1 > distanceToLeave2)
				{
					lenghtCurveCenter = LineUtils.NewLineBound(lenghtCurveCenterP1, lenghtCurveCenterP2);
					widthCurveCenter = LineUtils.NewLineBound(widthCurveCenterP1, widthCurveCenterP2);
				}
				else
				{
					lenghtCurveCenter = LineUtils.NewLineBound(widthCurveCenterP1, widthCurveCenterP2);
					widthCurveCenter = LineUtils.NewLineBound(lenghtCurveCenterP1, lenghtCurveCenterP2);
				}
			}
		}

		#endregion

		public static Line FindFacePlaneIntersectionCurveByEdges(FaceInfo cutFace, Plane profileReadPlane)
		{
			try
			{
				// Intersects every edge curve of the face with the profile plane and spans a line
				// between the two most distant hit points. It returns null when there are no hits,
				// the two points coincide, or anything throws.
				List<XYZ> edgeCurvesIntersections = IntersectionUtils.CurvePlaneIntersection(cutFace.EdgesAll.GetEdgesAsCurves(), profileReadPlane, false);
				if (!edgeCurvesIntersections.IsNullOrEmptyIList())
				{
					List<XYZ> tempL = edgeCurvesIntersections.GetMostDistantTwoPoints();
					if (!tempL.IsNullOrEmptyIList() && !tempL[0].IsTwoPointsEqualByDoubleComparison(tempL[1]))
						return LineUtils.NewLineBound(tempL[0], tempL[1]);
				}
			}
			catch { }
			return null;
		}



		#region --------------------------------------- Cuts removing utils methods

		public static bool IsOpeningCut(ICut cut)
		{
			try
			{
				// A Housing counts as an opening only with exactly four cut faces. Every other
				// type, and any exception, gives false.
				switch (cut.Type)
				{
					case CutType.Housing:
						return cut.CutData.CutFaces.Count == 4;
					case CutType.RoundHole:
					case CutType.RectangularHole:
					case CutType.RoundOpening:
					case CutType.RectangularOpening:
					case CutType.Mortise:
					case CutType.MortiseRadius:
					case CutType.DovetailMortise:
					case CutType.DrillByDetail:
					case CutType.ProfileOpening:
						return true;
				}
			}
			catch (Exception e)
			{

			}
			return false;
		}

		public static void RemoveCleanCutsWhitchInterferenceWithTenons(IParsedBeamWithCuts analyzedBeam, ref bool detailCutsOnStart, ref bool detailCutsOnEnd)
		{
			// Tenons oriented Left belong to the beam start and those oriented Right to the beam
			// end.
			var startTenons = analyzedBeam.Cuts.FindAll(x => x is IDovetailTenonBaseCut && (x as IDovetailTenonBaseCut).Orientation == VectorDirection.Left);

			var endTenons = analyzedBeam.Cuts.FindAll(x => x is IDovetailTenonBaseCut && (x as IDovetailTenonBaseCut).Orientation == VectorDirection.Right);

			// The flag is set whenever tenons exist at that end, even if nothing is removed. The
			// flags are never reset to false, so callers must initialise them. Cuts are removed
			// when they are candidates and have any face on the plane through a tenon's Point or
			// PointOposite.
			if (!startTenons.IsNullOrEmptyIList())
			{
				detailCutsOnStart = true;
				analyzedBeam.Cuts.RemoveAll(x => IsCandidateForInterferenceWithDovetailTennon(x, CutPosition.Left) && startTenons.Any(st => x.CutData.AllFaces.Any(f => IsOnFace(f, st as IDovetailTenonBaseCut))));
			}
			if (!endTenons.IsNullOrEmptyIList())
			{
				detailCutsOnEnd = true;
				analyzedBeam.Cuts.RemoveAll(x => IsCandidateForInterferenceWithDovetailTennon(x, CutPosition.Right) && endTenons.Any(et => x.CutData.AllFaces.Any(f => IsOnFace(f, et as IDovetailTenonBaseCut))));
			}
		}

		private static bool IsOnFace(FaceInfo fi, IDovetailTenonBaseCut dovetailCut)
		{
			// The face plane must pass within 0.0001 of either tenon reference point.
			return fi.P.IsOnPlane(dovetailCut.Point, 0.0001) || fi.P.IsOnPlane(dovetailCut.PointOposite, 0.0001);
		}

		private static bool IsCandidateForInterferenceWithDovetailTennon(ICut cut, CutPosition position)
		{
			try
			{
				// Because && binds tighter than ||, a cut with exactly one face is a candidate
				// whatever its type or position. A Cut of the given position qualifies too; one
				// that is not a MachineOperation makes the cast null, and the caught exception
				// returns false.
				return cut.Type == CutType.Cut && (cut as MachineOperation).Position == position || cut.CutData.AllFaces.Count == 1;
			}
			catch (Exception e)
			{

			}
			return false;
		}

		#endregion

	}
}
