using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.SolidUtils;

namespace LanmeNo.ElementUtils.GeometryUtils
{
	public static class ElementGeometryBoundaryUtils
	{
		#region GetMostDistantPoints

		/// <summary>
		/// Gets the most distant point of an element's geometry in a specified direction vector.
		/// </summary>
		/// <param name="element">The element for which to find the most distant point.</param>
		/// <param name="vector">The direction vector.</param>
		/// <returns>The most distant point of the element's geometry in the specified direction, or null if the point cannot be determined.</returns>
		public static XYZ GetMostDistantPointOfElement(Element element, XYZ vector)
		{
			try
			{
				var edgeCurves = EdgeExtensionUtils.GetEdgesAsCurves(element, false);
				var comparer = new CurveByDirectionComparer(vector, false);
				edgeCurves.Sort(comparer);
				var points = new List<XYZ>
				{
					CurveUtils.GetEndPoint(edgeCurves.First(), 0),
					CurveUtils.GetEndPoint(edgeCurves.First(), 1),
					CurveUtils.GetEndPoint(edgeCurves.Last(), 0),
					CurveUtils.GetEndPoint(edgeCurves.Last(), 1)
				};

				var pointComparer = new XYZ_ByDirectionComparer(vector);
				points.Sort(pointComparer);

				var firstPoint = points.First();

				return firstPoint;
			}
			catch { }
			return null;
		}

		/// <summary>
		/// Gets the most distant points of an element's geometry in a specified direction vector.
		/// </summary>
		/// <param name="element">The element for which to find the most distant points.</param>
		/// <param name="vector">The direction vector.</param>
		/// <param name="firstPoint">The most distant point in the direction vector.</param>
		/// <param name="lastPoint">The most distant point in the opposite direction of the vector.</param>
		/// <param name="forceGettingCurvesIfCantFindNormally">Not used.</param>
		/// <param name="predefinedEdgeCurves">Predefined edge curves to use instead of obtaining them from the element.</param>
		public static void GetMostDistantPointsOfElement(Element element, XYZ vector, out XYZ firstPoint, out XYZ lastPoint, bool forceGettingCurvesIfCantFindNormally = false, List<Curve> predefinedEdgeCurves = null)
		{
			firstPoint = null;
			lastPoint = null;
			try
			{
				List<Curve> curves = predefinedEdgeCurves ?? EdgeExtensionUtils.GetEdgesAsCurves(element, true);
				if (!CollectionUtils.IsNullOrEmptyIList(curves))
				{
					GetMostDistantPointsOfCurves(element.Document, curves, vector, ref firstPoint, ref lastPoint);
				}
			}
			catch { }
		}

		/// <summary>
		/// Gets the most distant points of a collection of curves in a specified direction vector.
		/// </summary>
		/// <param name="doc">The Revit document.</param>
		/// <param name="vector">The direction vector.</param>
		/// <param name="firstPoint">The most distant point in the direction vector.</param>
		/// <param name="edgeCurves">The collection of curves.</param>
		/// <param name="lastPoint">The most distant point in the opposite direction of the vector.</param>
		public static void GetMostDistantPointsOfCurves(Document doc, List<Curve> edgeCurves, XYZ vector, ref XYZ firstPoint, ref XYZ lastPoint)
		{
			firstPoint = null;
			lastPoint = null;
			try
			{
				edgeCurves.Sort(new CurveByDirectionComparer(vector, false));
				var points = new List<XYZ>()
				{
					CurveUtils.GetEndPoint(edgeCurves.First(), 0),
					CurveUtils.GetEndPoint(edgeCurves.First(), 1),
					CurveUtils.GetEndPoint(edgeCurves.Last(), 0),
					CurveUtils.GetEndPoint(edgeCurves.Last(), 1)
				};
				points.Sort(new XYZ_ByDirectionComparer(vector));
				firstPoint = points.First();

				points.Sort(new XYZ_ByDirectionComparer(vector.Negate()));
				lastPoint = points.First();
			}
			catch { }
		}

