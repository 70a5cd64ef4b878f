/*
 * Computes CNC nailing lines for sheathing parts that lie over framing members, giving one
 * PartNailingInfo per part, sorted by the part's bottom-left point. Export builds analysis data
 * for each part and finds the beams under it. It builds one PartNailingSource per beam, then runs
 * a fixed pipeline: copy the clipped beam curves into working nailing curves, shift them against
 * the part's free and joined edges and the beam axis, trim their ends, split them where
 * perpendicular beams cross, and project them onto the part's front face. Each stage edits the
 * sources in place and returns the same list, so later stages see earlier moves. When a part,
 * source or edge throws, it is skipped or left as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Utilities;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Utilities.Extensions;
using LanmeNo.CollectionExtensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
	public class NailingAnalysisEngine
	{
		/// <summary>
		/// Supplies every offset and nailing-line position rule read by the stages below.
		/// CalculateFinalNailingCurves also receives it as an argument.
		/// </summary>
		private CurrentCncNailingConfiguration _currentConfig;

		/// <summary>
		/// Runs on the beams found under each part before any source is built. A null argument to
		/// the constructor becomes the identity function, so then every found beam is kept.
		/// </summary>
		private Func<List<FamilyInstance>, List<FamilyInstance>> _validBeamsUnderPartFilter;
		
		private readonly FrameVectors _fv;

		/// <summary>
		/// Passed to the under-part beam lookup together with _extrusionDir, as the distance from
		/// the part's outer face to the outer face of the framing layer.
		/// </summary>
		private readonly double _distanceFromPartOuterFaceToFramingLayerOuterFace;
		/// <summary>
		/// Used as the analysis normal when part infos are built and as the source direction. It
		/// points from the framing toward the sheathing.
		/// </summary>
		private readonly XYZ _directionFromFrameToSheathing;

		/// <summary>
		/// The reverse of the frame-to-sheathing direction, so extrusions from a part reach toward
		/// the framing. GetInflatedEdgeSolid extrudes along it as well.
		/// </summary>
		private readonly XYZ _extrusionDir;
		/// <summary>
		/// Extrusion depth given to every PartNailingSourceBuilder and copied onto each result;
		/// nothing in this class changes it after construction.
		/// </summary>
		private double _extrusionDepth = 1;

		public NailingAnalysisEngine
		(
			CurrentCncNailingConfiguration currentConfig, 
			FrameVectors fv, 
			double distanceFromPartOuterFaceToFramingLayerOuterFace,
			XYZ directionFromFrameToSheathing,
			Func<List<FamilyInstance>, List<FamilyInstance>> validBeamsUnderPartFilter = null
		)
		{
			_currentConfig = currentConfig;
			_fv = fv;
			_distanceFromPartOuterFaceToFramingLayerOuterFace = distanceFromPartOuterFaceToFramingLayerOuterFace;
			_directionFromFrameToSheathing = directionFromFrameToSheathing;
			// Derived once here, so the lookup, the source builder and the edge solids all share
			// the same direction toward the framing.
			_extrusionDir = directionFromFrameToSheathing.Negate();

			_validBeamsUnderPartFilter = validBeamsUnderPartFilter;
			if (_validBeamsUnderPartFilter == null)
			{
				// Identity filter: leaves the beam list exactly as the lookup returned it.
				_validBeamsUnderPartFilter = x => x;
			}

		}
		
		/// <summary>
		/// Convenience overload. It builds PartAnalysisInfo objects for the parts, using the
		/// frame-to-sheathing direction as the analysis normal, then runs the same pipeline as the
		/// overload below.
		/// </summary>
		public List<PartNailingInfo> Export(List<Part> layerParts, List<FamilyInstance> allBeams)
		{
			List<PartAnalysisInfo> partInfos = PartsAnalysisInfoBuilder.Create(_fv)
				.SetAnalysisNormal(_directionFromFrameToSheathing)
				.Build(layerParts, true);
			return Export(partInfos, allBeams);
		}
		
		/// <summary>
		/// For each part it finds the beams under the part, filters them and builds nailing
		/// sources. It then runs InitNailingCurves, CalculateNailingAlongPartEdges,
		/// CalculateFinalNailingCurves and ProjectOnPartFrontFace in that order. A part with no
		/// profile model, with no beams left after filtering, or with no sources adds no entry. An
		/// exception inside one part drops only that part.
		/// </summary>
		public List<PartNailingInfo> Export(List<PartAnalysisInfo> layerPartInfos, List<FamilyInstance> allBeams)
		{
			List<PartNailingInfo> partNailingInfos = new List<PartNailingInfo>();

			try
			{
				foreach (var layerPartInfo in layerPartInfos)
				{
					// The profile model supplies the edges, the normal and the bottom-left point
					// used later, so parts without one are skipped.
					if (layerPartInfo.ProfileModel is null)
						continue;

					try
					{
						// Selects the beams that lie under this part by extruding toward the
						// framing over the configured face-to-framing distance.
						var underPartBeams = 
							UnderPartBeamsLookup.ForPartInfo(layerPartInfo)
								.SetExtrusionData(_extrusionDir, _distanceFromPartOuterFaceToFramingLayerOuterFace)
								.FindUnderPartBeams(allBeams)
								.ToList();
						
						underPartBeams = _validBeamsUnderPartFilter(underPartBeams);
						
						if (underPartBeams.IsNullOrEmptyIList())
							continue;

						// One source per remaining beam. Each carries the beam curve clipped to
						// the part and beam solids, plus the boundary planes and curves used by
						// the edge and split logic.
						var partNailingSources = PartNailingSourceBuilder.Create(layerPartInfo)
							.SetSource(underPartBeams)
							.SetDirection(_directionFromFrameToSheathing)
							.SetExtrusionData(_extrusionDir, _extrusionDepth)
							.SetFrameVectors(_fv)
							.Build().ToList();

						if (partNailingSources.IsNullOrEmptyIList())
							continue;


						// Order matters here. Edge moves must run before end trimming, because
						// CalculateFinalNailingCurves compares each current endpoint with the
						// matching endpoint in NailingCurvesOriginal. Projection onto the face
						// runs last, after every move, trim and split.
						partNailingSources = InitNailingCurves(partNailingSources);

						partNailingSources = CalculateNailingAlongPartEdges(partNailingSources, layerPartInfo);

						partNailingSources = CalculateFinalNailingCurves(partNailingSources, _currentConfig);

						partNailingSources = ProjectOnPartFrontFace(partNailingSources, layerPartInfo);

						// Records the engine's extrusion settings next to the finished curves of
						// this part.
						partNailingInfos.Add(new PartNailingInfo 
						(
							layerPartInfo, 
							partNailingSources
						)
						{
							ExtrusionDepth = _extrusionDepth,
							ExtrusionDir = _extrusionDir,
							DirectionFromFrameToSheathing = _directionFromFrameToSheathing
						});
					}
					catch
					{
					}


				}
			}
			catch (Exception)
			{
			}

			// Sorting runs even when the loop above threw part-way, so any results collected so
			// far are still returned in order.
			return SortByPartBottomLeftPoint(_fv, partNailingInfos);
		}
		

		/// <summary>
		/// Each clipped element curve is cloned twice. NailingCurves is the working copy that later
		/// stages move and trim. NailingCurvesOriginal is the reference at the same index, used for
		/// clipping in MoveLineParallelToBeam and for end checks in CalculateFinalNailingCurves. A
		/// source whose curves throw keeps whatever lists it had before.
		/// </summary>
		public List<PartNailingSource> InitNailingCurves(List<PartNailingSource> partNailingSources)
		{
			foreach (var ns in partNailingSources)
			{
				try
				{
					var initial_list = new List<Curve>();
					var initial_origianl_list = new List<Curve>();

					foreach (var elementCurvesClipedToPartAndBeamSolid in ns.ElementCurvesClipedToPartAndElementSolid)
					{
						initial_list.Add(elementCurvesClipedToPartAndBeamSolid.Clone());
						initial_origianl_list.Add(elementCurvesClipedToPartAndBeamSolid.Clone());
					}

					ns.NailingCurves = initial_list;
					ns.NailingCurvesOriginal = initial_origianl_list;
				}
				catch (Exception)
				{
				}
			}

			return partNailingSources;
		}


		/// <summary>
		/// Runs only when the Nr9 or Nr10 split offset is above zero. When Nr9 is set, horizontal
		/// sources (parallel to LeftToRight) gather their crossing points with vertical sources.
		/// When Nr10 is set, vertical sources gather theirs with horizontal sources. Every nailing
		/// curve of a source with crossings is then cut at those points, leaving a gap on each side
		/// of every cut.
		/// </summary>
		private List<PartNailingSource> CalculatePerpendicularSplits(List<PartNailingSource> partNailingSources)
		{
			var nailingOffsetFromPartSplitLineNr9 = _currentConfig.GetOffset(NailingLineOffsetType.NLEndHorizontalAtSplit_Nr9);
			var nailingOffsetFromPartSplitLineNr10 = _currentConfig.GetOffset(NailingLineOffsetType.NLEndVerticalAtSplit_Nr10);
			
			if (nailingOffsetFromPartSplitLineNr9.IsMoreThan0() || nailingOffsetFromPartSplitLineNr10.IsMoreThan0())
			{
				foreach (var ns in partNailingSources)
				{
					try
					{
						if (nailingOffsetFromPartSplitLineNr9.IsMoreThan0() && ns.ElementCurve.Direction().IsParallel(_fv.LeftToRight)) // horizontal parts
						{
							// A source that is neither horizontal nor vertical matches neither
							// branch and gets no crossing points.
							this.SetPerpendicularIntersectionPoints(ns, partNailingSources.Where(x => x.ElementCurve.Direction().IsParallel(_fv.BottomToTop)));
						}
						if (nailingOffsetFromPartSplitLineNr10.IsMoreThan0() && ns.ElementCurve.Direction().IsParallel(_fv.BottomToTop)) // vertical parts
						{
							this.SetPerpendicularIntersectionPoints(ns, partNailingSources.Where(x => x.ElementCurve.Direction().IsParallel(_fv.LeftToRight)));
						}
						
						// PerpendicularIntersectionPoints is only created once a crossing is
						// found, so sources with no valid crossing are left untouched.
						if (ns.PerpendicularIntersectionPoints is not null)
						{
							List<Curve> finalCurvesOfOnePartsNailingLine = new List<Curve>();
							foreach (var originalNailingCurve in ns.NailingCurves)
							{
								var splittedCurves = GetCurvesSplitWithOffsets
								(
									originalNailingCurve, 
									ns.PerpendicularIntersectionPoints, 
									ns.Element
								);

								// GetCurvesSplitWithOffsets returns an empty list when every piece
								// was too short for its gaps. In that case the uncut curve is kept
								// whole rather than removed.
								if (splittedCurves.IsNullOrEmptyIList())
								{
									finalCurvesOfOnePartsNailingLine.Add(originalNailingCurve);
									continue;
								}
								
								finalCurvesOfOnePartsNailingLine.AddRange(splittedCurves);
							}

							if (finalCurvesOfOnePartsNailingLine.Count > 0)
							{
								// Both lists are replaced, so later stages treat the split pieces
								// as the new reference curves.
								ns.NailingCurves = finalCurvesOfOnePartsNailingLine;
								ns.NailingCurvesOriginal = finalCurvesOfOnePartsNailingLine;
							}
						}
					}
					catch
					{
					}
				}
			}

			return partNailingSources;
		}


		/// <summary>
		/// Curves that are not lines are returned unchanged. A line is cut at the projections of
		/// the splitting points. Each piece is then pulled back from its interior cut ends by Nr9
		/// if it runs LeftToRight, or by Nr10 if it runs BottomToTop. Ends that match an endpoint
		/// of the original line are not moved.
		/// </summary>
		private List<Curve> GetCurvesSplitWithOffsets(Curve cOrig, List<XYZ> splittingPoints, Element el)
		{
			if (cOrig is not Line)
			{
				return new List<Curve>() { cOrig };
			}

			// Projecting onto the line makes sure each cut point lies on the line, even when a
			// crossing point sits slightly off it.
			var originalCurveSplitCurveIntersectionPoints = splittingPoints.Select(p => ProjectionUtils.GetPointProjected(cOrig, p)).ToList();
			List<Curve> firstSplitting = CurveUtils.SplitCurve(cOrig, originalCurveSplitCurveIntersectionPoints);
			
			List<Curve> finalSplittingOffsettedFromPerpendicularSplittingPoint = new List<Curve>();
			
			foreach (var sc in firstSplitting) // sc - splitted curve
			{
				// A piece that runs along neither frame direction keeps an offset of 0, so it is
				// neither shortened nor dropped.
				double verticalOffsetFromPerpendicularCurveCrossingPoint = 0;

				if (sc.Direction().IsParallel(_fv.LeftToRight))
				{
					verticalOffsetFromPerpendicularCurveCrossingPoint += _currentConfig.GetOffset(NailingLineOffsetType.NLEndHorizontalAtSplit_Nr9);
				}
				else if (sc.Direction().IsParallel(_fv.BottomToTop))
				{
					verticalOffsetFromPerpendicularCurveCrossingPoint += _currentConfig.GetOffset(NailingLineOffsetType.NLEndVerticalAtSplit_Nr10);
				}



				var scStart = sc.EndPoint(0);
				var scEnd = sc.EndPoint(1);

				bool startIsStarthint = scStart.EqualsXYZ(cOrig.EndPoint(0));
				bool endIsStartOriginal = scEnd.EqualsXYZ(cOrig.EndPoint(0));
				bool startIsEndOriginal = scStart.EqualsXYZ(cOrig.EndPoint(1));
				bool endIsEndOriginal = scEnd.EqualsXYZ(cOrig.EndPoint(1));

				// Only an end that came from a cut is shortened. The outer ends of the original
				// line keep their position.
				if (!startIsStarthint && !startIsEndOriginal)
				{
					scStart += (scEnd - scStart).Normalize() * verticalOffsetFromPerpendicularCurveCrossingPoint;
				}

				if (!endIsStartOriginal && !endIsEndOriginal)
				{
					scEnd += (scStart - scEnd).Normalize() * verticalOffsetFromPerpendicularCurveCrossingPoint;
				}

				var scOffset = Line.CreateBound(scStart, scEnd);



				// The piece is kept only if its shortened length is greater than twice the offset,
				// even when only one end was cut. Example with offset 0.2: a piece of 1.0 cut at
				// both ends becomes 0.6, and 0.4 < 0.6, so it is kept. A piece of 0.5 cut at one
				// end becomes 0.3, and 0.4 < 0.3 is false, so it is dropped.
				if (DoubleUtilities.IsLessAndNotEqual(2 * verticalOffsetFromPerpendicularCurveCrossingPoint, scOffset.Length))
				{
					finalSplittingOffsettedFromPerpendicularSplittingPoint.Add(scOffset);
				}
			}

			return finalSplittingOffsettedFromPerpendicularSplittingPoint;
		}


		/// <summary>
		/// Sources that share this element's id are skipped. Each non-null crossing found against
		/// another source is added to the list, which is created on first use.
		/// </summary>
		private void SetPerpendicularIntersectionPoints(PartNailingSource partNailingSource, IEnumerable<PartNailingSource> otherNailingSources)
		{
			var otherSources = otherNailingSources.Where(x => x.Element.Id != partNailingSource.Element.Id);

			foreach (var otherNailingSource in otherSources)
			{
				XYZ intersectionPoint = GetPerpendicularJoinsForSplittingNL
				(
					partNailingSource, 
					otherNailingSource
				);
				
				if (intersectionPoint is not null)
				{
					if (partNailingSource.PerpendicularIntersectionPoints is null)
						partNailingSource.PerpendicularIntersectionPoints = new();
					
					partNailingSource.PerpendicularIntersectionPoints.Add(intersectionPoint);
				}
			}
		}

		/// <summary>
		/// Returns a cut point for the main source only when both element curves are perpendicular
		/// and each source has exactly two side planes facing the other's direction. The point must
		/// also lie on the main element line between its end planes. It must be at least the other
		/// beam's width from both main ends, and no further than the main beam's width from the
		/// other element segment. In every other case it returns null.
		/// </summary>
		private XYZ GetPerpendicularJoinsForSplittingNL(PartNailingSource mainPns, PartNailingSource otherPns)
		{
			if (
				// if cross they are 90 degree 
				mainPns.ElementCurve.Direction()
					.DotProduct(otherPns.ElementCurve.Direction())
					.IsZero()
			)
			{
				List<XYZ> assertionList = new List<XYZ>();
				
				// check by its own plane
				var mainPlanes = mainPns.BoundaryPlanes.AllPlanes
					.Where(x => x.Normal.IsParallel(otherPns.ElementCurve.Direction())).ToList();
				
				// These are the other beam's side planes. Their spacing, otherBoundariesDistance,
				// is the other beam's width.
				var otherPlanes = otherPns.BoundaryPlanes.AllPlanes
					.Where(x => x.Normal.IsParallel(mainPns.ElementCurve.Direction())).ToList();

				
				if (
					// supposing that we have at least two boundary planes
					// both on the same direction with main and other Nailing curve
					mainPlanes.Count == 2 && otherPlanes.Count == 2
				)
				{
					var mainBoundariesDistance = PlaneUtils.GetDistanceBetweenPlanes(mainPlanes[0], mainPlanes[1]);
					var otherBoundariesDistance = PlaneUtils.GetDistanceBetweenPlanes(otherPlanes[0], otherPlanes[1]);

					// Planes whose normals run along the other beam's own axis are its end planes.
					// Cutting its element line with them gives the segment mns0–mns1.
					var clippingOtherPlanes = otherPns.BoundaryPlanes.AllPlanes.Where(x => x.Normal.IsParallel(otherPns.ElementCurve.Direction())).ToList();
					
					
					var mns0 = IntersectionUtils.LinePlaneIntersection(clippingOtherPlanes[0], otherPns.ElementCurve as Line);
					var mns1 = IntersectionUtils.LinePlaneIntersection(clippingOtherPlanes[1], otherPns.ElementCurve as Line);
					
					var clippingMainPlanes = mainPns.BoundaryPlanes.AllPlanes.Where(x => x.Normal.IsParallel(mainPns.ElementCurve.Direction())).ToList();
					
					var mains0 = IntersectionUtils.LinePlaneIntersection(clippingMainPlanes[0], mainPns.ElementCurve as Line);
					var mains1 = IntersectionUtils.LinePlaneIntersection(clippingMainPlanes[1], mainPns.ElementCurve as Line);

					// The other element line meets the two main side planes. The mean of those
					// hits is where the other beam's axis crosses the main beam's centre. A
					// repeated hit is stored once.
					foreach (var mainPlane in mainPlanes)
					{
						var tempIntersection = IntersectionUtils.LinePlaneIntersection(mainPlane, otherPns.ElementCurve as Line);

						if (!assertionList.Any(p => p.EqualsXYZ(tempIntersection)))
						{
							assertionList.Add(tempIntersection);
						}
					}

					var splittingPoint = PointUtils.GetMeanPoint(assertionList);
					
					if (Line.CreateBound(mains0, mains1).Distance(splittingPoint).IsZero())
					{
						// checking if splitting crossing point belongs to mainCurve
						if (Math.Min(PointUtils.GetDistance(splittingPoint, mains0), PointUtils.GetDistance(splittingPoint, mains1)) < otherBoundariesDistance)
						{
							return null;
						}

						// checking if splitting crossing point belongs to otherCurve
						var verticalmns = Line.CreateBound(mns0, mns1);
						var checkvertrightPoints = verticalmns.Distance(splittingPoint);

						// The crossing must lie within the main beam's width of the other beam's
						// segment. Otherwise the beams do not actually meet there.
						if (checkvertrightPoints > mainBoundariesDistance)
						{
							return null;
						}

						return splittingPoint;
					}
				}
			}

			return null;
		}
		

		/// <summary>
		/// Handles every non-arc edge of the outer and inner profiles. It computes the inward
		/// vector and stores an inflated solid on the edge, then sends free side edges and edges
		/// joined to another part to their own handlers. Other edge types are skipped. After all
		/// edges, it applies the axis offset and then the end offsets. An exception in one edge
		/// skips only that edge.
		/// </summary>
		public List<PartNailingSource> CalculateNailingAlongPartEdges(List<PartNailingSource> partNailingSources, PartAnalysisInfo partInfo)
		{
			try
			{
				foreach (var partProfileModel in partInfo.GetOutterAndInnerModels())
				{
					foreach (var partEdge in partProfileModel.GetAllEdges())
					{
						if (
							partEdge.EdgeCurve is Arc
						)
						{
							continue;
						}

						try
						{
							XYZ vectorFromPartEdgeToInsidePart = VectorFromPartEdgeToInsidePart(partProfileModel, partEdge, partInfo.PartFrontFace);

							// The solid is kept on the edge object, because the free-edge handler
							// and DefinePushDirection read EdgeSolid later.
							partEdge.EdgeSolid = GetInflatedEdgeSolid(partEdge, vectorFromPartEdgeToInsidePart);

							if (partEdge.EdgeType == PartEdgeType.FreeSideEdge)
								CalculateNailingForFreeSidePartEdge(partNailingSources, partInfo, partEdge, vectorFromPartEdgeToInsidePart);
							else if (partEdge.EdgeType == PartEdgeType.SideEdgeJoinsWithOtherPart)
								CalculateNailingForJoinedPartEdge(partNailingSources, partInfo, partEdge, vectorFromPartEdgeToInsidePart);
						}
						catch (Exception)
						{
						}
					}
				}

				// The axis offset runs after the edge moves. It moves only curves that pass its
				// test against the element's ElementLcCurve.
				partNailingSources = ApplyNailingSourceAxisOffset(partInfo, partNailingSources);

				partNailingSources = ApplyEndOffsetsByPartEdge(partInfo, partNailingSources);
			}
			catch
			{
			}

			return partNailingSources;
		}

		/// <summary>
		/// Visits every edge, arcs included. It picks sources whose element runs out of the part at
		/// its start or end and is not parallel to that edge (tolerance .01). For each such end it
		/// gets a pair of values from UpdateLengtheningValues and adds the pairs component-wise. It
		/// passes the result to LengthenCurve for every nailing curve and copies each new curve
		/// into NailingCurvesOriginal.
		/// </summary>
		private List<PartNailingSource> ApplyEndOffsetsByPartEdge(PartAnalysisInfo partInfo, List<PartNailingSource> partNailingSources)
		{
			double nailingOffsetFromPartSplitLineNr5Horizontal = _currentConfig.GetOffset(NailingLineOffsetType.FromSplitingEdge_Nr5);
			double nailingOffsetFromPartSplitLineNr5Vertical = _currentConfig.GetOffset(NailingLineOffsetType.FromSplitingEdgeVertical_Nr5);
			
			foreach (var partProfileModel in partInfo.GetOutterAndInnerModels())
			{
				foreach (var partEdge in partProfileModel.GetAllEdges())
				{
					XYZ vectorFromPartEdgeToInsidePart = VectorFromPartEdgeToInsidePart(partProfileModel, partEdge, partInfo.PartFrontFace);
					
					var clippedNailingSourcesAlongUnderpartBeams = 
						partNailingSources
							.Select(n => new { nailingSource = n, startIsClippedToPart = !n.IsElementEndInPart(0), endIsClippedToPart = !n.IsElementEndInPart(1) })
							.Where(a => (a.startIsClippedToPart || a.endIsClippedToPart) && !CurveUtils.AreParallel(a.nailingSource.ElementCurve, partEdge.EdgeCurve, .01))
							.Select(a => new {startIsClippedToPart = a.startIsClippedToPart, endIsClippedToPart = a.endIsClippedToPart, nailingSource =  a.nailingSource});

					foreach (var clippedNailingSourceAlongUnderpartBeams in clippedNailingSourcesAlongUnderpartBeams)
					{
						try
						{
							(double start, double end) lengtheningValue = (0,0); //start\end are in respect with ns.NailingCurves[i]

							if (clippedNailingSourceAlongUnderpartBeams.startIsClippedToPart)
							{
								lengtheningValue = this.UpdateLengtheningValues
								(
									partEdge,
									partInfo, 
									vectorFromPartEdgeToInsidePart,
									clippedNailingSourceAlongUnderpartBeams.nailingSource, 
									0,
                                    nailingOffsetFromPartSplitLineNr5Horizontal,
                                    nailingOffsetFromPartSplitLineNr5Vertical
                                );
							}

							if (clippedNailingSourceAlongUnderpartBeams.endIsClippedToPart)
							{
								var endLengtheningValue = this.UpdateLengtheningValues
								(
									partEdge, 
									partInfo, 
									vectorFromPartEdgeToInsidePart, 
									clippedNailingSourceAlongUnderpartBeams.nailingSource, 
									1,
									nailingOffsetFromPartSplitLineNr5Horizontal,
									nailingOffsetFromPartSplitLineNr5Vertical
								);
								lengtheningValue = (lengtheningValue.start + endLengtheningValue.start, lengtheningValue.end + endLengtheningValue.end);
							}

							// Every curve of the source gets the same pair of values, and the
							// reference list is overwritten so later clipping uses the adjusted
							// ends.
							for (int i = 0; i < clippedNailingSourceAlongUnderpartBeams.nailingSource.NailingCurves.Count; i++)
							{
								clippedNailingSourceAlongUnderpartBeams.nailingSource.NailingCurves[i] =
									PartNailingSourceBuilder.LengthenCurve
									(
										clippedNailingSourceAlongUnderpartBeams.nailingSource.NailingCurves[i],
										lengtheningValue.start,
										lengtheningValue.end
									);

								clippedNailingSourceAlongUnderpartBeams.nailingSource.NailingCurvesOriginal[i] = clippedNailingSourceAlongUnderpartBeams.nailingSource.NailingCurves[i];
							}
						}
						catch
						{
						}
					}
				}
			}

			return partNailingSources;
		}

		/// <summary>
		/// Moves a curve sideways by the FromSelf_Nr3 offset when it passes the distance test
		/// against ElementLcCurve. The push is the curve's direction crossed with the profile
		/// normal, so it stays in the profile plane. Which side it goes to depends on the curve's
		/// direction.
		/// </summary>
		private List<PartNailingSource> ApplyNailingSourceAxisOffset(PartAnalysisInfo partInfo, List<PartNailingSource> partNailingSources)
		{
			var distance = _currentConfig.GetOffset(NailingLineOffsetType.FromSelf_Nr3);

			foreach (var ns in partNailingSources)
			{
				try
				{
					for (int i = 0; i < ns.NailingCurves.Count; i++)
					{
						if (CurveUtils.GetDistanceBetweenParallelLines(ns.ElementLcCurve, ns.NailingCurves[i]).IsDoublesEqual())
						{
							// pushVector is a vector perpendicular to one used for calculating of the part profile bbox projection
							var pushVec = VectorUtils.GetVectorOfCurve(ns.NailingCurves[i]).CrossProduct(partInfo.ProfileModel.Normal) * distance;
							MoveLineParallelToBeam(ns, i, pushVec, partInfo);
						}
					}
				}
				catch
				{
				}
			}

			return partNailingSources;
		}


		/// <summary>
		/// Projects the tested end of the first nailing curve onto the face plane. It returns (0,
		/// 0) unless that point lies on the edge projected onto the same plane. A free edge gives
		/// start = −Nr1 side offset. A joined edge gives start = −(horizontal Nr5). For edges of
		/// the EndLoopEdge position, end also comes from GetEndOffsetSideEdge. Any other edge type
		/// returns (0, 0).
		/// </summary>
		private (double start, double end) UpdateLengtheningValues
		(
			PartEdgeInfo partEdge, 
            PartAnalysisInfo partInfo, 
			XYZ edgeToPartVector,
            PartNailingSource nailingSource, 
			int endPoint,
			double nailingOffsetFromPartSplitLineNr5,
			double nailingOffsetFromPartSplitLineVerticalNr5
		)
		{
			double start = 0;
			double end = 0;

			var nailPointOnFacePlane = ProjectionUtils.PointProjectionOnPlane
			(
				partInfo.GetFacePlane(),
				nailingSource.NailingCurves.FirstOrDefault().GetEndPoint(endPoint)
			);

			if
			(
				!CurveUtils.IsPointOnCurve
				(
					ProjectionUtils.CurveProjectionOnPlane(partEdge.EdgeCurve, partInfo.GetFacePlane()), 
					nailPointOnFacePlane
				)
			)
			{
				return (0, 0);
			}

			if (partEdge.EdgeType == PartEdgeType.FreeSideEdge)
			{
				start = -GetAppropriateSideOffsetNr1
				(
					_fv,
					partEdge,
                    nailingSource, 
					_currentConfig, 
					edgeToPartVector
				);

				if (partEdge.EdgePositionByProfile == PartEdgePosition.EndLoopEdge)
				{
					end = GetEndOffsetSideEdge
						(
							nailingSource, 
							partInfo, 
							nailPointOnFacePlane, 
							nailingOffsetFromPartSplitLineNr5,
							nailingOffsetFromPartSplitLineVerticalNr5
						);
				}
			}
			else if (partEdge.EdgeType == PartEdgeType.SideEdgeJoinsWithOtherPart)
			{
				start = -nailingOffsetFromPartSplitLineNr5;

				if (partEdge.EdgePositionByProfile == PartEdgePosition.EndLoopEdge)
				{
					end = GetEndOffsetSideEdge
					(
						nailingSource, 
						partInfo, 
						nailPointOnFacePlane, 
						nailingOffsetFromPartSplitLineNr5,
						nailingOffsetFromPartSplitLineVerticalNr5
					);
				}
			}

			return (start, end);
		}

		/// <summary>
		/// Returns the negated Nr5 offset, vertical for curves that run BottomToTop and horizontal
		/// otherwise. This happens only when the point lies at least the source's Width away from
		/// the start of ElementCurveMoved projected onto the face. Otherwise it returns 0. Example
		/// with Width 0.15: a point 0.1 from that start gives 0.
		/// </summary>
		private double GetEndOffsetSideEdge
		(
			PartNailingSource nailingSource, 
			PartAnalysisInfo partInfo,
			XYZ point,
			double nailingOffsetFromPartSplitLineNr5,
			double nailingOffsetFromPartSplitLineVerticalNr5
		)
		{
			if
			(
				ProjectionUtils.CurveProjectionOnPlane
					(
						nailingSource.ElementCurveMoved, 
						partInfo.GetFacePlane()
					)
					.GetEndPoint(0)
					.DistanceTo(point)
					.IsMoreOrEqual(nailingSource.Width)
			)
			{
				return -GetAppropriateSideOffset
				(
					_fv,
					nailingSource.NailingCurves.FirstOrDefault(),
					nailingOffsetFromPartSplitLineNr5,
					nailingOffsetFromPartSplitLineVerticalNr5
				);
			}

			return 0;
		}




		/// <summary>
		/// Takes the sources whose element curve is parallel to this free edge and whose projection
		/// shares a span with the edge projection, nearest first. Three cases follow. If a parallel
		/// beam boundary lies on the edge, curves are placed at the Nr1 side offset from it. If the
		/// beam's parallel boundaries lie on both sides of the edge, curves are placed at the Nr6
		/// offset from the edge. If all boundaries lie inside the part and are close to the edge,
		/// curves are placed at the Nr6 offset from the beam's edge.
		/// </summary>
		private void CalculateNailingForFreeSidePartEdge
		(
			List<PartNailingSource> partNailingSources, 
			PartAnalysisInfo partInfo, 
			PartEdgeInfo partEdge, 
			XYZ vectorFromPartEdgeToInsidePart)
		{
			var clippedNailingSourcesAlongUnderpartBeams = partNailingSources
				.Where(nailingSource => CurveUtils.AreParallel(nailingSource.ElementCurve, partEdge.EdgeCurve, .01))
				.Select(nailingSource => new { nailingSource = nailingSource, edgeVector = VectorUtils.GetVectorOfCurve(partEdge.EdgeCurve) })
				.Select(a => new { nailingSource = a.nailingSource, edgeVector = a.edgeVector, beamOnPlane = ProjectionUtils.CurveProjectionOnPlane(partEdge.EdgeCurve, partInfo.GetFacePlane()) })
				.Select(a => new { nailingSource = a.nailingSource, edgeVector = a.edgeVector, beamOnPlane = a.beamOnPlane, edgeOnPlane = ProjectionUtils.CurveProjectionOnPlane(a.nailingSource.ElementCurve, partInfo.GetFacePlane()) })
				.Select(a => new { nailingSource = a.nailingSource, edgeVector = a.edgeVector, beamOnPlane = a.beamOnPlane, edgeOnPlane = a.edgeOnPlane, commonLine = LineUtils.GetCommonLine(a.edgeOnPlane as Line, CurveUtils.MakeCurveGoDirection(a.beamOnPlane, a.edgeVector) as Line, partInfo.ProfileModel.Normal, vectorFromPartEdgeToInsidePart, true) })
				.Where(a => a.commonLine is not null)
				.Select(a => new { a.nailingSource, a.edgeVector, a.beamOnPlane, a.edgeOnPlane, a.commonLine, distance = CurveUtils.GetDistanceBetweenParallelLines(a.edgeOnPlane, a.beamOnPlane) })
				.Select(a => new { a.nailingSource, distance = a.distance, edgeInfo = partEdge });


			foreach (var clipedNailingSources in clippedNailingSourcesAlongUnderpartBeams
						 .OrderBy(a => a.distance)
						 .Select(a => new { NailingSource = a.nailingSource, distanceFromPartEdgeToBeamEdge = a.distance, partEdge = a.edgeInfo }))
			{
				try
				{
					var pegb = clipedNailingSources.NailingSource.BoundaryCurves;

					if (
						pegb
							.Where(stryker => CurveUtils.AreParallel(stryker, partEdge.EdgeCurve, .01))
							.Select(beamsEdge => new {beamsEdge = beamsEdge, distance = CurveUtils.GetDistanceBetweenParallelLines
								(
									ProjectionUtils.CurveProjectionOnPlane(beamsEdge, partInfo.GetFacePlane()),
									ProjectionUtils.CurveProjectionOnPlane(partEdge.EdgeCurve, partInfo.GetFacePlane())
								)
							}).OrderBy(a => a.distance).Select(a => a.distance).FirstOrDefault().IsDoublesEqual()
					)
					{
						for (int nailingCurveIndex = 0; nailingCurveIndex < clipedNailingSources.NailingSource.NailingCurves.Count; nailingCurveIndex++)
						{
							// The target point lies inward from the edge start by the Nr1 side
							// offset. Each curve is pushed along the inward vector by the signed
							// distance between its projected start and that target.
							XYZ startPointCoords = partEdge.EdgeCurve.GetEndPoint(0) + vectorFromPartEdgeToInsidePart *
								GetAppropriateSideOffsetNr1(_fv, partEdge, clipedNailingSources.NailingSource, _currentConfig, vectorFromPartEdgeToInsidePart);

							startPointCoords = ProjectionUtils.PointProjectionOnPlane(partInfo.GetFacePlane(), startPointCoords);

							XYZ currentNailingStartOnPlane = ProjectionUtils.PointProjectionOnPlane
							(
								partInfo.GetFacePlane(),
								clipedNailingSources.NailingSource.NailingCurves[nailingCurveIndex].GetEndPoint(0)
							);
							
							var pushVec = vectorFromPartEdgeToInsidePart * PointUtils.GetDistanceInVerctorWithSign
							(
								currentNailingStartOnPlane, 
								startPointCoords,
								vectorFromPartEdgeToInsidePart
							);

							MoveLineParallelToBeam(clipedNailingSources.NailingSource, nailingCurveIndex, pushVec, partInfo);
							clipedNailingSources.NailingSource.EdgeInfo = partEdge;
						}
					}
					else
					{
						// Gives each parallel beam boundary a signed distance from the part edge,
						// measured along the inward vector. A negative value means the boundary
						// lies outside the part and a positive value means it lies inside.
						var defPeedgeToNailingCurveRelationship = pegb
							.Where(stryker => CurveUtils.AreParallel(stryker, partEdge.EdgeCurve, .01))
							.Select(beamsEdge => new { beamsEdge = beamsEdge, partEdgeOnPlane = ProjectionUtils.CurveProjectionOnPlane(partEdge.EdgeCurve, partInfo.GetFacePlane())})
							.Select(a => new { beamsEdge = a.beamsEdge, beamsEdgeOnPlane = ProjectionUtils.CurveProjectionOnPlane(a.beamsEdge, partInfo.GetFacePlane()), partEdgeOnPlane =  a.partEdgeOnPlane })
							.Select(roseWood => new { beamsEdgeOnPlane = roseWood.beamsEdgeOnPlane, partEdgeOnPlane = roseWood.partEdgeOnPlane, distanceFromPartEdgeToBeamEdge = CurveUtils.GetDistanceBetweenParallelLinesWithSign(roseWood.beamsEdgeOnPlane, roseWood.partEdgeOnPlane, vectorFromPartEdgeToInsidePart) })
							.OrderBy(a => a.distanceFromPartEdgeToBeamEdge)
							.Select(a => new { distanceFromPartEdgeToBeamEdge = a.distanceFromPartEdgeToBeamEdge, partEdgeOnPlane = a.partEdgeOnPlane, beamsEdgeOnPlane = a.beamsEdgeOnPlane})
							.Select(qwerty => new { DistanceFromPartEdgeToBeamEdge = qwerty.distanceFromPartEdgeToBeamEdge, partEdgeOnPlane = qwerty.partEdgeOnPlane, beamsEdgeOnPlane = qwerty.beamsEdgeOnPlane});


						var negativeDistances = defPeedgeToNailingCurveRelationship.Any(z => z.DistanceFromPartEdgeToBeamEdge < 0);
						var positiveDistances = defPeedgeToNailingCurveRelationship.Any(z => z.DistanceFromPartEdgeToBeamEdge > 0);
						var positiveOnlyDistances = defPeedgeToNailingCurveRelationship.All(z => z.DistanceFromPartEdgeToBeamEdge > 0);

						var projOffset = GetAppropriateSideOffsetNr6(partEdge.EdgeCurve, clipedNailingSources.NailingSource, vectorFromPartEdgeToInsidePart);

						// Mixed signs mean the beam straddles the part edge. The longest inside
						// boundary is used, and among equal lengths the nearest. Curves are moved
						// only when that boundary is further in than projOffset.
						if (negativeDistances && positiveDistances)
						{
							var minConsideredDistance = defPeedgeToNailingCurveRelationship.Where(z => z.DistanceFromPartEdgeToBeamEdge > 0).OrderByDescending(e => e.beamsEdgeOnPlane.ApproximateLength).ThenBy(e => e.DistanceFromPartEdgeToBeamEdge).FirstOrDefault(z => z.DistanceFromPartEdgeToBeamEdge > 0);

							if (minConsideredDistance.DistanceFromPartEdgeToBeamEdge > projOffset)
							{
								// When some nailing curve has a segment inside the edge's inflated
								// solid, every curve is moved to projOffset inward from the edge.
								// Curves that DefinePushDirection gives a zero vector are left
								// where they are.
								if (clipedNailingSources.NailingSource.NailingCurves.Any(c => SolidExtensions.TrimCurveBySolid(partEdge.EdgeSolid, c, SolidCurveIntersectionMode.CurveSegmentsInside).Count > 0))
								{
									for (int nailingCurveIndex = 0; nailingCurveIndex < clipedNailingSources.NailingSource.NailingCurves.Count; nailingCurveIndex++)
									{
										var pushDirection = DefinePushDirection(partEdge, clipedNailingSources.NailingSource.NailingCurves[nailingCurveIndex], vectorFromPartEdgeToInsidePart);
										if (!pushDirection.IsZeroLength())
										{
											XYZ startPointCoords = partEdge.EdgeCurve.GetEndPoint(0) + pushDirection * projOffset;
											startPointCoords = ProjectionUtils.PointProjectionOnPlane(partInfo.GetFacePlane(), startPointCoords);

											XYZ currentNailingStartOnPlane = ProjectionUtils.PointProjectionOnPlane(partInfo.GetFacePlane(), clipedNailingSources.NailingSource.NailingCurves[nailingCurveIndex].GetEndPoint(0));

											var pushVec = pushDirection * PointUtils.GetDistanceInVerctorWithSign(currentNailingStartOnPlane, startPointCoords, pushDirection);

											MoveLineParallelToBeam(clipedNailingSources.NailingSource, nailingCurveIndex, pushVec, partInfo);
											clipedNailingSources.NailingSource.EdgeInfo = partEdge;
										}
									}
								}
								// else <- we are going to move part of the line until it will fit the condition with the partEdgeProjection and projOffset
								else if (partEdge.EdgeSolid is not null)
								{
									// When no curve reaches the edge solid, the element curve
									// clipped to that solid is added as a new first curve, with a
									// clone at index 0 of the reference list. It is then moved to
									// projOffset inward, so the two lists stay paired by index.
									var clp = clipedNailingSources.NailingSource.ClipElementCurveToSolids(partEdge.EdgeSolid);

									if (clp is not null)
									{
										XYZ startPointCoords = partEdge.EdgeCurve.GetEndPoint(0) + vectorFromPartEdgeToInsidePart * projOffset;
										startPointCoords = ProjectionUtils.PointProjectionOnPlane(partInfo.GetFacePlane(), startPointCoords);

										XYZ currentNailingStartOnPlane = ProjectionUtils.PointProjectionOnPlane(partInfo.GetFacePlane(), clp.GetEndPoint(0));
										
										var pushVec = vectorFromPartEdgeToInsidePart * PointUtils.GetDistanceInVerctorWithSign
										 (
										 	currentNailingStartOnPlane,
										 	startPointCoords,
										 	vectorFromPartEdgeToInsidePart
										 );

										clipedNailingSources.NailingSource.NailingCurves.Insert(0, clp);
										clipedNailingSources.NailingSource.NailingCurvesOriginal.Insert(0, clp.Clone());
										MoveLineParallelToBeam(clipedNailingSources.NailingSource, 0, pushVec, partInfo);
										clipedNailingSources.NailingSource.EdgeInfo = partEdge;
									}
								}
							}
						}
						else if (positiveOnlyDistances && clipedNailingSources.NailingSource.IsInLeftRightBoundaries(partEdge.EdgeCurve.MiddlePoint()))
						{
							// Every boundary lies inside and the edge midpoint is within the
							// source's left-right boundaries. The nearest boundary is then used.
							// Example: if projOffset is 0.03 and the boundary is 0.01 inside, the
							// curves go 0.03 inward from that beam edge. A boundary 0.05 inside is
							// left alone.
							var dpenrs = defPeedgeToNailingCurveRelationship.First();

							if (DoubleUtilities.IsLessOrEqual(dpenrs.DistanceFromPartEdgeToBeamEdge, projOffset))
							{
								for (int nailingCurveIndex = 0; nailingCurveIndex < clipedNailingSources.NailingSource.NailingCurves.Count; nailingCurveIndex++)
								{
									XYZ startPointCoords = dpenrs.beamsEdgeOnPlane.GetEndPoint(0) + vectorFromPartEdgeToInsidePart * projOffset;

									XYZ currentNailingStartOnPlane = ProjectionUtils.PointProjectionOnPlane
									(
										partInfo.GetFacePlane(),
										clipedNailingSources.NailingSource.NailingCurves[nailingCurveIndex].GetEndPoint(0)
									);
									var pushVec = vectorFromPartEdgeToInsidePart * PointUtils.GetDistanceInVerctorWithSign(currentNailingStartOnPlane, startPointCoords, vectorFromPartEdgeToInsidePart);

									MoveLineParallelToBeam(clipedNailingSources.NailingSource, nailingCurveIndex, pushVec, partInfo);
									clipedNailingSources.NailingSource.EdgeInfo = partEdge;
								}
							}
						}
					}
				}
				catch (Exception)
				{
				}
			}
		}
		

		/// <summary>
		/// Gives a zero vector for an inner-loop edge, meaning an opening, when the nailing curve
		/// is not inside that edge's solid, and the caller skips that curve. In every other case
		/// the inward vector is used.
		/// </summary>
		private XYZ DefinePushDirection(PartEdgeInfo partEdge, Curve nailingCurve, XYZ vectorFromPartEdgeToInsidePart)
		{
			if
			(
				partEdge.EdgePositionByProfile == PartEdgePosition.InnerLoopEdge 
				&& 
				!partEdge.EdgeSolid.IsCurveInsideSolid(nailingCurve)
			)
			{
				return XYZ.Zero;
			}

			return vectorFromPartEdgeToInsidePart;
		}



		/// <summary>
		/// Uses the same source selection as the free-edge handler. If the part edge passes through
		/// the beam's inflated solid, each nailing curve is projected onto the edge line made
		/// unbound, and the source counts as cut. Cut sources, or sources whose element lies on the
		/// edge, are moved inward by the Nr2 offset. Cut sources on Left or Bottom edges are also
		/// staggered when StaggerOffsetAtSplit is non-zero.
		/// </summary>
		private void CalculateNailingForJoinedPartEdge
		(
			List<PartNailingSource> partNailingSources, 
			PartAnalysisInfo partInfo, 
			PartEdgeInfo partEdge,
			XYZ vectorFromPartEdgeToInsidePart)
		{
			var stagerOffset = _currentConfig.GetOffset(NailingLineOffsetType.StaggerOffsetAtSplit);
			var stagerOffsetHorizontalForSplittedParts = 0d;
			var stagerOffsetVerticalForSplittedParts = 0d;
			var needToStagger = !DoubleUtilities.IsZero(stagerOffset) && (partEdge.Position == EdgePosition.Left || partEdge.Position == EdgePosition.Bottom);

			if (needToStagger)
			{
				// The stagger is reduced by the Nr5 offset of the same orientation. Example: with
				// a stagger of 0.1 and a vertical Nr5 of 0.04, each curve start on a Left edge
				// moves 0.06 toward its end.
				stagerOffsetHorizontalForSplittedParts = stagerOffset - _currentConfig.GetOffset(NailingLineOffsetType.FromSplitingEdge_Nr5);
				stagerOffsetVerticalForSplittedParts = stagerOffset - _currentConfig.GetOffset(NailingLineOffsetType.FromSplitingEdgeVertical_Nr5);
			}
			
			var clippedNailingSourcesAlongUnderpartBeams = partNailingSources
				.Where(nailingSource => CurveUtils.AreParallel(nailingSource.ElementCurve, partEdge.EdgeCurve, .01))
				.Select(nailingSource => new { nailingSource = nailingSource, edgeVector = VectorUtils.GetVectorOfCurve(partEdge.EdgeCurve) })
				.Select(a => new { nailingSource = a.nailingSource, edgeVector = a.edgeVector, beamOnPlane = ProjectionUtils.CurveProjectionOnPlane(partEdge.EdgeCurve, partInfo.GetFacePlane()) })
				.Select(a => new { nailingSource = a.nailingSource, edgeVector = a.edgeVector, beamOnPlane = a.beamOnPlane, edgeOnPlane = ProjectionUtils.CurveProjectionOnPlane(a.nailingSource.ElementCurve, partInfo.GetFacePlane()) })
				.Select(a => new { nailingSource = a.nailingSource, edgeVector = a.edgeVector, beamOnPlane = a.beamOnPlane, edgeOnPlane = a.edgeOnPlane, commonLine = LineUtils.GetCommonLine(a.edgeOnPlane as Line, CurveUtils.MakeCurveGoDirection(a.beamOnPlane, a.edgeVector) as Line, partInfo.ProfileModel.Normal, vectorFromPartEdgeToInsidePart, true) })
				.Where(a => a.commonLine is not null)
				.Select(a => new { a.nailingSource, a.edgeVector, a.beamOnPlane, a.edgeOnPlane, a.commonLine, distance = CurveUtils.GetDistanceBetweenParallelLines(a.edgeOnPlane, a.beamOnPlane) })
				.Select(a => new { nailingSource = a.nailingSource, distance = a.distance, partEdge = partEdge });

			foreach (var clippedNailingSourceAlongUnderpartBeams in clippedNailingSourcesAlongUnderpartBeams
						 .OrderBy(a => a.distance)
						 .Select(a => new { nailingSource = a.nailingSource, distanceFromEdge = a.distance, partEdge = a.partEdge }))
			{
				if (clippedNailingSourceAlongUnderpartBeams is not null)
				{
					bool wasCut = false;
					if (
						!CollectionUtils.IsNullOrEmptyIList(
							clippedNailingSourceAlongUnderpartBeams.nailingSource.InflatedBeamSolid.TrimCurvesBySolid
							(
								new List<Curve>() { partEdge.EdgeCurve }, 
								SolidCurveIntersectionMode.CurveSegmentsInside
							) 
						)
					)
					{
						// unbound line to trim crossing nl
						var unboundedEdgeCurve = partEdge.EdgeCurve.Clone();
						unboundedEdgeCurve.MakeUnbound();

						List<Curve> curvesTransformed = new List<Curve>();
						foreach (var bc in clippedNailingSourceAlongUnderpartBeams.nailingSource.NailingCurves)
						{
							// Projecting onto the unbounded edge line places the curve on the
							// split line itself. The Nr2 move below then shifts it into the part.
							var curveTrimmedByPartSplit = ProjectionUtils.LineProjectationOnLine(bc, unboundedEdgeCurve);
							if (bc is not null)
							{
								curvesTransformed.Add(curveTrimmedByPartSplit);
							}
						}

						if (!CollectionUtils.IsNullOrEmptyIList(curvesTransformed))
						{
							clippedNailingSourceAlongUnderpartBeams.nailingSource.NailingCurves = curvesTransformed;
							wasCut = true;
						}
					}
					
					if (clippedNailingSourceAlongUnderpartBeams.distanceFromEdge.IsDoublesEqual() | wasCut)
					{
						for (int i = 0; i < clippedNailingSourceAlongUnderpartBeams.nailingSource.NailingCurves.Count; i++)
						{
							double finalMoveFromEdgeParallelOffset = GetAppropriateSideOffsetNr2(partEdge.EdgeCurve, clippedNailingSourceAlongUnderpartBeams.nailingSource, vectorFromPartEdgeToInsidePart);
							var pushVec = vectorFromPartEdgeToInsidePart * finalMoveFromEdgeParallelOffset;

							MoveLineParallelToBeam(clippedNailingSourceAlongUnderpartBeams.nailingSource, i, pushVec, partInfo);
							clippedNailingSourceAlongUnderpartBeams.nailingSource.EdgeInfo = partEdge;
						}
					}
					
					if (needToStagger && wasCut)
					{
						for (int i = 0; i < clippedNailingSourceAlongUnderpartBeams.nailingSource.NailingCurves.Count; i++)
						{
							Curve splitCurve = clippedNailingSourceAlongUnderpartBeams.nailingSource.NailingCurves[i];

							XYZ splitStart = splitCurve.GetEndPoint(0);
							XYZ splitEnd = splitCurve.GetEndPoint(1);

							double splittedPartOffsetFromSplitLine = stagerOffset;
							
							if (partEdge.Position == EdgePosition.Left)
							{
								splittedPartOffsetFromSplitLine = stagerOffsetVerticalForSplittedParts;
							}
							else if (partEdge.Position == EdgePosition.Bottom)
							{
								splittedPartOffsetFromSplitLine = stagerOffsetHorizontalForSplittedParts;
							}

							// Only the start is shifted, along the curve toward its end. The end
							// stays where it is.
							XYZ updatedSplitStart = splitStart + (splitEnd - splitStart).Normalize() * splittedPartOffsetFromSplitLine;
							clippedNailingSourceAlongUnderpartBeams.nailingSource.NailingCurves[i] = Line.CreateBound(updatedSplitStart, splitEnd);

						}
					}

				}
			}
		}

		private double GetAppropriateSideOffsetNr2(Curve edgeCurve, PartNailingSource nailingSource, XYZ vectorFromPartEdgeToInsidePart)
		{
			return GetAppropriateSideOffsetByNailingLinePositionOrOffset(
				NailingLineOffsetType.FromParallelSplitEdge_Nr2,
				edgeCurve,
				nailingSource,
				vectorFromPartEdgeToInsidePart);
		}

		private double GetAppropriateSideOffsetNr6(Curve edgeCurve, PartNailingSource nailingSource, XYZ vectorFromPartEdgeToInsidePart)
		{
			return GetAppropriateSideOffsetByNailingLinePositionOrOffset(
				NailingLineOffsetType.MinimalFromSideEdge_Nr6,
				edgeCurve,
				nailingSource,
				vectorFromPartEdgeToInsidePart);
		}
		/// <summary>
		/// Returns the configured offset for the rule when its position is FromWallAxe or when the
		/// source has no side plane in the inward direction. Otherwise it returns half the distance
		/// from that side plane to the curve midpoint. Example: a side plane 0.09 from the midpoint
		/// gives 0.045.
		/// </summary>
		private double GetAppropriateSideOffsetByNailingLinePositionOrOffset(
			NailingLineOffsetType rule,
			Curve curve, 
			PartNailingSource nailingSource, 
			XYZ vectorFromPartEdgeToInsidePart)
		{
			var defauldOffset = _currentConfig.GetOffset(rule);
			var positionValue = _currentConfig.GetNailingLinePosition(rule);

			var right_or_left_orth_plane = nailingSource.GetSidePlaneByVector(vectorFromPartEdgeToInsidePart);

			if (positionValue == NailingLinePosition.FromWallAxe || right_or_left_orth_plane is null)
				return defauldOffset;
			else
				return  right_or_left_orth_plane.DistanceTo(curve.MiddlePoint()) / 2;
		}
		




		/// <summary>
		/// Orders the results by each profile's BottomLeftPoint, using a comparer built from
		/// LeftToRight and BottomToTop. If ordering throws, the list is returned in its input
		/// order.
		/// </summary>
		public static List<PartNailingInfo> SortByPartBottomLeftPoint(FrameVectors fv, List<PartNailingInfo> partNailingInfos)
		{
			try
			{
				var comparerByLeftBottomPoint = new XYZ_ByMultipleDirectionComparer(fv.LeftToRight, fv.BottomToTop);
				partNailingInfos = partNailingInfos.OrderBy
						(x => x.PartInfo.ProfileModel.BottomLeftPoint, comparerByLeftBottomPoint)
					.ToList();
			}
			catch
			{
			}

			return partNailingInfos;
		}

		/// <summary>
		/// Replaces every nailing curve with its projection onto the part's face plane, in place.
		/// NailingCurvesOriginal is not projected.
		/// </summary>
		public static List<PartNailingSource> ProjectOnPartFrontFace(List<PartNailingSource> partNailingSources, PartAnalysisInfo partInfo)
		{
			for (int i = 0; i < partNailingSources.Count; i++)
			{
				for (int y = 0; y < partNailingSources[i].NailingCurves.Count; y++)
				{
					partNailingSources[i].NailingCurves[y] = ProjectionUtils
						.CurveProjectionOnPlane(partNailingSources[i].NailingCurves[y], partInfo.GetFacePlane());
				}
			}

			return partNailingSources;
		}





		/// <summary>
		/// Offsets the edge one internal unit inward and one outward, reversing the outward copy.
		/// Two connector lines join them into a closed four-curve loop. The loop becomes a solid of
		/// depth 1 along _extrusionDir, a band two units wide centred on the edge.
		/// </summary>
		private Solid GetInflatedEdgeSolid(PartEdgeInfo partEdge, XYZ vectorFrompartEdgeToInsidePart)
		{
			List<Curve> edgeContourLoop = new List<Curve>();

			Curve startTr = partEdge.EdgeCurve.Clone()
				.CreateTransformed(Transform.CreateTranslation(vectorFrompartEdgeToInsidePart * 1));
			Curve endTr = partEdge.EdgeCurve.Clone()
				.CreateTransformed(Transform.CreateTranslation(vectorFrompartEdgeToInsidePart.Negate() * 1))
				.CreateReversed();

			edgeContourLoop.Add(startTr);
			edgeContourLoop.Add(startTr.EndPoint(1).NewLine(endTr.EndPoint(0), true));
			edgeContourLoop.Add(endTr);
			edgeContourLoop.Add(endTr.EndPoint(1).NewLine(startTr.EndPoint(0), true));

			return edgeContourLoop.GetSolid(1, _extrusionDir);
		}

		/// <summary>
		/// Moves curve i by pushVec and clips it with ClipToSolids against the reference curve at
		/// the same index. Only a move of index 0 also carries ElementCurveMoved along, which
		/// GetEndOffsetSideEdge later measures from. If anything throws, the curve keeps its
		/// previous geometry.
		/// </summary>
		private PartNailingSource MoveLineParallelToBeam
		(
			PartNailingSource nailingSource, 
			int i, 
			XYZ pushVec, 
			PartAnalysisInfo partInfo
		)
		{
			try
			{
				var movedCurve = LineUtils.MoveLine(nailingSource.NailingCurves[i] as Line, pushVec) as Curve;
				var clippedCurve =
					nailingSource.ClipToSolids
					(
						movedCurve, 
						nailingSource.NailingCurvesOriginal[i], 
						partInfo
					);
				if (i == 0)
					nailingSource.ElementCurveMoved = LineUtils.MoveLine(nailingSource.ElementCurveMoved as Line, pushVec);
				nailingSource.NailingCurves[i] = clippedCurve;
			}
			catch
			{
			}

			return nailingSource;
		}



		/// <summary>
		/// Trims curves whose element has an end inside the part, by FromSelfEnd_Nr4Studs for
		/// elements that BeamAutoParameterFiller treats as studs and by FromSelfEnd_Nr4 otherwise.
		/// Two candidates are made. One is the current curve with negated offsets. The other is the
		/// reference curve projected onto the current curve's unbounded line, then given the same
		/// offsets. Perpendicular splitting runs afterwards, on the trimmed curves.
		/// </summary>
		private List<PartNailingSource> CalculateFinalNailingCurves(List<PartNailingSource> partNailingSources,
			CurrentCncNailingConfiguration currentConfig
		)
		{
			var defaultWallSideNailingToStudEndOffset = currentConfig.GetOffset(NailingLineOffsetType.FromSelfEnd_Nr4);
			var defaultStudNailingToStudEndOffset = currentConfig.GetOffset(NailingLineOffsetType.FromSelfEnd_Nr4Studs);
			
			foreach (var nailingSource in partNailingSources)
			{
				try
				{
					for (int i = 0; i < nailingSource.NailingCurves.Count; i++)
					{
                        // These values depend only on the element, so each curve of the source
                        // gets the same start and end offsets.
                        var isStartInWall = nailingSource.IsElementEndInPart(0);
                        var isEndInWall = nailingSource.IsElementEndInPart(1);
						
						if (isStartInWall | isEndInWall)
                        {
                            var defaultOffset = BeamAutoParameterFiller.IsStudByContainsOrEmptyUsage(nailingSource.Element) ? defaultStudNailingToStudEndOffset : defaultWallSideNailingToStudEndOffset;
                            var startOffset = isStartInWall ? -defaultOffset : -0;
                            var endOffset = isEndInWall ? -defaultOffset : -0;

                            var unstestedGarbage = PartNailingSourceBuilder.LengthenCurve
                            (
                                nailingSource.NailingCurves[i], 
                                startOffset, 
                                endOffset
                            );

                            var unstypedShit = PartNailingSourceBuilder.LengthenCurve
                            (
                                ProjectionUtils.LineProjectationOnLine
                                (
                                    nailingSource.NailingCurvesOriginal[i], 
                                    LineUtils.MakeLineUnbound(nailingSource.NailingCurves[i] as Line) as Curve
                                ), 
                                startOffset, 
                                endOffset
                            );

							// An offset end whose current point no longer matches the reference
							// point takes the projected-reference candidate. The trim is then
							// measured from the reference end carried onto the current line. Other
							// ends take the current candidate.
							XYZ start = (!DoubleUtilities.IsZero(startOffset) && !nailingSource.NailingCurvesOriginal[i].EndPoint(0).Equals(nailingSource.NailingCurves[i].EndPoint(0)))
								? unstypedShit.EndPoint(0)
								: unstestedGarbage .EndPoint(0);

							XYZ end = (!DoubleUtilities.IsZero(endOffset) && !nailingSource.NailingCurvesOriginal[i].EndPoint(1).Equals(nailingSource.NailingCurves[i].EndPoint(1)))
								? unstypedShit.EndPoint(1)
								: unstestedGarbage.EndPoint(1);
                            
                            nailingSource.NailingCurves[i] = Line.CreateBound(start,end);
                        }
					}
				}
				catch
				{
				}
			}
			
			partNailingSources = this.CalculatePerpendicularSplits(partNailingSources);

			return partNailingSources;
		}




		/// <summary>
		/// The default is half the distance from the inward side plane to the edge midpoint, or 0
		/// when no such plane exists. Edges running BottomToTop in either sense use the Nr1
		/// Left/Right rules, chosen by edge position. Other edges use Top/Bottom. A rule gives its
		/// configured offset when its position is FromWallAxe or no side plane exists. Example: a
		/// vertical edge with Position Top always gets the default.
		/// </summary>
		public static double GetAppropriateSideOffsetNr1(
			FrameVectors fv,
			PartEdgeInfo partEdge,
            PartNailingSource nailingSource, 
			CurrentCncNailingConfiguration currentConfig, 
			XYZ vectorFromPartEdgeToInsidePart)
		{
			var curve = partEdge.EdgeCurve;
			
			var right_or_left_orth_plane =
				nailingSource.GetSidePlaneByVector(vectorFromPartEdgeToInsidePart);

			double actualOffset = 0;

			if (right_or_left_orth_plane is not null)
				actualOffset =
					(right_or_left_orth_plane.DistanceTo(curve.MiddlePoint())) / 2;

			var positionValueLeft = currentConfig.GetNailingLinePosition(NailingLineOffsetType.FromSideEdge_Nr1_Left);
			var positionValueRight = currentConfig.GetNailingLinePosition(NailingLineOffsetType.FromSideEdge_Nr1_Right);

			if (curve.Direction().AreEqualInAnyDirection(fv.BottomToTop))
			{
				// vertical curve with offsets Nr1 Left and Right

				if (partEdge.Position == EdgePosition.Left)
				{
					if 
					(
						positionValueLeft == NailingLinePosition.FromWallAxe ||
						right_or_left_orth_plane is null
					)
					{
						return currentConfig.GetOffset(NailingLineOffsetType.FromSideEdge_Nr1_Left);
					}
				}

				if (partEdge.Position == EdgePosition.Right)
				{
					if
					(
						positionValueRight == NailingLinePosition.FromWallAxe ||
						right_or_left_orth_plane is null
					)
					{
						return currentConfig.GetOffset(NailingLineOffsetType.FromSideEdge_Nr1_Right);
					}
				}

				return actualOffset;
			}

			// horizontal curve with offsets Nr1 Top and Bottom
			
			var positionValueTop = currentConfig.GetNailingLinePosition(NailingLineOffsetType.FromSideEdge_Nr1_Top);
			var positionValueBottom = currentConfig.GetNailingLinePosition(NailingLineOffsetType.FromSideEdge_Nr1_Bottom);
			
			if (partEdge.Position == EdgePosition.Top)
			{
				if 
				(
					positionValueTop == NailingLinePosition.FromWallAxe ||
					right_or_left_orth_plane is null
				)
				{
					return currentConfig.GetOffset(NailingLineOffsetType.FromSideEdge_Nr1_Top);
				}
			}

			if (partEdge.Position == EdgePosition.Bottom)
			{
				if
				(
					positionValueBottom == NailingLinePosition.FromWallAxe ||
					right_or_left_orth_plane is null
				)
				{
					return currentConfig.GetOffset(NailingLineOffsetType.FromSideEdge_Nr1_Bottom);
				}
			}

			return actualOffset;
		}

		/// <summary>
		/// Returns the vertical value for curves running BottomToTop in either sense and the
		/// horizontal value for every other curve.
		/// </summary>
		public static double GetAppropriateSideOffset(
			FrameVectors fv,
			Curve curve,
			double horizontalOffset,
			double verticalOffset)
		{
			if (curve.Direction().AreEqualInAnyDirection(fv.BottomToTop))
			{
				return verticalOffset;
			}

			return horizontalOffset;
		}

		/// <summary>
		/// Starts from the edge direction crossed with the profile normal. It samples the edge at
		/// normalized parameters 0.25, 0.5 and 0.75 and steps .003 along that vector from each
		/// sample. If any stepped point lies on the profile face, the vector is kept. Otherwise, or
		/// if sampling throws, it is reversed.
		/// </summary>
		public static XYZ VectorFromPartEdgeToInsidePart(
			PartProfileModel profileModel,
			PartEdgeInfo partEdge, 
			Face profileFace,
			Document doc = null)
		{
			var vectorFrompartEdgeToInsidePart
				= VectorUtils.GetVectorOfCurve(partEdge.EdgeCurve).CrossProduct(profileModel.Normal);

			var needToRevert = true;

			try
			{
				for (int i = 1; i < 4; i++)
				{
					var qqq = partEdge.EdgeCurve.Evaluate(0.25 * i, true);
					
					if (qqq is not null)
					{
						var vvv = qqq + vectorFrompartEdgeToInsidePart * .003;

						if (profileFace.IsOnFace(vvv))
						{
							needToRevert = false;

							break;
						}
					}
				}
			}
			catch
			{
			}

			if (needToRevert)
				vectorFrompartEdgeToInsidePart = vectorFrompartEdgeToInsidePart.Negate();

			return vectorFrompartEdgeToInsidePart;
		}
	}
}
