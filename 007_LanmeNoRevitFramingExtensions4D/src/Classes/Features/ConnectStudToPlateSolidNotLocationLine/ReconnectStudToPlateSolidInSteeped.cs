/*
 * Shortens wall studs so each one stops where it meets the solid of a bottom or top plate other
 * than its own. For every plate segment with a connected element, a curve is taken from that
 * element's solid and pushed onto the frame's datum plane. Each stud beam's location line is
 * pushed onto the same plane and intersected with these curves. The highest bottom hit and the
 * lowest top hit each give a plane that the stud's actual location line is trimmed to. Nothing
 * runs unless the tool settings enable it.
 */
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Features.ConnectStudToPlateSolidNotLocationLine
{
	public class ReconnectStudToPlateSolidInSteeped
	{
		readonly WallFramingManager _frameManager;

		public ReconnectStudToPlateSolidInSteeped(WallFramingManager frameManager)
		{
			_frameManager = frameManager;
		}

		/// <summary>
		/// Any exception ends the whole pass and is discarded, and beams trimmed before it keep
		/// their new location curves.
		/// </summary>
		public void Reconnect()
		{
			try
			{
				if (_frameManager.Frame.CommonWallFrameInfo.ToolsSettings.ReintersectStudsWithPlatesSolids)
				{
					var solidLengthenedBottomSegments = GetSolidLengthenedSegments(_frameManager.Frame.GetBottomPlateSegments(true));
					var solidLengthenedTopSegments = GetSolidLengthenedSegments(_frameManager.Frame.GetTopPlateSegments(), StudType.TopStud);

					foreach (var studSegment in _frameManager.Frame.GetStudSegments())
					{
						foreach (FamilyInstance studBeam in studSegment.GetAllBeams(_frameManager.FrameHost.Document))
						{
							var studLcLine = LocationUtils.GetLocationCurveLine(studBeam);					
							// Projection puts the stud and plate curves in one plane for
							// intersecting, while Trim still receives the unprojected line.
							var studLcLineOnFramePlane = _frameManager.DatumPlane.PushCurveOnPlane(studLcLine) as Line;

							var pairFromBottomPlate = GetHigherIntersectedBottomPlate(solidLengthenedBottomSegments, studLcLineOnFramePlane, studSegment, studBeam, studLcLineOnFramePlane);
							if (pairFromBottomPlate != null)
							{
								// The trim plane passes through the hit point and contains the
								// plate direction and the frame normal; its normal is negated here
								// but not in the top plate case below.
								Plane reconnectToPlane = Plane.CreateByNormalAndOrigin(pairFromBottomPlate.SolidLengthenedSegment.PlateSegment.ProfileCurve.GetVector().CrossProduct(_frameManager.FrameHost.Fv.Normal).Negate(), pairFromBottomPlate.Intersection);
								Trim(studLcLine, reconnectToPlane, studBeam);
							}
							var pairFromTopPlate = GetLowerIntersectedTopPlate(solidLengthenedTopSegments, studLcLineOnFramePlane, studSegment, studBeam, studLcLineOnFramePlane);
							if (pairFromTopPlate != null)
							{
								Plane reconnectToPlane = Plane.CreateByNormalAndOrigin(pairFromTopPlate.SolidLengthenedSegment.PlateSegment.ProfileCurve.GetVector().CrossProduct(_frameManager.FrameHost.Fv.Normal), pairFromTopPlate.Intersection);
								Trim(studLcLine, reconnectToPlane, studBeam);
							}					
						}
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// The location is written only when the trimmed line differs from the current one, so a
		/// stud that already ends at the plane is left as it is.
		/// </summary>
		static void Trim(Line beamLcLine, Plane reconnectToPlane, FamilyInstance studBeam)
		{
			var trimmedLocationCurve = LineUtils.TrimLineToPlane(beamLcLine, reconnectToPlane);
			if (!CurveUtils.IsCurvesEqual(beamLcLine, trimmedLocationCurve))
			{
				LocationUtils.SetLocationCurveCurveIfCurvesDiffers(studBeam, trimmedLocationCurve);
			}
		}

		public class IntersectionAndLengthenedSegment
		{
			public XYZ Intersection { get; }
			public SegmentCustomBlockAndConnectedElement SolidLengthenedSegment { get; }

			public IntersectionAndLengthenedSegment(XYZ intersection, SegmentCustomBlockAndConnectedElement solidLengthenedSegment)
			{
				Intersection = intersection;
				SolidLengthenedSegment = solidLengthenedSegment;
			}
		}

		IntersectionAndLengthenedSegment GetLowerIntersectedTopPlate(List<SegmentCustomBlockAndConnectedElement> solidLengthenedTopSegments, Line beamLcLineOnFramePlane, VerticalFrameSegment studSegment, FamilyInstance studBeam, Line studLcLine)
		{
			BeamOpenClosedFaceUtils.GetFacingAndCutOffsetLines(studBeam.Symbol, studBeam.FacingOrientation, studLcLine, out Line facingLine, out Line cutOffsetLine);
			facingLine = _frameManager.DatumPlane.PushCurveOnPlane(facingLine) as Line;
			cutOffsetLine = _frameManager.DatumPlane.PushCurveOnPlane(cutOffsetLine) as Line;

			// Hits on the plate whose UID is the stud segment's own TopUID are dropped. Sorting
			// against the bottom-to-top direction and taking the last item gives the lowest
			// remaining hit, or null when no other plate is hit.
			return solidLengthenedTopSegments.Select(x => new IntersectionAndLengthenedSegment(GetIntersection(beamLcLineOnFramePlane, facingLine, cutOffsetLine, x), x))
				.Where(x => x.Intersection != null && x.SolidLengthenedSegment.PlateSegment.UID != studSegment.TopUID)
				.OrderBy(x => x.Intersection, new XYZ_ByDirectionComparer(_frameManager.FrameHost.Fv.BottomToTop.Negate())).LastOrDefault();
		}

		/// <summary>
		/// The facing and cut-offset lines come from the beam type and facing orientation and are
		/// pushed onto the datum plane. They act as fallbacks when the location line misses a plate
		/// curve.
		/// </summary>
		IntersectionAndLengthenedSegment GetHigherIntersectedBottomPlate(List<SegmentCustomBlockAndConnectedElement> solidLengthenedBottomSegments, Curve beamLcLineOnFramePlane, VerticalFrameSegment studSegment, FamilyInstance studBeam, Line studLcLine)
		{
			BeamOpenClosedFaceUtils.GetFacingAndCutOffsetLines(studBeam.Symbol, studBeam.FacingOrientation, studLcLine, out Line facingLine, out Line cutOffsetLine);
			facingLine = _frameManager.DatumPlane.PushCurveOnPlane(facingLine) as Line;
			cutOffsetLine = _frameManager.DatumPlane.PushCurveOnPlane(cutOffsetLine) as Line;

			// Hits on the stud's own BottomUID plate are dropped. Sorting along the bottom-to-top
			// direction and taking the last item picks the highest remaining hit, or null if there
			// is none.
			return solidLengthenedBottomSegments.Select(x => new IntersectionAndLengthenedSegment(GetIntersection(beamLcLineOnFramePlane, facingLine, cutOffsetLine, x), x))
				.Where(x => x.Intersection != null && x.SolidLengthenedSegment.PlateSegment.UID != studSegment.BottomUID)
				.OrderBy(x => x.Intersection, new XYZ_ByDirectionComparer(_frameManager.FrameHost.Fv.BottomToTop)).LastOrDefault();
		}

		/// <summary>
		/// The first non-null point wins, in the order location line, facing line, cut-offset line,
		/// so a stud whose centre line misses a plate curve can still meet it through one of its
		/// other lines.
		/// </summary>
		static XYZ GetIntersection(Curve beamLcLineOnFramePlane, Curve facingCurve, Curve cutOffsetCurve, SegmentCustomBlockAndConnectedElement x)
		{
			return IntersectionUtils.GetCurvesIntersectionPoint(x.SolidLengthenedCurve, beamLcLineOnFramePlane) ??
			       IntersectionUtils.GetCurvesIntersectionPoint(x.SolidLengthenedCurve, facingCurve) ??
			       IntersectionUtils.GetCurvesIntersectionPoint(x.SolidLengthenedCurve, cutOffsetCurve);
		}

		/// <summary>
		/// Called for both bottom and top plate segments. Segments without a connected element are
		/// left out, and an empty list means no stud is trimmed from that side.
		/// </summary>
		List<SegmentCustomBlockAndConnectedElement> GetSolidLengthenedSegments(List<ProfileSegment> bottomPlateSegments, StudType studType = StudType.BottomStud)
		{
			var solidLengthenedSegments = new List<SegmentCustomBlockAndConnectedElement>();
			foreach (var bottomPlateSegment in bottomPlateSegments)
			{
				PointAndElement studConnectedElement = ProfileInsertLineCalculator.GetConnectedElement(_frameManager.Frame, _frameManager.FrameHost.Document, bottomPlateSegment, studType);
				if (studConnectedElement?.Element != null)
				{
					// The curve follows the connected element's solid, not its location line.
					Curve connectedElementCurve = ElementGeometryBoundaryUtils.GetLocationLineBySolid(studConnectedElement.Element);
					connectedElementCurve = _frameManager.DatumPlane.PushCurveOnPlane(connectedElementCurve);
					solidLengthenedSegments.Add(new SegmentCustomBlockAndConnectedElement(bottomPlateSegment, studConnectedElement, connectedElementCurve));
				}
			}

			return solidLengthenedSegments;
		}

		public class SegmentCustomBlockAndConnectedElement
		{
			public ProfileSegment PlateSegment;
			PointAndElement StudConnectedElement;

			public Curve SolidLengthenedCurve;

			public SegmentCustomBlockAndConnectedElement(ProfileSegment plateSegment, PointAndElement studConnectedElement, Curve solidLengthenedCurve)
			{
				#region assign

				PlateSegment = plateSegment;
				StudConnectedElement = studConnectedElement;
				SolidLengthenedCurve = solidLengthenedCurve;

				#endregion
			}
		}
	}
}