		/// <summary>
		/// Gets the most distant points in a specified direction from a collection of points.
		/// </summary>
		/// <param name="direction">The direction vector.</param>
		/// <param name="firstPoint">The most distant point in the direction vector.</param>
		/// <param name="lastPoint">The last point in the collection.</param>
		/// <param name="points">The collection of points.</param>
		public static void GetMostDistantPointsInDirection(List<XYZ> points, XYZ direction, ref XYZ firstPoint, ref XYZ lastPoint)
		{
			var distinctPoints = PointUtils.GetDistinctPoints(points);
			XYZ_ByDirectionComparer pointComparerF = new XYZ_ByDirectionComparer(direction);
			distinctPoints.Sort(pointComparerF);
			firstPoint = distinctPoints.First();
			lastPoint = distinctPoints.LastOrDefault();
		}

		/// <summary>
		/// Gets the most distant point of an element's geometry in a specified primary direction, with secondary and third directions.
		/// </summary>
		/// <param name="element">The element to find the most distant point of its geometry.</param>
		/// <param name="mainVector">The primary direction vector.</param>
		/// <param name="secondaryVector">The secondary direction vector.</param>
		/// <param name="thirdVector">The third direction vector.</param>
		/// <param name="firstPoint">The most distant point of the specified primary direction.</param>
		/// <param name="lastPoint">The most distant point of the specified primary direction's reverse.</param>
		/// <returns>Whether both points were found.</returns>
		public static bool GetMostDistantPointsOfElement(this Element element, XYZ mainVector, XYZ secondaryVector, XYZ thirdVector,
			out XYZ firstPoint, out XYZ lastPoint)
		{
			firstPoint = null;
			lastPoint = null;
			try
			{
				var edgeCurves = EdgeExtensionUtils.GetEdgesAsCurves(element, false);
				XYZ_ByTripleDirectionComparer pointComparerFLT = new(mainVector, secondaryVector, thirdVector);
				List<XYZ> points = new List<XYZ>();
				edgeCurves.ForEach(x =>
				{
					points.Add(CurveUtils.GetEndPoint(x, 0));
					points.Add(CurveUtils.GetEndPoint(x, 1));
				});
				points.Sort(pointComparerFLT);
				firstPoint = points.First();

				pointComparerFLT = new XYZ_ByTripleDirectionComparer(mainVector.Negate(), secondaryVector, thirdVector);
				points.Sort(pointComparerFLT);
				lastPoint = points.First();
			}
			catch { }
			return firstPoint != null && lastPoint != null;
		}




