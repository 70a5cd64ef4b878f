/*
 * Wraps one planar face of a host element and derives the face's local frame (normal, x and y
 * vectors) and its outline profile from it. The x and y vectors are chosen from the face slope, a
 * slope direction, the flattest edge or a picked point, and each of these paths then calls
 * InitFaceProfile. That method builds the outline in the face's own coordinates and only then
 * moves both frame and outline by the link transform. AnalyzeOpenings needs the profile and its
 * plane, so a frame and profile must exist first, and it pairs each closed loop of the outline
 * with a host opening.
 */
using LanmeNo.Geometry.Extensions;
using Autodesk.Revit.DB;

using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.DataClasses;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

using LanmeNo.ElementExtentions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.HostModel
{
	public class HostFaceM
	{
		#region Fields

		private string _guid;
		private LayerType _layer;
		private HostM _parentHostM;
		private FaceInfo _faceI;
		private FrameVectorBase _faceVectors;
		/// <summary>
		/// Built by InitFaceProfile; null until then, or when the analyzer finds no profile, and
		/// AppliedTransform is null in that case too.
		/// </summary>
		private ProfileByVectors _hostFaceProfileByVectors;
		#endregion

		#region Properties

		public string Guid { get => _guid; set => _guid = value; }
		public LayerType Layer { get => _layer; set => _layer = value; }
		public HostM ParentHostM { get => _parentHostM; set => _parentHostM = value; }
		public FaceInfo FaceI
		{
			get => _faceI;
			set => _faceI = value;
		}
		public FrameVectorBase FaceVectors
		{
			get => _faceVectors;
			set => _faceVectors = value;
		}

		/// <summary>
		/// Filled only by AnalyzeOpenings, which appends without clearing.
		/// </summary>
		public List<HostOpening> Openings = new List<HostOpening>();

		public List<HostOpening> WindowsOpenigsOpenings { get; set; } = new List<HostOpening>();

		public List<HostOpening> SystemOpenigsOpenings { get; set; } = new List<HostOpening>();


		#endregion Properties

		public HostFaceM(HostM parent, FaceInfo faceI)
		{
			_parentHostM = parent;
			_faceI = faceI;
			_guid = faceI.StableRepresentationGuid;
		}

		public HostFaceM(HostM parent, LayerType layer, FaceInfo faceI)
					: this(parent, faceI)
		{
			_layer = layer;
		}

		public Transform AppliedTransform
		{
			get
			{
				if (_hostFaceProfileByVectors != null)
					return _hostFaceProfileByVectors.AppliedTransform;
				return null;
			}
		}

		public ProfileByVectors HostFaceProfileByVectors { get => _hostFaceProfileByVectors; set => _hostFaceProfileByVectors = value; }

		public void InitFaceVectorsAndProfile()
		{
			InitFaceVectors();
			InitFaceProfile();
		}

		public void InitFaceProfile()
		{
			// Requires _faceVectors to be set, so every caller builds the frame before this call.
			Plane profileNormalPlane = PlaneUtils.NewPlane(_faceVectors.Normal, FaceUtils.GetFaceCenter(_faceI.F));

			_hostFaceProfileByVectors = ProfileByVectorsAnalyzer.GetProfileByVectors(_faceI.EdgesAllAsCurves, profileNormalPlane, _faceVectors.GetPV(profileNormalPlane.Normal));
			if (_hostFaceProfileByVectors != null)
			{
				ProfileByVectorsAnalyzer.MakeCurvesGoToRightAndTop(_hostFaceProfileByVectors);
				// The profile is built in untransformed face coordinates and only then moved, so
				// the plane is rebuilt from the transformed face center rather than transforming
				// the old plane.
				if (_faceI.TLinked != null && _faceI.TLinked != Transform.Identity)
				{
					_faceVectors.ApplyTransform(_faceI.TLinked);
					_hostFaceProfileByVectors.ApplyTransform(_faceI.TLinked);
					_hostFaceProfileByVectors.P = PlaneUtils.NewPlane(_faceVectors.Normal, FaceUtils.GetFaceCenter(_faceI.F, _faceI.TLinked));
				}
			}
		}

		public void InitFaceVectors()
		{
			XYZ xv = null;
			XYZ yv = null;

			// Only an exact Floor type takes the flattest-edge frame; any other host uses the
			// PlanarFace axes, and the cast assumes the face is planar.
			if (ParentHostM.HostElement.GetType() == typeof(Floor))
			{
				GetVectorsByEdgeWithSmallestAngleToHorizont(_faceI, out xv, out yv);
			}
			else
			{
				xv = (_faceI.F as PlanarFace).XVector;
				yv = (_faceI.F as PlanarFace).YVector;

			}

			_faceVectors = FrameVectorBase.Create(_faceI.N, xv, yv);
		}

		public void InitProfileAndFaceVectorsByFaceSlope(XYZ slopeDirection)
		{
			// A normal that is not vertical means a sloped or upright face, whose y vector follows
			// the fall of its plane against global Z.
			if (!_faceI.N.IsVertical())
			{
				XYZ xv = null;
				XYZ yv = null;
				FaceInfo.DefineSlopeAndRightDirectionVectorsByFacePlaneAndBasisZ(_faceI, _faceI.P, out yv, out xv);
				_faceVectors = FrameVectorBase.Create(_faceI.N, xv, yv);
				InitFaceProfile();
			}
			else if (_faceI.N.IsVertical() && slopeDirection != null)  //make custom vectors by slopeDirection
			{
				XYZ rightDirection = null;
				FaceInfo.DefineRightDirectionVectorByFacePlaneAndSlopeDirection(_faceI, _faceI.P, slopeDirection, out rightDirection);
				_faceVectors = FrameVectorBase.Create(_faceI.N, rightDirection, slopeDirection);
				InitFaceProfile();
			}
			else
			{
				InitFaceVectorsAndProfile();
			}
		}

		/// <summary>
		/// Re-orients the frame so that x runs along the outline line nearest the point and y runs
		/// from that line toward the point; when the nearest curve is not a line, or no y is found,
		/// the frame is left unchanged.
		/// </summary>
		public void InitFaceVectorsByNearestProfileCurveToPoint(XYZ point)
		{
			var c = point.GetNearestCurveToPoint(_hostFaceProfileByVectors.ContourLoop);

			if (c != null && c is Line)
			{
				var xv = c.GetVectorOfCurveByToPositiveDirection();
				var pProj = LineUtils.MakeLineUnbound(c as Line).GetPointProjectedWith90Deg(point);
				XYZ yv = null;

				// A point lying on the line gives a zero vector, so y is instead taken toward
				// where a plane through the projection, perpendicular to the line, cuts another
				// outline line, but only if the segment to that cut crosses the face.
				if (pProj.GetDistance(point).IsDoublesEqual(0))
				{
					var l = c as Line;

					var pln = PlaneUtils.NewPlane(l.Direction, pProj);
					foreach (Line l2 in _hostFaceProfileByVectors.ContourLoop.OfType<Line>())
					{
						if (!l2.AreLinesEqual(l))
						{
							var intersection = pln.LinePlaneIntersectionRealNotProjection(l2);
							if (intersection != null)
							{
								var middleLine = LineUtils.NewLineBound(pProj, intersection);
								if (FaceI.F.Intersect(middleLine) == SetComparisonResult.Overlap)
								{
									yv = VectorUtils.GetVector(point, intersection);
									break;
								}
							}
						}

					}
				}
				else
				{
					yv = VectorUtils.GetVector(pProj, point);
				}

				if (xv != null && yv != null)
				{
					if (_faceI.TLinked != null && _faceI.TLinked != Transform.Identity)
					{
						xv = _faceI.TLinked.Inverse.OfVector(xv);
						yv = _faceI.TLinked.Inverse.OfVector(yv);
					}
					_faceVectors = FrameVectorBase.Create(_faceI.N, xv, yv);
					InitFaceProfile();
				}
			}
		}

		/// <summary>
		/// Get vectors for host profile coordinate system building. 
		/// X - vector is the direction of the edge line in minimal angle to horizontal plane
		/// Y - vector is face normal cross X, pointing upwards
		/// </summary>
		/// <param name="faceInfo"></param>
		/// <param name="xVector"></param>
		/// <param name="yVector"></param>
		private void GetVectorsByEdgeWithSmallestAngleToHorizont(FaceInfo faceInfo, out XYZ xVector, out XYZ yVector)
		{

			var curves = faceInfo.F.GetEdgesAsCurves().ToList();
			var l = GetEdgeLineWithSmallestAngleToHorizont(curves);
            xVector = l.Direction;
			yVector = GetPerpendicularVectorToFaceEdgeLine(faceInfo.P, l);
		}
		/// <summary>
		/// Keeps the first line with the strictly smallest angle, so on ties the earlier edge wins;
		/// each curve is replaced by the chord between its end points.
		/// </summary>
		private Line GetEdgeLineWithSmallestAngleToHorizont(List<Curve> faceCurves)
		{

			Line MinAngleLine = null;
			double? minAngle = Double.MinValue;


			foreach (var c in faceCurves)
			{
				var l = LineUtils.NewLineBound(CurveUtils.GetEndPoint(c, 0), CurveUtils.GetEndPoint(c, 1));
				var a = l.GetAngleWithHorizontalPlain(false);
				if (MinAngleLine == null)
				{
					MinAngleLine = l;
					minAngle = a;
				}
				else
				{
					if (minAngle > a)
					{
						minAngle = a;
						MinAngleLine = l;
					}
				}
			}

			return MinAngleLine;


		}

		/// <summary>
		/// Flips the cross product so it never points down; for example normal (0, 0.707, -0.707)
		/// and edge (1, 0, 0) give (0, -0.707, -0.707), which becomes (0, 0.707, 0.707).
		/// </summary>
		public static XYZ GetPerpendicularVectorToFaceEdgeLine(Plane facePlane, Line edgeLine)
		{
			XYZ res = null;
			var rv = facePlane.Normal.CrossProduct(edgeLine.Direction);
			if (rv.Z < 0)
			{
				res = rv.Negate();
			}
			else
			{
				res = rv;
			}

			return res;

		}
		/// <summary>
		/// For each closed loop, a line is cast through each opening's outline center along its
		/// orientation; if it meets the profile plane inside the loop, a copy of that opening takes
		/// the loop's curves, and otherwise the loop becomes a System opening with this face's
		/// transform.
		/// </summary>
		public void AnalyzeOpenings(List<HostOpening> hostOpenings)
		{
			try
			{
				if (!hostOpenings.IsNullOrEmptyIList() || (_hostFaceProfileByVectors != null && !_hostFaceProfileByVectors.ClosedLoopsOfFace.IsNullOrEmptyIList()))
				{
					if (_hostFaceProfileByVectors != null && !_hostFaceProfileByVectors.ClosedLoopsOfFace.IsNullOrEmptyIList())
					{
						foreach (var tOfPolygon in _hostFaceProfileByVectors.ClosedLoopsOfFace)
						{
							HostOpening op = null;
							if (!hostOpenings.IsNullOrEmptyIList())
							{

								foreach (var p in hostOpenings)
								{
									// A failing opening is skipped so the rest can still be
									// matched; the outer catch drops any loops not yet handled.
									try
									{
										XYZ intersection = LineUtils.NewLineUnbound(p.GetMiddlePointOfOutline(), p.Orientation).CurvePlaneIntersection(_hostFaceProfileByVectors.P);
										if (intersection != null && tOfPolygon.Item2.IsPointInPolygon(intersection))
										{
											op = new HostOpening(p);
											op.AppliedTransform = p.AppliedTransform;
											op.ProfileCurves = tOfPolygon.Item1.Profile;
											break;
										}
									}
									catch
									{

									}
								}
							}
							if (op == null)
							{
								op = new HostOpening(FaceVectors.Normal, tOfPolygon.Item1.Profile, InsertCategory.System);
								op.AppliedTransform = AppliedTransform;
							}

							if (op != null)
							{
								Openings.Add(op);
							}

						}
					}
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Copies the current frame onto the shared FaceInfo, so it must run after the frame is
		/// built.
		/// </summary>
		public void SetFaceVectors()
		{
			_faceI.FaceVectors = _faceVectors;
		}



	}
}
