/*
 * Extracts a 2D outline from a Revit host element's analysis face, collapses it to merged straight
 * segments, and splits it into labelled top, bottom, left and right parts. The host-object
 * CalculateProfile overloads open a SubTransaction and temporarily strip inserts, sweeps and wall
 * joins. They then read the edges of one face loop and roll everything back, regenerating the
 * document around those changes. Profiles made only of lines go through the JoinProfileLines
 * family, which merges collinear neighbours; four resulting segments count as a rectangle.
 * GetProfileCurveModel then picks side curves with direction comparers and assigns the remaining
 * curves to the top and bottom lists. The MaxZ and middle-point helpers read elevations from
 * tessellated profile points.
 */
using LanmeNo.Geometry.Extensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.DataClasses.Profile;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Utilities;

namespace LanmeNo.GeometryAnalyzer.Analyzers
{

	/// <summary>
	/// Holds no instance state; every member is static, and the one shared field is
	/// OPTIMIZATION_REPLACE_REGENERATE_WITH_ROLLBACK.
	/// </summary>
	public class BaseProfileManager
	{
		/// <summary>
		/// Shared mutable switch read by both transaction-based profile methods: when true and the
		/// SubTransaction was rolled back, the regeneration after rollback is skipped. With the
		/// default false, a changed document is regenerated twice.
		/// </summary>
		public static bool OPTIMIZATION_REPLACE_REGENERATE_WITH_ROLLBACK = false;

		/// <summary>
		/// save additional Data block of code 
		/// </summary>
		public static CurveArray CalculateProfile(HostObject hostObject, Predicate<HostObject> isAdditionalDataCachablePredicate, Action<GeometryObject> cacheAdditionalData, Plane currentLayerPlane = null, bool checkForWallSeepsAndReveals = false)
		{
			// Whatever fails, the method returns a CurveArray and never throws: an empty one, the
			// raw edge curves, or the merged lines from GetProfile.
			var profile = new CurveArray();
			try
			{
				#region deleteAllInsertsTemporary
				// Inserts are gathered before the SubTransaction starts, so the list reflects the
				// model with its openings still in place.
				var inserts = GetHostObjectInserts(hostObject);
				// A null predicate yields null here, which compares unequal to true, so caching is
				// off and cacheAdditionalData is never called.
				var isAdditionalDataCachable = isAdditionalDataCachablePredicate?.Invoke(hostObject) == true;

				var possibleProfile = new CurveArray();

				// A Revit SubTransaction can only start inside an already open Transaction on the
				// same document, so callers must provide one. Every deletion and unjoin below is
				// undone by its rollback.
				var t = new SubTransaction(hostObject.Document);
				t.Start();
				try
				{
					// Inserts of the specialty equipment category are left in place; all other
					// inserts are deleted for the duration of the SubTransaction.
					var _doc_changedBy_TemporaryDeleteHostObjectInserts = TemporaryDeleteHostObjectInserts(hostObject.Document, inserts, BuiltInCategory.OST_SpecialityEquipment);
					
					var _doc_changedBy_WallSweepUtils = LanmeNo.ElementUtils.WallUtils.WallSweepUtils.RemoveSweepsAndReveals(hostObject, checkForWallSeepsAndReveals);
					
					var _doc_changedBy_TemporaryUnJoinGeometryConnectedWalls = TemporaryUnJoinGeometryConnectedWalls(hostObject);
					
					// The three results are combined so that one regeneration covers every change.
					// Without it the face geometry read next would still show the deleted inserts
					// and joins.
					var _doc_changed	= _doc_changedBy_TemporaryDeleteHostObjectInserts 
										| _doc_changedBy_WallSweepUtils 
										| _doc_changedBy_TemporaryUnJoinGeometryConnectedWalls;
					
					if (_doc_changed)
					{
						DocumentRefreshUtils.RegenerateDocument(hostObject.Document);
					}
					#endregion

					#region codeUntilRegenerate
					// A non-null plane replaces the default face with the top face of the cut at
					// that plane; if the cut yields nothing, the default face is kept.
					var faceForAnalysis = HostObjectUtilities.GetFaceForOpeningAnalysis(hostObject);
					if (currentLayerPlane != null)
					{
						var intersectionFace = new ReintersectOnLayerByPlane().CutWithPlaneGetTopFace(hostObject, currentLayerPlane);
						if (intersectionFace != null)
						{
							faceForAnalysis = intersectionFace;
						}
					}

					// Both arrays receive the same edge curves: profile keeps them raw, and
					// possibleProfile is later tested for the rectangle merge.
					GetProfiles(faceForAnalysis, profile, possibleProfile);

					if (isAdditionalDataCachable)
					{
						// The callback runs before rollback, so it sees the face computed from the
						// stripped-down model.
						cacheAdditionalData(faceForAnalysis);
					}
					bool _saved_changedBy_TJ_Rollback = false;
					// Rolling back restores the deleted inserts, sweeps and joins; the status
					// check avoids rolling back a SubTransaction that is no longer started.
					if (t.GetStatus() == TransactionStatus.Started)
					{
						t.RollBack();
						_saved_changedBy_TJ_Rollback = true;
					}
					var closeT = _saved_changedBy_TJ_Rollback && OPTIMIZATION_REPLACE_REGENERATE_WITH_ROLLBACK;
					
					// The model has been restored by rollback, so regenerating again brings its
					// geometry back in line with the restored elements.
					if (_doc_changed && !closeT)
					{
						DocumentRefreshUtils.RegenerateDocument(hostObject.Document);
					}
					#endregion
				}
				catch (Exception) //we can get exception while try to calculate profile with opennings while having lines in profile (without opennings creation) 
				{
					// On failure the changes are rolled back and the document regenerated, and
					// whatever curves were collected before the exception still go to GetProfile.
					t.RollBack();
					DocumentRefreshUtils.RegenerateDocument(hostObject.Document);
				}

				// This runs after the SubTransaction has ended, so it works only on the collected
				// curves and never touches the document.
				profile = GetProfile(
						posssibleCurveArray: possibleProfile,
						profile: profile
						);

			}
			catch
			{
			}
			return profile;
		}