		/// <summary>
		/// Gets the most distant points of an element's geometry in specified left, front, and top direction vectors.
		/// </summary>
		/// <param name="element">The element to find the most distant point of its geometry.</param>
		/// <param name="leftVector">The left direction vector.</param>
		/// <param name="frontVector">The front direction vector.</param>
		/// <param name="topVector">The top direction vector.</param>
		/// <param name="bottomLeft">The most distant point of the bottom left view.</param>
		/// <param name="bottomRight">The most distant point of the bottom right view.</param>
		/// <param name="topLeft">The most distant point of the top left view.</param>
		/// <param name="topRight">The most distant point of the top right view.</param>
		/// <param name="stags">Indicates whether to use stagging or not (in revit linked file).</param>
		/// <param name="myPoints">Predefined points to use instead of obtaining them from the element.</param>
		/// <param name="forceFindCurvesIfCantNoramlly">Indicates whether to force finding curves if they cannot be obtained normally.</param>
		/// <param name="linkedElTransform">The transformation applied to the linked element (if applicable).</param>
		public static void GetMostDistantPointsOfElement(Element element, XYZ leftVector, XYZ frontVector, XYZ topVector,
			out XYZ bottomLeft, out XYZ bottomRight, out XYZ topLeft, out XYZ topRight,
			bool stags = false, List<XYZ> myPoints = null, bool forceFindCurvesIfCantNoramlly = false,
			Transform linkedElTransform = null)
		{
			bottomLeft = null;
			bottomRight = null;
			topLeft = null;
			topRight = null;
			try
			{
				var points = new List<XYZ>();
				if (myPoints != null)
				{
					points = myPoints;
				}
				else
				{
					var edgeCurves = EdgeExtensionUtils.GetEdgesAsCurves(element, forceFindCurvesIfCantNoramlly);
					edgeCurves.ForEach(x =>
					{
						var p1 = CurveUtils.GetEndPoint(x, 0);
						var p2 = CurveUtils.GetEndPoint(x, 1);
						if (!points.Any(y => y.ArePointsEqual(p1)))
						{
							points.Add(p1);
						}
						if (!points.Any(y => y.ArePointsEqual(p2)))
						{
							points.Add(p2);
						}
					});
				}
				if (stags)
				{
					for (int i = 0; i < points.Count; i++)
					{
						if (linkedElTransform != null)
						{
							var pt = points[i];
							pt = linkedElTransform.Origin + pt;
							points[i] = pt;

							if (!linkedElTransform.BasisX.IsAlmostEqualTo(XYZ.BasisX)
							    || !linkedElTransform.BasisY.IsAlmostEqualTo(XYZ.BasisY)
							    || !linkedElTransform.BasisZ.IsAlmostEqualTo(XYZ.BasisZ)
							    )
							{
								double angle = AngleUtils.GetAngleRadBetweenVectors(linkedElTransform.BasisX, XYZ.BasisX);

								pt = TransformUtils.GetPointRotated(pt, linkedElTransform.Origin, linkedElTransform.BasisZ, -angle);
								points[i] = pt;
							}
						}
					}
					var topFirst = points.GetMostDistantPointInVector(topVector);
					var topLast = points.GetMostDistantPointInVector(topVector.Negate());
					var left = points.GetMostDistantPointInVector(leftVector);
					var right = points.GetMostDistantPointInVector(leftVector.Negate());
					topLeft = right;
					topRight = left;
					bottomLeft = right;
					bottomRight = left;
					AlignPoints(topVector, ref topLeft, topFirst);
					AlignPoints(topVector, ref topRight, topFirst);
					AlignPoints(topVector.Negate(), ref bottomLeft, topLast);
					AlignPoints(topVector.Negate(), ref bottomRight, topLast);
				}
				else
				{
					GetMostDistantPoints(points, leftVector, frontVector, topVector, out bottomLeft, out bottomRight, out topLeft, out topRight);
				}
			}
			catch { }
		}

		private static void AlignPoints(XYZ viewDirection, ref XYZ point, XYZ top)
		{
			var newDim = Math.Abs(PointUtils.GetDistanceToPlaneWithSign(PlaneUtils.NewPlane(viewDirection, top), point));
			point = point + (viewDirection * newDim);
		}

		/// <summary>
		/// Gets the most distant points of a collection of points in specified directions for the left, front, and top views.
		/// </summary>
		/// <param name="points">The collection of points.</param>
		/// <param name="leftVector">The left direction vector.</param>
		/// <param name="frontVector">The front direction vector.</param>
		/// <param name="topVector">The top direction vector.</param>
		/// <param name="bottomLeft">The most distant point of the bottom left view.</param>
		/// <param name="bottomRight">The most distant point of the bottom right view.</param>
		/// <param name="topLeft">The most distant point of the top left view.</param>
		/// <param name="topRight">The most distant point of the top right view.</param>
		public static void GetMostDistantPoints(List<XYZ> points, XYZ leftVector, XYZ frontVector, XYZ topVector,
			out XYZ bottomLeft, out XYZ bottomRight, out XYZ topLeft, out XYZ topRight)
		{
			XYZ_ByTripleDirectionComparer pointComparerFLT = new XYZ_ByTripleDirectionComparer(leftVector, frontVector, topVector);
			points.Sort(pointComparerFLT);
			bottomLeft = points.First();

			pointComparerFLT = new XYZ_ByTripleDirectionComparer(leftVector.Negate(), frontVector, topVector);
			points.Sort(pointComparerFLT);
			bottomRight = points.First();

			pointComparerFLT = new XYZ_ByTripleDirectionComparer(leftVector, frontVector, topVector.Negate());
			points.Sort(pointComparerFLT);
			topLeft = points.First();

			pointComparerFLT = new XYZ_ByTripleDirectionComparer(leftVector.Negate(), frontVector, topVector.Negate());
			points.Sort(pointComparerFLT);
			topRight = points.First();
		}

