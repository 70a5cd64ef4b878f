/*
 * Collects Revit solids from elements and geometry, builds new solids (cylinders, spheres, profile
 * extrusions, thin plane slabs, box extrusions) and combines them with Boolean unions or
 * intersections. It also reports whether elements cut one another through the Revit cut utilities.
 * Solid gathering flattens geometry instances into solids. GetJoinedSolid runs the main path: it
 * fetches geometry, collects solid/transform pairs through GetSolidsAndTransforms and the
 * recursive AddSolidsFromGeometryInstance, drops zero-volume solids, then unions them with
 * JoinSolids and can fall back to JoinSolidsStartingBiggest. All members are static and share no
 * state, and most catch exceptions and return null, an empty list or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.LoggingUtility;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Plane = Autodesk.Revit.DB.Plane;

namespace LanmeNo.Geometry
{
	public static partial class SolidUtilities
	{
		/// <summary>
		/// Uses the centroid of the single solid with the largest surface area, not of all solids
		/// combined: for solids with areas 10 and 4, the first one's centroid is returned. Returns
		/// null when the element is null or yields no solids.
		/// </summary>
		public static XYZ ComputeCentroid(Element element, bool includeNotVisible = false)
		{
			if (element != null)
			{
				var solids = GetSolids(element, includeNotVisible);
				if (solids is { Count: > 0 })
				{
					return solids.OrderByDescending(x => x.SurfaceArea).First().ComputeCentroid();
				}
			}
			return null;
		}

		/// <summary>
		/// True when the element is a family instance with coping ids, or when any solid cuts it
		/// through solid-solid cutting. Any exception from these API calls makes the result false.
		/// </summary>
		public static bool IsElementCutted(Element element)
		{
			try
			{
				ICollection<ElementId> ids1 = null;
				if (element != null && element is FamilyInstance)
				{
					ids1 = (element as FamilyInstance).GetCopingIds();
				}

				var ids2 = SolidSolidCutUtils.GetCuttingSolids(element);

				return (!CollectionUtils.IsNullOrEmpty(ids1)) ||
				       !CollectionUtils.IsNullOrEmpty(ids2);
			}
			catch
			{
			}

			return false;
		}

		/// <summary>
		/// Compares byElement's id against coping ids, solid-solid cutters and cutting void
		/// instances, using IntOrLong values. If byElement is null and one of the lists has items,
		/// the comparison throws and the catch returns false.
		/// </summary>
		public static bool IsElementCutted(Element element, Element byElement)
		{
			try
			{
				ICollection<ElementId> ids1 = null;
				if (element != null && element is FamilyInstance)
				{
					ids1 = (element as FamilyInstance).GetCopingIds();
				}

				var ids2 = SolidSolidCutUtils.GetCuttingSolids(element);
				var ids3 = InstanceVoidCutUtils.GetCuttingVoidInstances(element);

				return (ids1 != null && ids1.Any(x => x.IntOrLong() == byElement.Id.IntOrLong())) ||
				       (ids2 != null && ids2.Any(x => x.IntOrLong() == byElement.Id.IntOrLong())) ||
				       (ids3 != null && ids3.Any(x => x.IntOrLong() == byElement.Id.IntOrLong()));
			}
			catch
			{
			}

			return false;
		}

		/// <summary>
		/// Checks a solid-solid cut first, then a void cut with first as cutter, then with second
		/// as cutter, and stops at the first true. An exception keeps the value reached so far,
		/// which is false at that point.
		/// </summary>
		public static bool IsElementsCutBetweenVoidOrSolid(Element first, Element second)
		{
			var result = false;

			try
			{
				result = SolidSolidCutUtils.CutExistsBetweenElements(first, second, out bool _);
				if (!result)
				{

					result = InstanceVoidCutUtils.InstanceVoidCutExists(first, second);
					if (!result)
					{
						result = InstanceVoidCutUtils.InstanceVoidCutExists(second, first);
					}

				}
			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		/// Reads the family's original geometry at fine detail, including non-visible objects. It
		/// applies the instance's own transform first, then t. Returns null for elements that are
		/// not family instances, or on any exception.
		/// </summary>
		public static List<Solid> GetOriginalGeometryForFamilyInstance(Element e, Transform t)
		{
			try
			{
				if (e is FamilyInstance fi)
				{
					var opt = new Options();
					opt.DetailLevel = ViewDetailLevel.Fine;
					opt.IncludeNonVisibleObjects = true;

					return GetSolids(fi.GetOriginalGeometry(opt).GetTransformed(fi.GetTransform()).GetTransformed(t));
				}
			}
			catch
			{
			}

			return null;
		}

		/// <summary>
		/// Always requests fine detail. includeNotVisible is passed on so hidden geometry can be
		/// included.
		/// </summary>
		public static List<Solid> GetSolids(Element oElement, bool includeNotVisible = false)
		{
			return GetSolids(GeometryObjectUtils.GetGeometryElement(oElement,
				viewDetailLevel: ViewDetailLevel.Fine, includeNotVisible: includeNotVisible));
		}

		/// <summary>
		/// A null t throws at IsIdentity and is caught, so the method returns null. Pass
		/// Transform.Identity instead. An identity t skips the extra transformation.
		/// </summary>
		public static Solid GetJoinedSolid(Element oElement, Transform t, bool tryToJoinOrBiggest,
			bool includeNotVisible = false)
		{
			Solid ret = null;

			try
			{
				var geo = GeometryObjectUtils.GetGeometryElement(oElement,
					viewDetailLevel: ViewDetailLevel.Fine, includeNotVisible: includeNotVisible);

				if (geo != null)
				{
					if (!t.IsIdentity)
						geo = geo.GetTransformed(t);

					// Each solid keeps the transform of the instance it came from. The solid is
					// only placed in model space when GetTransformed is called on it.
					var solids = GetSolidsAndTransforms(geo);
					if (solids != null)
					{
						// Removes solids whose volume is zero within the IsDoubleEqual tolerance
						// before any union is tried.
						solids.RemoveAll(x => x.Solid.Volume.IsDoubleEqual(0));
						if (!CollectionUtils.IsNullOrEmptyIList(solids))
						{
							if (solids.Count > 1)
							{
								ret = JoinSolids(solids);
								// JoinSolids returns null only when a union throws. The flag then
								// retries the union in volume order, skipping the solids that
								// fail.
								if (ret == null && tryToJoinOrBiggest)
								{
									ret = JoinSolidsStartingBiggest(solids); // do this if fail
								}
							}
							else
							{
								// A single solid needs no union, only its stored transform
								// applied.
								ret = solids[0].GetTransformed();
							}
						}
					}
				}
			}
			catch (Exception e)
			{
			}

			return ret;
		}

		/// <summary>
		/// transformation can't be null, <see cref="Transform.Identity"/>
		/// </summary>
		/// <param name="oElement"></param>
		/// <param name="t"></param>
		public static List<Solid> GetVisibleNotEmptySolids(this Element oElement, Transform t)
		{
			// GetSolids on a GeometryElement always returns a list, so result is never null here.
			var result = GetVisibleSolids(oElement, t);
			if (result.IsNotEmpty())
			{
				// Drops solids with zero or negative volume.
				result.RemoveAll(x => x.Volume.IsLesOrEqual(0));
			}
			
			return result;
		}

		public static List<Solid> GetVisibleSolids(Element oElement, Transform t)
		{
			// Unlike GetSolids(Element), includeNotVisible is not passed here. Null geometry
			// reaches GetSolids through the null-conditional call, and GetSolids returns an empty
			// list for it.
			return GetSolids(GeometryObjectUtils
				.GetGeometryElement(oElement, viewDetailLevel: ViewDetailLevel.Fine)
				?.GetTransformed(t));
		}

		/// <summary>
		/// Collects top-level solids and the solids one level inside each geometry instance. It
		/// does not descend into instances nested deeper. It never returns null, and if enumeration
		/// throws, the solids found so far are kept.
		/// </summary>
		public static List<Solid> GetSolids(GeometryElement oGeometry)
		{
			var list = new List<Solid>();

			try
			{
				if (oGeometry != null)
				{
					foreach (var geomObj in oGeometry)
					{
						if ((geomObj != null) && (geomObj is Solid))
						{
							list.Add(geomObj as Solid);
						}

						if ((geomObj != null) && (geomObj is GeometryInstance))
						{
							var inscanceGeo =
								GeometryObjectUtils.GetInstanceGeometryElementFromGeometryInstance(geomObj);

							if (inscanceGeo != null)
							{
								foreach (var geoObj in inscanceGeo)
								{
									if (geoObj != null)
									{
										if (geoObj is Solid)
										{
											var solid = geoObj as Solid;
											if (solid != null)
											{
												list.Add(solid);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			catch
			{
			}

			return list;
		}

		/// <summary>
		/// Concatenates every element's solids at fine detail. If an exception occurs, for example
		/// with a null list, the solids collected up to that point are returned.
		/// </summary>
		public static List<Solid> GetSolids(List<Element> elements, bool includeNotVisible = false)
		{
			var result = new List<Solid>();

			try
			{
				foreach (var element in elements)
				{
					var solids = GetSolids(element, includeNotVisible);
					if (!CollectionUtils.IsNullOrEmptyIList(solids))
					{
						result.AddRange(solids);
					}
				}
			}
			catch
			{
			}

			return result;
		}

		/// <summary>
		/// Skips null faces. An exception returns the faces gathered so far.
		/// </summary>
		public static List<Face> GetSolidFaces(this Solid solid)
		{
			var list = new List<Face>();

			try
			{
				if (solid != null)
				{
					foreach (Face f in solid.Faces)
					{
						if (f != null)
						{
							list.Add(f);
						}
					}
				}

				return list;
			}
			catch (Exception ex)
			{
			}

			return list;
		}

		/// <summary>
		/// Not wrapped in try, so API exceptions reach the caller. Like GetSolids, it looks at
		/// top-level solids and one level of instance geometry.
		/// </summary>
		public static List<Line> GetEadgesLinesAll(UIApplication uiApp, Element element)
		{
			var ret = new List<Line>();

			var oGeometry = GeometryObjectUtils.GetGeometryElement(element, uiApp.Application.Create);
			if (oGeometry != null)
			{
				foreach (var geomObj in oGeometry)
				{
					if ((geomObj != null) && (geomObj is Solid))
					{
						var solid = geomObj as Solid;
						if ((solid != null) && solid.Edges != null)
						{
							var edgeArrIter = solid.Edges.ForwardIterator();

							while (edgeArrIter.MoveNext())
							{
								if (edgeArrIter.Current is Edge)
								{
									var points = (edgeArrIter.Current as Edge).Tessellate();
									// An edge tessellated into n points gives n-1 lines joining
									// consecutive points. A straight edge yields 2 points and
									// therefore 1 line.
									for (int i = 0; i < points.Count - 1; i++)
									{
										var newLine = LineUtils.NewLine(points.ElementAt(i), points.ElementAt(i + 1));

										ret.Add(newLine);
									}
								}
							}
						}
					}

					if ((geomObj != null) && (geomObj is GeometryInstance))
					{
						var inscanceGeo = GeometryObjectUtils.GetInstanceGeometryElementFromGeometryInstance(geomObj);

						if (inscanceGeo != null)
						{
							foreach (var geoObj in inscanceGeo)
							{
								if (geoObj != null)
								{
									if (geoObj is Solid)
									{
										var solid = geoObj as Solid;
										if (solid != null && solid.Edges != null)
										{
											var edgeArrIter = solid.Edges.ForwardIterator();

											while (edgeArrIter.MoveNext())
											{
												if (edgeArrIter.Current is Edge)
												{
													var points = (edgeArrIter.Current as Edge).Tessellate();

													for (int i = 0; i < points.Count - 1; i++)
													{
														var newLine = LineUtils.NewLine(points.ElementAt(i), points.ElementAt(i + 1));

														ret.Add(newLine);
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Returns an empty list for a null solid or on any exception.
		/// </summary>
		public static List<Edge> GetSolidEdges(Solid solid)
		{
			var list = new List<Edge>();

			try
			{
				if (solid != null)
				{
					return solid.Edges.GetEgdesFromEdgeArray();
				}

				return list;
			}
			catch (Exception ex)
			{
			}

			return list;
		}

		/// <summary>
		/// The base circle is always drawn in a horizontal plane, even when directionVector is not
		/// vertical. Its height is elevation (or centerPoint.Z when useElevation is false) plus
		/// offset. Example: center (1,2,5), elevation 3, offset 0.5 puts the base at z 3.5, and
		/// height 2 reaches z 5.5.
		/// </summary>
		public static Solid CreateCylinder(Document doc, XYZ centerPoint, double height,
			double elevation, double radius, XYZ directionVector = null, bool useElevation = true,
			double offset = 0)
		{
			try
			{
				var closedShell = new CurveLoop();

				var co = new XYZ(centerPoint.X, centerPoint.Y, (useElevation ? elevation : centerPoint.Z) + offset);
				// The circle is built from two half arcs, 0 to π and π to 2π, because the closed
				// loop needs separate curves.
				var line1 = CurveUtils.NewArc(co, radius, 0, Math.PI, XYZ.BasisX, XYZ.BasisY);
				var line2 = CurveUtils.NewArc(co, radius, Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY);

				closedShell.Append(line1);
				closedShell.Append(line2);

				var loops = new List<CurveLoop>();
				loops.Add(closedShell);
				var so = GeometryCreationUtilities.CreateExtrusionGeometry(
					loops, directionVector != null ? directionVector : XYZ.BasisZ, height);

				return so;
			}
			catch (Exception e)
			{
			}

			return null;
		}

		/// <summary>
		/// Default options compute references at fine detail. Options passed in by the caller are
		/// used unchanged.
		/// </summary>
		public static List<SolidUtils.SolidAndTransform> GetSolidsAndTransforms(Element oElement, Options opt = null)
		{
			if (opt == null)
			{
				opt = new Options();
				opt.ComputeReferences = true;
				opt.DetailLevel = ViewDetailLevel.Fine;
			}

			return GetSolidsAndTransforms(oElement.get_Geometry(opt));
		}

		/// <summary>
		/// Top-level solids get the identity transform. Every object is also passed to the
		/// recursive helper, which ignores anything that is not a geometry instance.
		/// </summary>
		public static List<SolidUtils.SolidAndTransform> GetSolidsAndTransforms(GeometryElement oGeometry)
		{
			var solids = new List<SolidUtils.SolidAndTransform>();

			try
			{
				if (oGeometry != null)
				{
					foreach (var geomObj in oGeometry)
					{
						if (geomObj is Solid solid)
						{
							solids.Add(new SolidUtils.SolidAndTransform(solid));
						}

						AddSolidsFromGeometryInstance(solids, geomObj, Transform.Identity);
					}
				}
			}
			catch
			{
			}

			return solids;
		}

		/// <summary>
		/// Reads symbol geometry, which is untransformed, and stores with each solid the product of
		/// the accumulated transform and this instance's transform. Nested instances recurse with
		/// that product. Example: an outer translation of (10,0,0) around an inner translation of
		/// (0,5,0) gives inner solids a combined (10,5,0).
		/// </summary>
		private static void AddSolidsFromGeometryInstance(List<SolidUtils.SolidAndTransform> solids,
			GeometryObject obj,
			Transform previousTransform)
		{
			if (obj is GeometryInstance instance)
			{
				var inscanceGeo = (instance as GeometryInstance).GetSymbolGeometry();

				if (inscanceGeo != null)
				{
					foreach (var geoObj in inscanceGeo)
					{
						if (geoObj is Solid solid)
						{
							solids.Add(new SolidUtils.SolidAndTransform(solid,
								previousTransform.Multiply(instance.Transform)));
						}

						// Objects that are not instances are also passed down the recursion, where
						// they return immediately.
						var currentTransform = previousTransform;

						if (geoObj is GeometryInstance)
							currentTransform = previousTransform.Multiply(instance.Transform);

						AddSolidsFromGeometryInstance(solids, geoObj, currentTransform);
					}
				}
			}
		}

		/// <summary>
		/// Lowers the base by half the height, then extrudes upward by the full height, so the
		/// cylinder is centred on point. The defaults span from point.Z - 0.1 to point.Z + 0.1 with
		/// radius 0.1, in Revit internal units.
		/// </summary>
		public static Solid GetProximityCylinder(this XYZ point, double radius = 0.1, double height = 0.2)
		{
			var closedShell = new CurveLoop();

			var center = point + (height / 2) * XYZ.BasisZ.Negate();

			var line1 = CurveUtils.NewArc(center, radius, 0, Math.PI, XYZ.BasisX,
				XYZ.BasisY);
			var line2 = CurveUtils.NewArc(center, radius, Math.PI, 2 * Math.PI, XYZ.BasisX,
				XYZ.BasisY);

			closedShell.Append(line1);
			closedShell.Append(line2);

			var loops = new List<CurveLoop>();
			loops.Add(closedShell);
			var so = GeometryCreationUtilities.CreateExtrusionGeometry(
				loops, XYZ.BasisZ, height);

			return so;
		}

		/// <summary>
		/// The profile is a half disc: an arc from the bottom pole to the top pole through the +X
		/// side, closed by a line back down the axis. Revolving it a full turn about the frame's Z
		/// axis through centre produces the sphere.
		/// </summary>
		public static Solid CreateSphereAt(XYZ centre, double radius)
		{
			var frame = new Frame(centre, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);
			var arc = Autodesk.Revit.DB.Arc.Create(
				centre - radius * XYZ.BasisZ,
				centre + radius * XYZ.BasisZ,
				centre + radius * XYZ.BasisX);
			var line = Autodesk.Revit.DB.Line.CreateBound(arc.GetEndPoint(1), arc.GetEndPoint(0));
			var curveLoop = new CurveLoop();
			curveLoop.Append(arc);
			curveLoop.Append(line);
			var profile = new List<CurveLoop>(1) { curveLoop };
			var geomObj = GeometryCreationUtilities.CreateRevolvedGeometry(
				frame, profile, 0, 2 * Math.PI);
			return geomObj;
		}

		/// <summary>
		/// Returns the elements that cut e by solid-solid cutting, or an empty list on any
		/// exception.
		/// </summary>
		public static List<Element> GetSolidCuttingElements(this Element e)
		{
			try
			{
				return ConvertToList(e.Document,
					SolidSolidCutUtils.GetCuttingSolids(e));
			}
			catch
			{
			}

			return new List<Element>();
		}

		/// <summary>
		/// Returns the void instances that cut e, or an empty list on any exception.
		/// </summary>
		public static List<Element> GetInstanceVoidCuttingElements(this Element e)
		{
			try
			{
				return ConvertToList(e.Document,
					InstanceVoidCutUtils.GetCuttingVoidInstances(e));
			}
			catch
			{
			}

			return new List<Element>();
		}

		/// <summary>
		/// Ids that do not resolve to an element in doc are skipped. Null or empty ids give an
		/// empty list.
		/// </summary>
		private static List<Element> ConvertToList(Document doc, ICollection<ElementId> ids)
		{
			var result = new List<Element>();
			if (ids != null && ids.Count > 0)
			{
				foreach (var id in ids)
				{
					var element = doc.GetElement(id);
					if (element != null)
					{
						result.Add(element);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// The curves returned by GetContinuosLinesFromCurveList are appended in order to a single
		/// loop. Returns null when loop building or extrusion throws, for example for an open
		/// profile.
		/// </summary>
		public static Solid GetInflatedSolid(List<Curve> profileCurves, XYZ extrusionDir,
			double depth)
		{
			try
			{
				var faceLoop = new CurveLoop();
				profileCurves.GetContinuosLinesFromCurveList().ForEach(c => faceLoop.Append(c));
				return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop>() { faceLoop },
					extrusionDir, depth);
			}
			catch
			{
			}

			return null;
		}

		/// <summary>
		/// Every inner list becomes one loop, and all loops go into a single extrusion. A closed
		/// loop made only of arcs is appended unchanged only when tessalateArcLoops is false.
		/// Otherwise it goes through the same conversion as other loops. Returns null on failure.
		/// </summary>
		public static Solid GetInflatedSolid(List<List<Curve>> profileCurves, XYZ extrusionDir,
			double depth, bool tessalateArcLoops = true)
		{
			try
			{
				var faceLoops = new List<CurveLoop>();
				foreach (List<Curve> loop in profileCurves)
				{
					var faceLoop = new CurveLoop();
					if (loop.All(c => c is Autodesk.Revit.DB.Arc) && loop.IsClosedLoop() && !tessalateArcLoops)
					{
						// Don't use GetContinuosLinesFromCurveList if the profile curves are arcs
						loop.ForEach(c => faceLoop.Append(c));
					}
					else
					{
						loop.GetContinuosLinesFromCurveList().ForEach(c => faceLoop.Append(c));
					}

					faceLoops.Add(faceLoop);
				}

				return GeometryCreationUtilities.CreateExtrusionGeometry(faceLoops, extrusionDir, depth);
			}
			catch (Exception e)
			{
			}

			return null;
		}

		/// <summary>
		/// Moves the profile back by depth against extrusionDir, then extrudes 2*depth forward. The
		/// solid therefore extends depth on each side of the original profile plane: a unit
		/// direction and depth 1 span -1 to +1. Returns null on failure.
		/// </summary>
		public static Solid GetInflatedSolidBothSidesOfExtrusionDir(this List<Curve> profileCurves, XYZ extrusionDir,
			double depth)
		{
			try
			{
				var faceLoop = new CurveLoop();
				var curves = profileCurves.GetContinuosLinesFromCurveList();
				var transform = Transform.CreateTranslation(extrusionDir.Negate() * depth);
				foreach (var curve in curves)
				{
					faceLoop.Append(curve.CreateTransformed(transform));
				}

				return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop>() { faceLoop },
					extrusionDir, depth * 2);
			}
			catch
			{
			}

			return null;
		}

		public static XYZ ComputeCenterBySolids(List<Element> elements)
		{
			XYZ result = null;
			try
			{
				if (!CollectionUtils.IsNullOrEmptyIList(elements))
				{
					// Despite its name, solids holds the faces of all the elements' solids. The
					// centre is then taken from the distinct points on their edges.
					var solids = GetSolids(elements).GetFaces();
					if (!CollectionUtils.IsNullOrEmptyIList(solids))
					{
						var points = solids.GetPointsOfFaceEadges().GetDistinctPoints()?.ToList();

						if (!CollectionUtils.IsNullOrEmptyIList(points))
						{
							// Stays null if any stage is empty or throws.
							result = points.GetMiddlePoint();
						}
					}
				}
			}
			catch (Exception e)
			{
			}

			return result;
		}

		/// <summary>
		/// Unions in list order. One failing union logs the exception and returns null for the
		/// whole set. An empty list also throws at First and returns null.
		/// </summary>
		public static Solid JoinSolids(List<Solid> solids)
		{
			try
			{
				var solid1 = solids.First();
				for (var i = 1; i < solids.Count; i++)
				{
					var solid2 = solids[i];

					solid1 = BooleanOperationsUtils.ExecuteBooleanOperation(solid1, solid2,
						BooleanOperationsType.Union);
				}

				return solid1;
			}
			catch (Exception e)
			{
				Logger.WriteLine(e);
			}

			return null;
		}

		/// <summary>
		/// Each solid is placed by its stored transform before the union. An empty list yields
		/// null. Any exception also returns null, without logging.
		/// </summary>
		public static Solid JoinSolids(List<SolidUtils.SolidAndTransform> solids)
		{
			try
			{
				var solid1 = solids.FirstOrDefault()?.GetTransformed();
				for (var i = 1; i < solids.Count; i++)
				{
					var solid2 = solids[i].GetTransformed();

					solid1 = BooleanOperationsUtils.ExecuteBooleanOperation(solid1, solid2,
						BooleanOperationsType.Union);
				}

				return solid1;
			}
			catch (Exception e)
			{
			}

			return null;
		}

		/// <summary>
		/// Intersects the solid with a thin slab around the plane, returning the part of the solid
		/// near the plane. The slab is bounded at 100 units along each plane axis, so only that
		/// region is sliced.
		/// </summary>
		public static Solid SliceSolidAtPoint(Solid solid, Plane plane)
		{
			if (solid != null && plane != null)
			{
				var planeSolid = GetSolidFromPlane(plane);
				if (planeSolid != null)
				{
					return BooleanOperationsUtils.ExecuteBooleanOperation(solid, planeSolid,
						BooleanOperationsType.Intersect);
				}
			}

			return null;
		}

		public static Solid GetSolidFromPlane(Plane plane)
		{
			try
			{
				// Moving the origin back by half the thickness centres the slab on the plane: 0.01
				// thick spans from -0.005 to +0.005 along the normal.
				var thickness = 0.01; //thickness of a plane (in ft) can be changed to your liking
				plane = Plane.CreateByNormalAndOrigin(plane.Normal,
					(plane.Origin + plane.Normal.Negate() * thickness / 2));
				var curveLoop = GetCurveLoop(plane);
				if (curveLoop != null)
				{
					return GeometryCreationUtilities.CreateExtrusionGeometry(
						new List<CurveLoop>() { curveLoop }, plane.Normal, thickness);
				}
			}
			catch
			{
			}

			return null;
		}

		/// <summary>
		/// Builds a closed square centred on the plane origin with half-side 100 along XVec and
		/// YVec. For a plane with unit vectors, the square is 200 by 200.
		/// </summary>
		public static CurveLoop GetCurveLoop(Plane plane)
		{
			//size of the box is finit and can be increased
			if (plane != null)
			{
				var origin = plane.Origin;
				var xVec = plane.XVec;
				var yVec = plane.YVec;
				var factor = 100;
				var p1 = origin + (-xVec * factor) + (-yVec * factor);
				var p2 = origin + (-xVec * factor) + (yVec * factor);
				var p3 = origin + (xVec * factor) + (yVec * factor);
				var p4 = origin + (xVec * factor) + (-yVec * factor);

				return CurveLoop.Create(new List<Curve>()
				{
					LineUtils.NewLineBound(p1, p2),
					LineUtils.NewLineBound(p2, p3),
					LineUtils.NewLineBound(p3, p4),
					LineUtils.NewLineBound(p4, p1)
				});
			}

			return null;
		}

		/// <summary>
		/// Applies each stored transform and passes the placed solids to the List&lt;Solid&gt;
		/// overload.
		/// </summary>
		public static Solid JoinSolidsStartingBiggest(List<SolidUtils.SolidAndTransform> solids)
		{
			return JoinSolidsStartingBiggest(solids?.Select(x => x.GetTransformed()).ToList());
		}

		/// <summary>
		/// Sorting by volume, largest first, starts the union from the biggest solid. A union that
		/// throws is logged and that solid is skipped while the rest continue. An empty list throws
		/// at First, outside the try.
		/// </summary>
		public static Solid JoinSolidsStartingBiggest(List<Solid> solids)
		{
			solids = solids.OrderByDescending(x => x.Volume).ToList();

			var solid1 = solids.First();
			for (var i = 1; i < solids.Count; i++)
			{
				try
				{
					var solid2 = solids[i];

					solid1 = BooleanOperationsUtils.ExecuteBooleanOperation(solid1, solid2,
						BooleanOperationsType.Union);
				}
				catch (Exception e)
				{
					Logger.WriteLine(e);
				}
			}

			return solid1;
		}

		/// <summary>
		/// Keeps only the curve segments inside the solid. A null solid gives a null intersection,
		/// which ToList turns into an empty list.
		/// </summary>
		public static List<Curve> ClipBySolid(Solid s, Curve c)
		{
			List<Curve> ret = new List<Curve>();

			try
			{
				var intersectOptions = new SolidCurveIntersectionOptions();
				intersectOptions.ResultType = SolidCurveIntersectionMode.CurveSegmentsInside;

				var solidCurveIntersection = s?.IntersectWithCurve(c, intersectOptions);

				ret = ToList(solidCurveIntersection);
			}
			catch (Exception e)
			{
			}

			return ret;
		}

		/// <summary>
		/// Returns an empty list for null input or on any exception.
		/// </summary>
		public static List<Curve> ToList(SolidCurveIntersection intersectWithCurve)
		{
			var list = new List<Curve>();

			try
			{
				if (intersectWithCurve != null)
				{
					return intersectWithCurve.ToList<Curve>();
				}
			}
			catch
			{
			}

			return list;
		}

		/// <summary>
		/// The box's Min and Max are in its own coordinate system. The rectangle at Min.Z is
		/// extruded in Z by the box height, and then the box's Transform moves the result into
		/// model coordinates. Example: Min (0,0,0) and Max (2,3,4) give a 2 by 3 base extruded 4.
		/// </summary>
		public static Solid CreateSolidFromBoundingBoxInZAxis(Solid inputSolid)
		{
			BoundingBoxXYZ boundingBox = inputSolid.GetBoundingBox();

			XYZ point1 = new XYZ(boundingBox.Min.X, boundingBox.Min.Y, boundingBox.Min.Z);
			XYZ point2 = new XYZ(boundingBox.Max.X, boundingBox.Min.Y, boundingBox.Min.Z);
			XYZ point3 = new XYZ(boundingBox.Max.X, boundingBox.Max.Y, boundingBox.Min.Z);
			XYZ point4 = new XYZ(boundingBox.Min.X, boundingBox.Max.Y, boundingBox.Min.Z);

			List<CurveLoop> baseLoop = new List<CurveLoop>();
			baseLoop.Add(CurveLoop.Create(new List<Curve>()
			{
				Autodesk.Revit.DB.Line.CreateBound(point1, point2),
				Autodesk.Revit.DB.Line.CreateBound(point2, point3),
				Autodesk.Revit.DB.Line.CreateBound(point3, point4),
				Autodesk.Revit.DB.Line.CreateBound(point4, point1)
			}));

			XYZ extrusionDirection = XYZ.BasisZ; // Extrude in Z-axis
			double extrusionHeight = boundingBox.Max.Z - boundingBox.Min.Z;

			Solid extrudedSolid =
				GeometryCreationUtilities.CreateExtrusionGeometry(baseLoop, extrusionDirection, extrusionHeight);

			Solid transformedSolid = Autodesk.Revit.DB.SolidUtils.CreateTransformed(extrudedSolid, boundingBox.Transform);

			return transformedSolid;
		}
	}
}