		/// <summary>
		/// Returns true only if at least one element was deleted. Passing BuiltInCategory.INVALID
		/// disables the category skip. The deletions are permanent unless the caller rolls back an
		/// enclosing transaction.
		/// </summary>
		public static bool TemporaryDeleteHostObjectInserts(Document doc, IList<ElementId> inserts, BuiltInCategory skipCategory = BuiltInCategory.INVALID)
		{
			bool touchedAtLeastOneInsert = false;
			foreach (var insertID in inserts)
			{
				var insert = CollectorUtils.GetElement(doc, insertID);
				if (skipCategory != BuiltInCategory.INVALID && CategoryUtils.IsElementOfCategory(insert, skipCategory)) { continue; } 
				 
				DocumentUtils.DeleteElement(insert);
				touchedAtLeastOneInsert = true;	
			}
			return touchedAtLeastOneInsert;
		}

		/// <summary>
		/// Only walls are handled; any other host object returns false. Any exception also returns
		/// false, even if some walls were already unjoined before it.
		/// </summary>
		public static bool TemporaryUnJoinGeometryConnectedWalls (HostObject hostObject)
		{
			try
			{
				if (hostObject is Wall)
				{
					// Joined elements that are not walls map to null and are filtered out, so they
					// stay joined.
					var joinedWalls = JoinGeometryUtils
								.GetJoinedElements(hostObject.Document, hostObject)
								.Select(x => CollectorUtils.GetElement(hostObject.Document, x) as Wall)
								.Where(x => x != null)
								.ToList();
					foreach (Wall wall in joinedWalls)
					{
						JoinGeometryUtils.UnjoinGeometry(hostObject.Document, hostObject, wall);
					}
					return joinedWalls.Any();
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Uses Revit's HostObject.FindInserts with rectangular openings, embedded walls and shared
		/// embedded inserts always included; only shadows can be turned off.
		/// </summary>
		public static IList<ElementId> GetHostObjectInserts(HostObject hostObject, bool includeShadows = true)
		{
			return hostObject.FindInserts(
										addRectOpenings: true,
										includeShadows: includeShadows,
										includeEmbeddedWalls: true,
										includeSharedEmbeddedInserts: true);
		}


		/// <summary>
		/// Runs the same edge collection and merge as the host-object overload, but on an existing
		/// face, without a transaction or any document change.
		/// </summary>
		public static CurveArray CalculateProfile(GeometryObject faceForAnalysis)
		{
			var profile = new CurveArray();
			try
			{
				var possibleProfile = new CurveArray();
				try
				{
					GetProfiles(faceForAnalysis, profile, possibleProfile);
				}
				catch
				{
				}
				profile = GetProfile(
						posssibleCurveArray: possibleProfile,
						profile: profile
						);
			}
			catch
			{
			}

			return profile;
		}

		/// <summary>
		/// Raw edges are replaced whenever the merge produced any curves, not only when it produced
		/// exactly four. For example, a rectangle whose bottom edge is split in two gives five
		/// lines. The merge joins the two collinear pieces into four lines and returns true. If any
		/// curve is not a Line, the merge output is empty and the raw edges are returned.
		/// </summary>
		private static CurveArray GetProfile(CurveArray posssibleCurveArray, CurveArray profile)
		{
			var rectangularProfile = new CurveArray();
			if (IsCurveArrayRectangleAndJoinSegments(ref posssibleCurveArray, out rectangularProfile))
			{
				profile = rectangularProfile;
			}

			if (rectangularProfile.Size > 0)
			{
				profile = rectangularProfile;
			}
			return profile;
		}

		/// <summary>
		/// Only planar and cylindrical faces contribute; any other geometry leaves both arrays
		/// unchanged. Only the loop returned by GetLongestEdgeLoop is read, so inner loops such as
		/// holes are ignored.
		/// </summary>
		private static void GetProfiles(GeometryObject geometryObject, CurveArray profile, CurveArray posssibleCurveArray)
		{
			if (geometryObject is PlanarFace)
			{
				var pFace = geometryObject as PlanarFace;
				if (pFace.EdgeLoops == null || pFace.EdgeLoops.IsEmpty) { return; }
				var edges = pFace.EdgeLoops.GetLongestEdgeLoop();
				foreach (Edge edge in edges)
				{
					//Arc, HermiteSpline, Line
					profile.Append(edge.AsCurve());
					posssibleCurveArray.Append(edge.AsCurve());
				}
			}
			else if ( geometryObject is CylindricalFace )
			{
				var cFace = geometryObject as CylindricalFace;
				if (cFace.EdgeLoops == null || cFace.EdgeLoops.IsEmpty) { return; }
				var edges = cFace.EdgeLoops.GetLongestEdgeLoop();
				foreach (Edge edge in edges)
				{
					//Arc, HermiteSpline, Line
					profile.Append(edge.AsCurve());
					posssibleCurveArray.Append(edge.AsCurve());
				}
			}

		}


		/// <summary>
		/// Unlike CalculateProfile, inserts are not deleted here, so the face still carries its
		/// openings; only sweeps, reveals and wall joins are removed temporarily. Rectangle
		/// detection then runs only on the outer loop's curves.
		/// </summary>
		public static CurveArray CalculateProfileWithOpenings(HostObject hostObject, Plane currentLayerPlane)
		{
			var profile = new CurveArray();
			try
			{
				var possibleProfile = new CurveArray();

				var t = new SubTransaction(hostObject.Document);
				t.Start();
				try
				{
					// The host is passed as a Wall, so any other host type arrives here as null.
					var _doc_changedBy_WallSweepUtils = LanmeNo.ElementUtils.WallUtils.WallSweepUtils.RemoveSweepsAndReveals(hostObject as Wall, false);
					var _doc_changedBy_TemporaryUnJoinGeometryConnectedWalls = TemporaryUnJoinGeometryConnectedWalls(hostObject);

					var _doc_changed = _doc_changedBy_WallSweepUtils | _doc_changedBy_TemporaryUnJoinGeometryConnectedWalls ;
					
					if (_doc_changed)
					{
						hostObject.Document.Regenerate();
					}

					var faceForAnalysis = HostObjectUtilities.GetFaceForOpeningAnalysis(hostObject);
					if (currentLayerPlane != null)
					{
						var _intersectionFace = new ReintersectOnLayerByPlane().CutWithPlaneGetTopFace(hostObject, currentLayerPlane);
						if (_intersectionFace != null)
						{
							faceForAnalysis = _intersectionFace;
						}
					}

					FillProfile(profile, possibleProfile, faceForAnalysis);

					bool _saved_changedBy_TJ_Rollback = false;
					if (t.GetStatus() == TransactionStatus.Started)
					{
						t.RollBack();
						_saved_changedBy_TJ_Rollback = true;
					}

					var closeT = _saved_changedBy_TJ_Rollback && OPTIMIZATION_REPLACE_REGENERATE_WITH_ROLLBACK;

					if (_doc_changed && !closeT)
					{
						hostObject.Document.Regenerate();
					}


				}
				catch (Exception) //we can get exception while try to calculate profile with opennings while having lines in profile (without opennings creation) 
				{
					t.RollBack();
					hostObject.Document.Regenerate();
				}

				// Same replacement rule as GetProfile: any non-empty merge result replaces the raw
				// edges.
				var rectangularProfile = new CurveArray();
				if (IsCurveArrayRectangleAndJoinSegments(ref possibleProfile, out rectangularProfile))
				{
					profile = rectangularProfile;
				}

				if (rectangularProfile.Size > 0)
				{
					profile = rectangularProfile;
				}
			}
			catch
			{
			}

			return profile;
		}

		/// <summary>
		/// Works on the face as given, with no transaction; it follows the same outer-loop and
		/// merge rules as the other profile methods.
		/// </summary>
		public static CurveArray CalculateProfileFromFace(Face face)
		{
			var profile = new CurveArray();
			try
			{
				var possibleProfile = new CurveArray();
				FillProfile(profile, possibleProfile, face);

				var rectangularProfile = new CurveArray();
				if (IsCurveArrayRectangleAndJoinSegments(ref possibleProfile, out rectangularProfile))
				{
					profile = rectangularProfile;
				}

				if (rectangularProfile.Size > 0)
				{
					profile = rectangularProfile;
				}
			}
			catch
			{

			}

			return profile;
		}

		/// <summary>
		/// Loops come sorted by total length, so the last one, the longest, is treated as the outer
		/// boundary and dropped; the rest are inner loops.
		/// </summary>
		public static List<List<Curve>> CalculateInnerLoopsFromFace(Face face)
		{
			var innerLoops = GetClosedLoopsOrderedByLength(face);
			try
			{
				// With no loops at all, RemoveAt(-1) throws and the outer catch returns the empty
				// list.
				innerLoops.RemoveAt(innerLoops.Count - 1);

				for (int i = 0; i < innerLoops.Count; i++)
				{
					List<Curve> innerLoop = innerLoops[i];
					try
					{
						var lines = new List<Line>();
						// A loop containing an arc or Hermite spline keeps an empty line list, so
						// the merge finds fewer than three lines and the loop is left as it was.
						// Any other non-Line curve type makes Cast throw, and the inner catch also
						// leaves that loop unchanged.
						if (!innerLoop.Any(x => x is Arc || x is HermiteSpline))
						{
							lines = innerLoop.Cast<Line>().ToList();
						}

						var rectangularProfile = new CurveArray();
						if (IsCurveArrayRectangleAndJoinSegments(
							profileLines: lines,
							rectangularCurveArr: out rectangularProfile))
						{
							innerLoops[i] = rectangularProfile.ToList();
						}

						if (rectangularProfile.Size > 0)
						{
							innerLoops[i] = rectangularProfile.ToList();
						}
					}
					catch
					{
					}
				}
			}
			catch
			{

			}

			return innerLoops;
		}


		/// <summary>
		/// Same split as CalculateInnerLoopsFromFace but without merging segments, and with an
		/// explicit guard for a face with no loops.
		/// </summary>
		public static List<List<Curve>> GetInnerLoopsFromFace(Face face)
		{
			var innerLoops = GetClosedLoopsOrderedByLength(face);
			if (innerLoops.Any())
			{
				innerLoops.RemoveAt(innerLoops.Count - 1);
			}

			return innerLoops;
		}

		/// <summary>
		/// Returns the longest loop, or an empty list when the face has none or is not planar or
		/// cylindrical.
		/// </summary>
		public static List<Curve> GetOuterLoopsFromFace(Face face)
		{
			var allLoops = GetClosedLoopsOrderedByLength(face);
			if (allLoops.Count == 0)
			{
				return new List<Curve>();
			}
			return allLoops.LastOrDefault();
		}

		/// <summary>
		/// Each edge loop becomes its own curve list. Only planar and cylindrical faces produce
		/// loops; null or other faces give an empty list.
		/// </summary>
		public static List<List<Curve>> GetClosedLoopsOrderedByLength(Face face)
		{
			var listOfLoops = new List<List<Curve>>();
			try
			{
				if (face == null) { return listOfLoops; }

				void addToInnerAndProfile(EdgeArray edgeArray)
				{
					var l = new List<Curve>();
					foreach (Edge edge in edgeArray)
					{
						//Arc, HermiteSpline, Line
						l.Add(edge.AsCurve());
					}
					listOfLoops.Add(l);
				}
				if (face is PlanarFace || face is CylindricalFace)
				{
					if (face.EdgeLoops != null && !face.EdgeLoops.IsEmpty)
					{
						foreach (EdgeArray edgeArray in face.EdgeLoops)
						{
							addToInnerAndProfile(edgeArray);
						}
					}
				}

				// Sorted ascending by summed ApproximateLength. For example, loops of total length
				// 4, 40 and 12 come out as 4, 12, 40, so the outer boundary normally ends up last.
				// OrderBy is stable, so loops of equal length keep their edge-loop order.
				listOfLoops = listOfLoops.OrderBy(x => x.Sum(curve => curve.ApproximateLength)).ToList();

			}
			catch
			{

			}

			return listOfLoops;
		}

		/// <summary>
		/// Same collection as GetProfiles, with the arguments in a different order.
		/// </summary>
		private static void FillProfile(CurveArray profile, CurveArray posssibleCurveArray, GeometryObject go)
		{
			if (go is PlanarFace)
			{
				var pFace = go as PlanarFace;
				if (pFace.EdgeLoops == null || pFace.EdgeLoops.IsEmpty) { return; }
				var edges = pFace.EdgeLoops.GetLongestEdgeLoop();
				foreach (Edge edge in edges)
				{
					profile.Append(edge.AsCurve());//Arc, HermiteSpline, Line
					posssibleCurveArray.Append(edge.AsCurve());
				}
			}
			else if(go is CylindricalFace)
			{
				var cFace = go as CylindricalFace;
				if (cFace.EdgeLoops == null || cFace.EdgeLoops.IsEmpty) { return; }
				var edges = cFace.EdgeLoops.GetLongestEdgeLoop();
				foreach (Edge edge in edges)
				{
					profile.Append(edge.AsCurve());//Arc, HermiteSpline, Line
					posssibleCurveArray.Append(edge.AsCurve());
				}
			}
		}

		/// <summary>
		/// Needs at least three lines to try a merge; returns true only when exactly four merged
		/// segments result. The output is always non-null and may hold other counts when false is
		/// returned.
		/// </summary>
		public static bool IsCurveArrayRectangleAndJoinSegments(List<Line> profileLines, out CurveArray rectangularCurveArr)
		{
			rectangularCurveArr = new CurveArray();
			if (profileLines != null && profileLines.Count > 2)
			{
				IsCurveArrayRectangleAndJoinSegments(ref rectangularCurveArr, profileLines);
			}
			if (rectangularCurveArr.Size == 4)
			{
				return true;
			}
			return false;
		}

		
		/// <summary>
		/// Any null or non-Line curve aborts with false and an empty output. Fewer than three
		/// curves also yield an empty output.
		/// </summary>
		public static bool IsCurveArrayRectangleAndJoinSegments(ref CurveArray posssibleCurveArray, out CurveArray rectangularCurveArr)
		{
			rectangularCurveArr = new CurveArray();
			if (posssibleCurveArray != null && posssibleCurveArray.Size > 2)
			{
				var profileLines = new List<Line>();
				foreach (Curve curve in posssibleCurveArray)
				{
					if (curve != null && curve is Line)
					{
						profileLines.Add(curve as Line);
					}
					else
					{
						rectangularCurveArr = new CurveArray();
						return false;
					}
				}
				IsCurveArrayRectangleAndJoinSegments(ref rectangularCurveArr, profileLines);
			}
			if (rectangularCurveArr.Size == 4)
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// ProceedLinesData groups the lines into continuous runs, and every run is merged into the
		/// same output array.
		/// </summary>
		private static void IsCurveArrayRectangleAndJoinSegments(ref CurveArray rectangularCurveArr, List<Line> profileLines)
		{
			var continuousCurves = new ProceedLinesData(profileLines).GetLinesContinuos();
			JoinProfileLines(
					rectangularCurveArr: rectangularCurveArr,
					sortedCurves: continuousCurves
				);
		}

		

		/// <summary>
		/// All groups are appended to one shared array, so the wrap-around check in the per-list
		/// overload compares against the first curve of the whole array, which may come from an
		/// earlier group.
		/// </summary>
		public static void JoinProfileLines(CurveArray rectangularCurveArr, List<List<Curve>> sortedCurves)
		{
			foreach (var consectudedCurves in sortedCurves)
			{
				JoinProfileLines(rectangularCurveArr: rectangularCurveArr, listCurve: consectudedCurves);
			}
		}
		/// <summary>
		/// Walks the curves, keeping a running segment that grows while each next curve starts
		/// where it ends and has the same direction vector. For example, (0,0)-&gt;(5,0) followed
		/// by (5,0)-&gt;(10,0) becomes (0,0)-&gt;(10,0). A turn or a gap appends the running
		/// segment and starts a new one from the current curve.
		/// </summary>
		public static void JoinProfileLines(CurveArray rectangularCurveArr, List<Curve> listCurve)
		{
			Curve previousCurve = null;
			foreach (Curve c in listCurve)
			{
				if (previousCurve == null)
				{
					previousCurve = c;
					continue;
				}
				if (CurveUtils.GetEndPoint(previousCurve, 1).IsAlmostEqualTo(CurveUtils.GetEndPoint(c, 0)))
				{
					if (CanJoinLines(c, previousCurve))
					{
						previousCurve = LineUtils.NewLine(CurveUtils.GetEndPoint(previousCurve, 0), CurveUtils.GetEndPoint(c, 1), true);
					}
					else
					{
						rectangularCurveArr.Append(previousCurve);
						previousCurve = c;
					}
				}
				else
				{
					rectangularCurveArr.Append(previousCurve);
					previousCurve = c;
				}
			}

			// The last running segment may continue the first appended one around the closed loop,
			// as the comments below describe. A true hadToAppendCurve means the two were merged
			// into slot 0, so nothing more is appended.
			if (previousCurve != null)
			{
				bool hadToAppendCurve = false;
				try
				{
					// With an empty array the indexer throws, the catch swallows it, and the
					// running segment is simply appended.
					var firstCurve = rectangularCurveArr[0];
					//check with the first one so if they could be joined: eg: lines (A===B) (B===C) could be meged into (A======C)
					//otherwise: first(A===B) last(B===C) will be joines into three lines not fout due to wrong calculation: (A===B===B===C)
					if (CurveUtils.GetEndPoint(previousCurve, 1).IsAlmostEqualTo(CurveUtils.GetEndPoint(firstCurve, 0)) &&
						(CanJoinLines(firstCurve, previousCurve)))
					{
						var resurLine = LineUtils.NewLine(CurveUtils.GetEndPoint(previousCurve, 0), CurveUtils.GetEndPoint(firstCurve, 1), true);
						rectangularCurveArr[0] = resurLine;
						hadToAppendCurve = true;
					}
				}
				catch { }
				if (!hadToAppendCurve)
				{
					rectangularCurveArr.Append(previousCurve);
				}
			}
		}

		/// <summary>
		/// Joinable only when both curve vectors exist and are almost equal. Opposite directions do
		/// not count, so a segment that doubles back is never merged.
		/// </summary>
		private static bool CanJoinLines(Curve c, Curve previousCurve)
		{
			var currentLineVector = VectorUtils.GetVectorOfCurve(c);
			var previousLineVector = VectorUtils.GetVectorOfCurve(previousCurve);
			return currentLineVector != null && previousLineVector != null && currentLineVector.IsAlmostEqualTo(previousLineVector);
		}

		/// <summary>
		/// Endpoints are matched in order, so the same curve reversed compares as unequal.
		/// </summary>
		public static bool IsCurvesEqual(Curve curve, Curve curve_2)
		{
			if (CurveUtils.GetEndPoint(curve, 0).IsAlmostEqualTo(CurveUtils.GetEndPoint(curve_2, 0)) &&
				CurveUtils.GetEndPoint(curve, 1).IsAlmostEqualTo(CurveUtils.GetEndPoint(curve_2, 1)))
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Averages the two endpoint Z values; for example, Z 2 and 4 give 3. A null curve or an
		/// exception returns 0.
		/// </summary>
		public static double AverageZOfCurve(Curve c)
		{
			try
			{
				if (c != null)
				{
					return (CurveUtils.GetEndPoint(c, 0).Z + CurveUtils.GetEndPoint(c, 1).Z) / 2;
				}
			}
			catch
			{ }
			return 0;
		}
		/// <summary>
		/// return all points on same elevation level (Same Z for Wall and Floor and door opennings)
		/// </summary>
		public static List<XYZ> GetMaxZProfilePoints(CurveArray profile)
		{
			// Returns the original tessellated points at the highest Z, rounded to five decimals,
			// or an empty list for a null or pointless profile.
			var points = new List<XYZ>();
			try
			{
				double maxZ = Double.MinValue;
				var xyzsByZ = new Dictionary<double, List<XYZ>>();
				if (profile != null)
				{
					foreach (Curve curve in profile)
					{
						if (curve != null)
						{
							try
							{
								var xyzs = curve.Tessellate();
								foreach (var xyz in xyzs)
								{
									if (xyz != null)
									{
										try
										{
											double z = xyz.Z;
											z = DoubleUtilities.RoundOff(z, 5);
											// Keys are only ever added with a Z above every
											// earlier key, so the last entry added holds the
											// highest level; points below the running maximum are
											// ignored.
											if (z > maxZ && !DoubleUtilities.IsDoublesEqual(z, maxZ))
											{
												maxZ = z;
												xyzsByZ.Add(z, new List<XYZ>() { xyz });
											}
											else if (DoubleUtilities.IsDoublesEqual(z, maxZ))
											{
												xyzsByZ[maxZ].Add(xyz);
											}
										}
										catch
										{ }
									}
								}
							}
							catch
							{ }
						}
					}

					if (xyzsByZ.Count > 0)
					{
						var lastValue = xyzsByZ.Last();
						return lastValue.Value;
					}
				}
			}
			catch
			{ }
			return points;
		}

		/// <summary>
		/// Same as GetMaxZProfilePoints, except Z is measured after mapping each point through the
		/// inverse of t. The returned points are the mapped ones, not the originals.
		/// </summary>
		public static List<XYZ> GetMaxZProfilePointsFloor(CurveArray profile, Transform t)
		{
			var points = new List<XYZ>();
			try
			{
				double maxZ = Double.MinValue;
				var xyzsByZ = new Dictionary<double, List<XYZ>>();
				if (profile != null)
				{
					foreach (Curve curve in profile)
					{
						if (curve != null)
						{
							try
							{
								var xyzs = curve.Tessellate();
								foreach (var xyz in xyzs)
								{
									if (xyz != null)
									{
										var xyz_trans = t.Inverse.OfPoint(xyz);
										double z = DoubleUtilities.RoundOff(xyz_trans.Z, 5);
										if (DoubleUtilities.IsDoublesEqual(z, maxZ))
										{
											xyzsByZ[maxZ].Add(xyz_trans);
										}
										else if (z > maxZ)
										{
											maxZ = z;
											xyzsByZ.Add(z, new List<XYZ>() { xyz_trans });
										}
									}
								}
							}
							catch
							{
							}
						}
					}

					if (xyzsByZ.Count > 0)
					{
						var lastValue = xyzsByZ.Last();
						return lastValue.Value;
					}
				}
			}
			catch
			{ }
			return points;
		}

		/// <summary>
		/// Averages the non-null points; for example, (0,0,0) and (2,4,6) give (1,2,3). An empty
		/// list, a list of nulls, or a null list returns null.
		/// </summary>
		public static XYZ GetMiddlePoint(List<XYZ> points)
		{
			XYZ p = null;
			try
			{
				XYZ pResult = null;
				int cnt = 0;
				foreach (var item in points)
				{
					if (item != null)
					{
						cnt++;
						if (pResult == null)
						{
							pResult = item;
						}
						else
						{
							pResult += item;
						}
					}
				}
				if (pResult != null)
				{
					return pResult / cnt;
				}
			}
			catch
			{ }
			return p;
		}


		/// <summary>
		/// True as soon as one list curve matches endpoint for endpoint; a null list ends up in the
		/// catch and returns false.
		/// </summary>
		public static bool IsCurvesEqual(Curve c, List<Curve> curves)
		{
			try
			{
				foreach (var curve in curves)
				{
					if (IsCurvesEqual(c, curve))
					{
						return true;
					}
				}
			}
			catch { }
			return false;
		}

		
		/// <summary>
		/// Returns null for an empty profile, for a failed side split, or on any exception. Exactly
		/// three curves are treated as a triangle; any other count takes the general path.
		/// </summary>
		public static ProfileCurveModel GetProfileCurveModel(CurveArray profile, XYZ leftDir, XYZ topDir, bool fixTopBottomDirections = true)
		{
			try
			{
				if (profile == null || profile.Size == 0) { return null; }

				var profileCurves = profile.ToList();
				ProfileCurveModel result;
				if (profile.Size == 3)
				{
					result = CalculateTriangleProfileCurveModel(profileCurves, leftDir, topDir);
				}
				else
				{
					result = CalculateProfileCurveModel(profileCurves, leftDir, topDir);
				}

				if (result == null) 
				{
					return null;		//handle incorrect case without exception
				}

				//try repair top bottom
				SwapTopWithBottomIfNeeded(result, topDir);
				// Sorting happens after the top and bottom swap, so each sorted list belongs to
				// its final side.
				result.TopCurves = SortCurvesByVectorEnsureConectability.Sort(result.TopCurves, leftDir);
				result.BottomCurves = SortCurvesByVectorEnsureConectability.Sort(result.BottomCurves, leftDir);   //bind next and prev points by same lines endpoint so they are sorted in right order 

				if (fixTopBottomDirections)
				{
					result = result.TryToFixTopBottomDirections(leftDir);
				}

				return result;
			}
			catch (Exception)
			{ 
			}
			return null;
		}

		/// <summary>
		/// profileCurves.Count = 3
		/// </summary>
		private static ProfileCurveModel CalculateTriangleProfileCurveModel(List<Curve> profileCurves, XYZ leftDir, XYZ topDir)
		{
			// Only one side curve is kept. The left candidate is used unless it was not found, or
			// the right candidate is a vertical line (direction ±Z), in which case the right
			// candidate is used.
			var (leftSide, rightSide) = DefineLeftAndRightSides(profileCurves, leftDir, topDir);
			bool isLeftSideActual = leftSide.GetIndex() != -1;

			try
			{
				var rightDerivativeSide = profileCurves[rightSide.GetIndex()] as Line;
				if (rightDerivativeSide != null)
				{
					if (rightDerivativeSide.Direction.IsAlmostEqualTo(XYZ.BasisZ)
							|| 
						rightDerivativeSide.Direction.IsAlmostEqualTo(XYZ.BasisZ.Negate())
						)
					{
						isLeftSideActual = false;
					}
				}
			}
			catch
			{ }

			int topIndex = leftSide.GetIndex();
			if (!isLeftSideActual)
			{
				topIndex = rightSide.GetIndex();
			}

			var result = new ProfileCurveModel();
			// The two curves that are not the chosen side are split by index order: the lower
			// index goes to top and the higher to bottom. For example, if the side index is 1,
			// curve 0 becomes top and curve 2 bottom. An index of -1 matches no branch and fails
			// when the side curve is read, so the caller returns null.
			if (topIndex == 0)
			{
				result.TopCurves.Add(profileCurves[1]);
				result.BottomCurves.Add(profileCurves[2]);
			}
			else if (topIndex == 1)
			{
				result.TopCurves.Add(profileCurves[0]);
				result.BottomCurves.Add(profileCurves[2]);
			}
			else if (topIndex == 2)
			{
				result.TopCurves.Add(profileCurves[0]);
				result.BottomCurves.Add(profileCurves[1]);
			}
			if (isLeftSideActual)
			{
				result.LeftSideCurves.Add(profileCurves[leftSide.GetIndex()]);
			}
			else
			{
				result.RightSideCurves.Add(profileCurves[rightSide.GetIndex()]); ;
			}

			return result;
		}


		/// <summary>
		/// profileCurves.Count > 3
		/// </summary>
		private static ProfileCurveModel CalculateProfileCurveModel(List<Curve> profileCurves, XYZ leftDir, XYZ topDir)
		{
			// The loop is skipped only when both side indexes are 0. An index of -1 makes the side
			// lookup below throw, and GetProfileCurveModel then returns null.
			var (leftSide, rightSide) = DefineLeftAndRightSides(profileCurves, leftDir, topDir);
			var result = new ProfileCurveModel();

			if (leftSide.GetIndex() != 0 || rightSide.GetIndex() != 0)
			{
				for (int i = 0; i < profileCurves.Count; i++)
				{
					if (i != leftSide.GetIndex() && i != rightSide.GetIndex())
					{
						// Traced with four curves: with left 0 and right 2, curve 1 goes to bottom
						// and curve 3 to top. With left 3 and right 1, curve 0 goes to bottom and
						// curve 2 to top.
						if (rightSide.GetIndex() > leftSide.GetIndex())
						{
							if (i > rightSide.GetIndex() || i < leftSide.GetIndex())
							{
								result.TopCurves.Add(profileCurves[i]);
							}
							else if (i > leftSide.GetIndex() || i < rightSide.GetIndex())
							{
								result.BottomCurves.Add(profileCurves[i]);
							}
						}
						else
						{
							if (i > leftSide.GetIndex() || i < rightSide.GetIndex())
							{
								result.BottomCurves.Add(profileCurves[i]);
							}
							else if (i > rightSide.GetIndex() || i < leftSide.GetIndex())
							{
								result.TopCurves.Add(profileCurves[i]);
							}

						}
					}
				}
			}

			// The vector from the left candidate's midpoint to the right candidate's midpoint is
			// tested against leftDir; if the test fails, the two candidates swap labels.
			if (VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(CurveUtils.GetMiddlePointOfCurve(profileCurves[leftSide.GetIndex()]), CurveUtils.GetMiddlePointOfCurve(profileCurves[rightSide.GetIndex()])), leftDir, 0d))
			{
				result.LeftSideCurves.Add(profileCurves[leftSide.GetIndex()]);
				result.RightSideCurves.Add(profileCurves[rightSide.GetIndex()]);
			}
			else
			{
				result.LeftSideCurves.Add(profileCurves[rightSide.GetIndex()]);
				result.RightSideCurves.Add(profileCurves[leftSide.GetIndex()]);
			}
			return result;
		}

		/// <summary>
		/// The side candidates are the first and last curves after sorting a copy with the leftDir
		/// comparer. Their positions are then found in the original list by curve equality within
		/// 0.0001, giving -1 when no match is found or the lookup throws.
		/// </summary>
		private static (CurveAndIndex Left, CurveAndIndex Right) DefineLeftAndRightSides(List<Curve> profileCurves, XYZ leftDir, XYZ topDir)
		{
			var leftDirCurveFilter = new CurveByDirectionComparer(leftDir, false);

			//filter by direction
			var comparersSorted = profileCurves.Select(curve => curve).ToList();
			comparersSorted.Sort(leftDirCurveFilter);
			var leftSide = comparersSorted.First();
			var rightSide = comparersSorted.Last();

			//finds curve side Indexes
			int leftCurveIndex = -1, rightCurveIndex = -1;

			if (leftSide != null)
			{
				try
				{
					leftCurveIndex = profileCurves.FindIndex(x => CurveUtils.IsCurvesEqual(x, leftSide, 0.0001));
				}
				catch
				{
				}
			}

			if (rightSide != null)
			{
				try
				{
					rightCurveIndex = profileCurves.FindIndex(x => CurveUtils.IsCurvesEqual(x, rightSide, 0.0001));
				}
				catch
				{
				}
			}

			return (CurveAndIndex.Create(leftCurveIndex, leftSide), CurveAndIndex.Create(rightCurveIndex, rightSide));
		}

		/// <summary>
		/// Does nothing unless both lists have curves. The extreme points of each list along
		/// topDirection are compared, and the lists are swapped only when the comparer returns
		/// exactly 1 for bottom against top.
		/// </summary>
		public static void SwapTopWithBottomIfNeeded(ProfileCurveModel curveModel, XYZ topDirection)
		{
			if (!curveModel.TopCurves.IsNullOrEmptyIList() && !curveModel.BottomCurves.IsNullOrEmptyIList())
			{
				var topPoints = curveModel.TopCurves.GetAllPoints(false, false);
				var bottomPoints = curveModel.BottomCurves.GetAllPoints(false, false);

				var orderByTopDir = new XYZ_ByDirectionComparer(topDirection);
				topPoints.Sort(orderByTopDir);
				bottomPoints.Sort(orderByTopDir);

				int cmp = orderByTopDir.Compare(bottomPoints.Last(), topPoints.Last());
				if (cmp == 1)
				{
					var temp = curveModel.TopCurves;
					curveModel.TopCurves = curveModel.BottomCurves;
					curveModel.BottomCurves = temp;
				}
			}
		}
	}

}