		#endregion GetMostDistantPoints

		/// <summary>
		/// Retrieves the edge curves of the family instance used as a profile.
		/// </summary>
		/// <param name="elem">The element.</param>
		/// <returns>The edge curves of the family instance.</returns>
		public static List<Curve> GetBoundaryCurvesByDeletingElement(Element elem)
		{
			var boundaryCurves = new List<Curve>();
			try
			{

				ICollection<ElementId> dependentElemIds = null;

				using (var st = new SubTransaction(elem.Document))
				{
					st.Start();
					dependentElemIds = elem.Document.DeleteElement(elem.Id);
					st.RollBack();
				}

				if (dependentElemIds != null && dependentElemIds.Count > 0)
				{
					foreach (ElementId dependentElemId in dependentElemIds)
					{
						try
						{
							var dependentEl = CollectorUtils.GetElement(elem.Document, dependentElemId);
							if (dependentEl != null && dependentEl is ModelLine)
							{
								boundaryCurves.Add((dependentEl as ModelLine).GeometryCurve);
							}
						}
						catch { }
					}

					if (!CollectionUtils.IsNullOrEmptyIList(boundaryCurves))
					{
						boundaryCurves.RemoveAll(x => CollectionUtils.IsNullOrEmptyIList(CurveUtils.GetConnectedCurvesOnEndsOfCurve(boundaryCurves, x, 0.0001)));
					}
				}
			}
			catch { }

			return boundaryCurves;
		}

		/// <summary>
		/// Gets the most distant point in a specified direction from a collection of family instance elements.
		/// </summary>
		/// <param name="elements">The family instance elements.</param>
		/// <param name="dir">The direction vector.</param>
		/// <returns>The most distant point in the specified direction, or null if no point is found.</returns>
		public static XYZ GetFirstPointByDirection(List<FamilyInstance> elements, XYZ dir)
		{
			try
			{
				return GetFirstPointByDirection(elements.Cast<Element>().ToList(), dir);
			}
			catch { }
			return null;
		}

		/// <summary>
		/// Gets the most distant point in a specified direction from a collection of elements.
		/// </summary>
		/// <param name="elements">Collection of elements.</param>
		/// <param name="dir">Direction vector.</param>
		/// <param name="extractHiddenSolid">Flag indicating whether to extract points from hidden solids. Alg highly relies on this param!</param>
		/// <returns>The most distant point in the specified direction, or null if no point is found.</returns>
		public static XYZ GetFirstPointByDirection(List<Element> elements, XYZ dir, bool extractHiddenSolid = false)
		{
			if (!CollectionUtils.IsNullOrEmptyIList(elements))
			{
				var points = GetAllPoints(elements, extractHiddenSolid);
				if (!CollectionUtils.IsNullOrEmptyIList(points))
				{
					points = PointUtils.GetDistinctPoints(points);
					XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(dir);
					points.Sort(comparer);
					return points.First();
				}
			}
			return null;
		}

		/// <summary>
		/// Retrieves all points from an element.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="extractHiddenSolid">Flag indicating whether to extract points from hidden solids.</param>
		/// <returns>A list of all points from the element's geometry.</returns>
		public static List<XYZ> GetAllPoints(this Element element, bool extractHiddenSolid = false)
		{
			return GetAllPoints(new List<Element> { element }, extractHiddenSolid);
		}

		/// <summary>
		/// Retrieves all points from a collection of elements.
		/// </summary>
		/// <param name="elements">Collection of elements.</param>
		/// <param name="extractHiddenSolid">Flag indicating whether to extract points from hidden solids.</param>
		/// <returns>A list of all points from the elements' geometry.</returns>
		public static List<XYZ> GetAllPoints(this List<Element> elements, bool extractHiddenSolid = false)
		{
			var allPoints = new List<XYZ>();
			foreach (var element in elements)
			{
				var curves = EdgeExtensionUtils.GetEdgesAsCurves(element, false);
				if (extractHiddenSolid && curves.IsEmpty())
				{
					var opt = new Options();
					opt.IncludeNonVisibleObjects = true;

					curves = EdgeExtensionUtils.GetEdgesAsCurves(element, opt);

					if (curves.IsEmpty())
					{
						curves = SolidUtilities.GetSolids(element, extractHiddenSolid).GetCurves();
					}
				}

				if (!CollectionUtils.IsNullOrEmptyIList(curves))
				{
					var points = CurveUtils.GetPointsOfCurves(curves);
					if (!CollectionUtils.IsNullOrEmptyIList(points))
					{
						allPoints.AddRange(points);
					}
				}
			}
			return allPoints;
		}

