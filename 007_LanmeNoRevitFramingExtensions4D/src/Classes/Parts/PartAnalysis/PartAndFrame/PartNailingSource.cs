/*
 * Holds one framing member's geometry relative to a sheathing part and clips the member's line to
 * inflated solids of the part and of the member. Create(element, ...) derives the member's
 * bounding planes, the boundary curves on the face toward the part, and left and right side planes
 * whose distance becomes Width. A builder then assigns InflatedBeamSolid and InflatedPartSolid,
 * fills ElementCurvesClipedToPart and calls InitIntersectWithBeamSolid for each piece to fill
 * ElementCurvesClipedToPartAndElementSolid. The clipping and boundary queries read those solids
 * and planes, so they give results only after that setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.GeometryAnalyzer.Utils;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
	public class PartNailingSource
	{
		/// <summary>
		/// Backing field for CurveBetweenLeftAndRightPlanes; null until both side planes exist and
		/// the getter is first read.
		/// </summary>
		private Curve _curveBetweenLeftAndRightPlanes;
		private XYZ _directionToPart;

		public PartAnalysisInfo HostPart { get; set; }

		public Element Element { get; set; }

		/// <summary>
		/// Unshifted copy of the location curve, kept even when ElementCurve is replaced by a
		/// shifted line.
		/// </summary>
		public Curve ElementLcCurve { get; set; }

		/// <summary>
		/// Starts as the location curve but may be replaced by that line shifted half of Width
		/// toward a side plane when the location line misses the part solid.
		/// </summary>
		public Curve ElementCurve
		{
			get;
			set;
		}

		public Curve ElementCurveMoved
		{
			get;
			set;
		}

		/// <summary>
		/// Only a default for instances from the curve-based Create; the element-based Create
		/// overwrites it with the distance between the side planes.
		/// </summary>
		public double Width { get; set; } = 0.32808398950131235;

		public List<Curve> ElementCurvesClipedToPart
		{
			get;
			set;
		}

		/// <summary>
		/// Filled only by appending in InitIntersectWithBeamSolid; sources left with an empty list
		/// are dropped by the builder.
		/// </summary>
		public List<Curve> ElementCurvesClipedToPartAndElementSolid
		{
			get;
			set;
		} = new List<Curve>();

		public List<Curve> NailingCurves
		{
			get;
			set;
		}

		public List<Curve> NailingCurvesOriginal
		{
			get;
			set;
		}

		public Solid InflatedBeamSolid
		{
			get;
			set;
		}

		public Solid InflatedPartSolid
		{
			get;
			set;
		}

		public XYZ DirectionToPart
		{
			get
			{
				return _directionToPart;
			}
			set
			{
				_directionToPart = value;
			}
		}

		public Plane LeftSidePlane
		{
			get;
			set;
		}

		public Plane RightSidePlane
		{
			get;
			set;
		}
		public PartEdgeInfo EdgeInfo
		{
			get;
			set;
		}

		public List<XYZ> PerpendicularIntersectionPoints
		{
			get;
			set;
		}

		public Curve CurveBetweenLeftAndRightPlanes
		{
			get
			{
				// Computed once and cached; a value set through the setter is kept instead.
				if (_curveBetweenLeftAndRightPlanes == null
					&& LeftSidePlane is not null
					&& RightSidePlane is not null)
				{
					// The segment runs from the left plane's origin to the point GetOnPlane gives
					// for that origin on the right plane, so it spans the member's width.
					_curveBetweenLeftAndRightPlanes  = LeftSidePlane.Origin.NewLine(LeftSidePlane.Origin.GetOnPlane(RightSidePlane), true);
				}
				return _curveBetweenLeftAndRightPlanes;
			}
			set
			{
				_curveBetweenLeftAndRightPlanes = value;
			}
		}

		public BoundingPlanes BoundaryPlanes
		{
			get;
			set;
		}
		
		public List<Curve> BoundaryCurves
		{
			get;
			set;
		} = new List<Curve>();

		private PartNailingSource()
		{
		}

		/// <summary>
		/// Cloning keeps ElementCurveMoved and ElementLcCurve unchanged when ElementCurve is later
		/// reassigned.
		/// </summary>
		private PartNailingSource(Element element)
		{
			Element = element;
			ElementCurve = LocationUtils.GetLocationCurveCurve(element);
			this.ElementCurveMoved = ElementCurve?.Clone();
			this.ElementLcCurve = ElementCurve?.Clone();
		}

		/// <summary>
		/// Creates a source with no element, planes or solids, so the clipping and boundary methods
		/// cannot be used on it.
		/// </summary>
		public static PartNailingSource Create(List<Curve> nailingCurves, PartAnalysisInfo partInfo, PartEdgeInfo edgeInfo=null)
		{
			return new PartNailingSource
			{
				NailingCurves = nailingCurves,
				HostPart = partInfo,
				EdgeInfo = edgeInfo
			};
		}

		public static PartNailingSource Create(Element element, XYZ directionToPart, PartAnalysisInfo partInfo, bool includeLocationPoints = false)
		{
			if (element == null)
			{
				throw new ArgumentNullException(nameof(element));
			}
			if (partInfo == null)
			{
				throw new ArgumentNullException(nameof(partInfo));
			}
			// A zero-length direction is rejected because it could not select a plane or form a
			// cross product.
			if (directionToPart == null  || directionToPart.IsZeroLength())
			{
				throw new ArgumentNullException(nameof(directionToPart));
			}

			// Any failure after validation returns null rather than throwing, so callers must
			// check the result.
			var elementBoundingPlanes = BoundingPlanesUtils.CreateBoundingPlanes(element, null, includeLocationPoints);
			if (elementBoundingPlanes is null)
			{
				return null;
			}
			var nailingSource = new PartNailingSource(element);
			if (nailingSource.ElementCurve == null)
			{
				return null;
			}
			nailingSource.HostPart = partInfo;
			nailingSource.BoundaryPlanes = elementBoundingPlanes;
			// Boundary curves are taken on the bounding plane whose normal matches
			// directionToPart; a null or empty list rejects the member.
			nailingSource.BoundaryCurves = elementBoundingPlanes.CalculateBoundaryCurvesOnSide(elementBoundingPlanes.FindPlaneByNormal(directionToPart))?.ToList();
			if (nailingSource.BoundaryCurves.IsNullOrEmptyIList())
			{
				return null;
			}
			nailingSource.DirectionToPart = directionToPart;
			// Example: a member running along (1,0,0) with the part in direction (0,1,0) gives
			// (0,0,1), so the right plane faces +Z and the left plane faces -Z.
			var elementDir = nailingSource.ElementLcCurve.GetVectorOfCurve().CrossProduct(directionToPart);
			nailingSource.LeftSidePlane = elementBoundingPlanes.FindPlaneByNormal(elementDir.Negate());
			nailingSource.RightSidePlane = elementBoundingPlanes.FindPlaneByNormal(elementDir);
			nailingSource.Width = nailingSource.LeftSidePlane.DistanceTo(nailingSource.RightSidePlane);
			return nailingSource;
		}

		public Plane GetSidePlaneByVector(XYZ dir)
		{
			// Matches normals exactly, so a direction that is not one of the two side normals
			// returns null.
			if (LeftSidePlane.Normal.AreEqual(dir))
				return LeftSidePlane;
			else if (RightSidePlane.Normal.AreEqual(dir))
				return RightSidePlane;
			return null;
		}

		/// <summary>
		/// 0 Means start point of ElementCurve, 1 Means end point of ElementCurve
		/// </summary>
		/// <param name="endIndex">An index based endpoint from elementcurve in order to control intersection</param>
		public bool IsElementEndInPart(int endIndex)
		{
			try
			{
				// Any index other than 0 tests the end point; if ElementCurvesClipedToPart is
				// still null, Any throws, which is caught and reported as false.
				if (endIndex == 0)
				{
					return ElementCurvesClipedToPart.Any(x => x.IsPointOnCurve(ElementCurve.GetEndPoint(0)));
				}	
				else
				{
					return ElementCurvesClipedToPart.Any(x => x.IsPointOnCurve(ElementCurve.GetEndPoint(1)));
				}
			}
			catch { }
			return false;
		}

		public void InitIntersectWithBeamSolid(Curve curve)
		{
			try
			{
				SolidCurveIntersectionOptions intersectionOptions = new SolidCurveIntersectionOptions();
				intersectionOptions.ResultType = SolidCurveIntersectionMode.CurveSegmentsInside;
				// Keeps only the segments of the curve inside the inflated member solid and
				// appends them, so repeated calls accumulate.
				var intersectionResultsArray = this.InflatedBeamSolid.IntersectWithCurve(curve, intersectionOptions);
				var intersections = intersectionResultsArray.ToList();
				if (!intersections.IsNullOrEmptyIList())
				{
					this.ElementCurvesClipedToPartAndElementSolid.AddRange(intersections);
				}

			}
			catch { }
		}

		public Curve ClipToSolids(Curve curve, Curve originalCurve, PartAnalysisInfo partInfo)
		{
			try
			{
				// The curve is lengthened by 3 at each end so that inside segments extending past
				// its ends are found.
				var curveBigger = curve.LenthenCurve(3, 3);

				SolidCurveIntersectionOptions intersectionOptions = new SolidCurveIntersectionOptions();
				intersectionOptions.ResultType = SolidCurveIntersectionMode.CurveSegmentsInside;
				var intersectionResultsArray = this.InflatedBeamSolid.IntersectWithCurve(curveBigger, intersectionOptions);
				var intersections = intersectionResultsArray.ToList();
				foreach (var item in intersections)
				{
					// Each member-solid piece is clipped again by the part solid; a part-clipped
					// piece on originalCurve wins, then the member-solid piece itself.
					intersectionResultsArray = this.InflatedPartSolid.IntersectWithCurve(item, intersectionOptions);
					var intersections2 = intersectionResultsArray.ToList();

					foreach (var item2 in intersections2)
					{
						if (item2.IsOnCurve(originalCurve))
						{
							return item2;
						}
					}
					if (item.IsOnCurve(originalCurve))
					{
						return item;
					}
				}
				// With no piece lying on originalCurve, or on any exception, the input curve comes
				// back unchanged.
				return curve;

			}
			catch { }
			return curve;
		}

		public Curve ClipElementCurveToSolids(Solid solid)
		{
			try
			{
				var curveBigger = this.ElementCurve.LenthenCurve(3, 3);

				SolidCurveIntersectionOptions intersectionOptions = new SolidCurveIntersectionOptions();
				intersectionOptions.ResultType = SolidCurveIntersectionMode.CurveSegmentsInside;
				var intersectionResultsArray = this.InflatedBeamSolid.IntersectWithCurve(curveBigger, intersectionOptions);
				var intersections = intersectionResultsArray.ToList();
				foreach (var item in intersections)
				{
					// Same as ClipToSolids but with the given solid and the current ElementCurve,
					// and it returns null instead of the input when nothing matches.
					intersectionResultsArray = solid.IntersectWithCurve(item, intersectionOptions);
					var intersections2 = intersectionResultsArray.ToList();

					foreach (var item2 in intersections2)
					{
						if (item2.IsOnCurve(this.ElementCurve))
						{
							return item2;
						}
					}
				}
				return null;

			}
			catch { }
			return null;
		}

		public bool IsInLeftRightBoundaries(XYZ p)
		{
			bool isIn = false;
			try
			{
				if (this.LeftSidePlane is not null)
				{
					// A plane through p with the left plane's normal meets the segment between the
					// side planes only when p lies between them across the member's width.
					isIn = p.NewPlane(this.LeftSidePlane.Normal).Intersect(this.CurveBetweenLeftAndRightPlanes, false) is not null;
				}
			}
			catch { }
			return isIn;
		}

		public PartNailingSource GenerateInflatedBeamSolid(XYZ extrusionDirection, double extrusionDepth)
		{
			// Reads DirectionToPart, so that must be set first; returns null when the solid cannot
			// be built so the call can be chained and checked.
			this.InflatedBeamSolid = BeamInflatedSolidForNailingBuilder
				.Create()
				.SetDirection(DirectionToPart)
				.SetExtrusionData(extrusionDirection, extrusionDepth)
				.Build(Element);
			if (InflatedBeamSolid is null)
				return null;
			return this;
		}
	}
}