		public static MostDistantPointsInView GetMostDistantPoints(this List<XYZ> points, XYZ leftToRight, XYZ bottomToTop)
		{
			MostDistantPointsInView mostDistantPointsInView = new MostDistantPointsInView();
			points = PointUtils.GetDistinctPoints(points);
			XYZ_ByDirectionComparer pointComparerLft = new(leftToRight);
			points.Sort(pointComparerLft);
			mostDistantPointsInView.Left = points.First();
			mostDistantPointsInView.Right = points.LastOrDefault();

			XYZ_ByDirectionComparer pointComparerBot = new(bottomToTop);
			points.Sort(pointComparerBot);
			mostDistantPointsInView.Bottom = points.First();
			mostDistantPointsInView.Top = points.LastOrDefault();

			return mostDistantPointsInView;
		}

		public static List<XYZ> GetAllPointsInGeometry<T>(List<T> elements) where T : Element
		{
			var result = new List<XYZ>();
			if (elements != null)
			{
				foreach (var element in elements)
				{
					result.AddRange(ElementGeometryBoundaryUtils.GetAllPointsInGeometry(element));
				}
			}
			return result;
		}

		public static List<XYZ> GetAllPointsInGeometry(this Element element)
		{
			var result = new List<XYZ>();
			if (element != null)
			{
				var curves = element.GetEdgesAsCurves(false);
				result = curves.GetPointsOfCurves(false);
			}
			return result;
		}

		public static List<XYZ> GetAllPointsInGeometryIncludeMesh(this Element element)
		{
			var result = new List<XYZ>();
			if (element != null)
			{
				var curves = element.GetEdgesAsCurves(false);
				result = curves.GetPointsOfCurves(false);

				var mt = MeshExtensionUtils.GetMeshAndTransforms(element);
				result.AddRange(mt.SelectMany(x => x.Item2.Vertices.Select(p => x.Item1.OfPoint(p))));
			}
			return result;
		}

		public static List<XYZ> GetAllPointsInGeometry(IEnumerable<SolidAndTransform> solids)
		{
			var curves = EdgeExtensionUtils.GetCurvesFromSolid(solids);
			return CurveUtils.GetPointsOfCurves(curves);
		}

		public static List<XYZ> GetAllPointsInGeometry(Face face)
		{
			var result = new List<XYZ>();
			if (face != null)
			{
				var curves = EdgeExtensionUtils.GetEdgesAsCurves(face);
				result = CurveUtils.GetPointsOfCurves(curves, false);
			}
			return result;
		}

		public static double GetElementDimensionFromGeometry(Element element, XYZ direction)
		{
			ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(element, direction, out var point1,
				out var point2);

			if (point1 != null && point2 != null)
			{
				return point1.GetDistance(point2, direction);
			}

			return 0.0;
		}
		public static Line GetLocationLineBySolid(Element element)
		{
			try
			{
				var locLine = LocationUtils.GetLocationCurveLine(element);
				if (locLine != null)
				{
					ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(element, locLine.Direction, out var firstCurve, out var lastCurve);
					if (firstCurve != null && lastCurve != null)
					{
						locLine = locLine.MakeLineUnbound();
						firstCurve = locLine.GetPointProjectedWith90Deg(firstCurve);
						lastCurve = locLine.GetPointProjectedWith90Deg(lastCurve);
						return LineUtils.NewLineBound(firstCurve, lastCurve);
					}
				}
			}
			catch { }
			return null;
		}

	}
	public class MostDistantPointsInView
	{
		public XYZ Bottom;
		public XYZ Top;
		public XYZ Left;
		public XYZ Right;
	}
}
