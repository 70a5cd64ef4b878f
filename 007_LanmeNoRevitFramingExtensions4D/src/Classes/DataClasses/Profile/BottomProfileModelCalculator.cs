/*
 * Builds the bottom profile model of a frame. The profile's bottom curves (or its top curves) are
 * split around a center curve into a left and a right group of BottomProfileSegment objects, and
 * each segment's length and pitches are recorded in a FrameInfo.
 * SetBottomProfileSegmentGroupParametersGetNodes then reads those FrameInfo lists index by index
 * to link the segments through BottomProfileNode objects placed at their joints. Nodes on
 * redundant vertical joints are flagged Deleted rather than removed. Three fields carry per-call
 * flags from GetBottomProfileModel to the miter step, and most helpers swallow exceptions and
 * return whatever they had built up to the failure.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using System;
using LanmeNo.Utilities;
using static LanmeNo.GeometryAnalyzer.Analyzers.ReintersectOnLayerByPlane;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
	public class BottomProfileModelCalculator : ProfileModelCalculatorBase
	{
		/// <summary>
		/// Per-call flag written by GetBottomProfileModel and read only when
		/// BottomPlateEndPointMiter is created; every call overwrites it, together with the two
		/// fields below.
		/// </summary>
		private bool _isOpeningProfile;
		private bool _isSillFrame;
		/// <summary>
		/// Optional ridge block for the current call; it stays null unless the caller passes one,
		/// and it is handed straight to the miter provider.
		/// </summary>
		private RidgeBlock _externalRidgeBlock;

		/// <summary>
		/// Forwards every argument to the base calculator. Only GetBottomProfileModel sets the
		/// fields of this class.
		/// </summary>
		public BottomProfileModelCalculator(FrameDatumPlane datumPlane, XYZ profileCenterPoint, CompoundStructureLayerInfo coreLayerInfo, TotalFrame frame, FramingHost frameHost, double coreLayerWidth, ProfileEdgeCurvesWithSlopedFaceInfo profileCurvesWithJoinedSlopedFaceInfo)
			: base(datumPlane, profileCenterPoint, frame, frameHost, coreLayerWidth, profileCurvesWithJoinedSlopedFaceInfo, coreLayerInfo)
		{
		}

		/// <summary>
		/// Runs the full pipeline: split curves into segments, push them onto the datum plane, sort
		/// them into left and right groups, build and link nodes, then fill the uncut information
		/// and the face planes. The steps depend on each other in this order.
		/// </summary>
		public BottomProfileModel GetBottomProfileModel(ProfileCurveModel profileModel, XYZ tmpFrameCenter, bool fromTop = false, bool? rotateBySlopeExternal = null, RidgeBlock externalRidgeBlock = null, bool isOpeningProfile = false, bool isSillFrame = false)
		{
			// These fields must be set before SetBottomProfileSegmentGroupParametersGetNodes runs,
			// because the miter provider created there reads them.
			_externalRidgeBlock = externalRidgeBlock;
			_isOpeningProfile = isOpeningProfile;
			_isSillFrame = isSillFrame;
			// Right is the exact negation of Left, so the left and right pitches are measured from
			// opposite directions along the datum plane.
			var model = new BottomProfileModel() { MathModel = new FrameInfo(false) { Left = DatumPlane.LeftToRight, Right = DatumPlane.LeftToRight.Negate(), Center = tmpFrameCenter, Fv = DatumPlane } };
			// FillFrameInfoBottom also appends lengths and pitches to model.MathModel; the segment
			// groups built below must keep the same order for the node step to match them by
			// index.
			var segments = !fromTop
				? FillFrameInfoBottom(profileModel.BottomCurves, model.MathModel)
				: FillFrameInfoBottom(profileModel.TopCurves, model.MathModel);

			model.UnCutSegmentGroup.Segments = new List<BottomProfileSegment>();

			// Uncut segments are built only from BottomCurvesUnCut; when the model is built from
			// the top curves, the uncut group stays empty.
			if (!fromTop)
			{
				foreach (var curve in profileModel.BottomCurvesUnCut)
				{
					// Every uncut segment gets index 0; these segments are not numbered or linked
					// to nodes later.
					var profileSegment = new BottomProfileSegment(curve, 0);
					profileSegment.ProfileCurve.SetCurve(DatumPlane.PushCurveOnPlane(profileSegment.ProfileCurve.GetCurve(), false));
					model.UnCutSegmentGroup.Segments.Add(profileSegment);
				}
			}

			SetSegmentSlopedFaceInfo(segments);
			SetSegmentSlopedFaceInfo(model.UnCutSegmentGroup.Segments);

			// Segments keep the order in which FillFrameInfoBottom produced them, so left segment
			// i lines up with MathModel.L_L[i] and right segment i with L_R[i]. A segment whose
			// Side is neither Left nor Right is dropped here.
			foreach (var segment in segments)
			{
				if (segment == null)
				{
					continue;
				}
				segment.ProfileCurve.SetCurve(DatumPlane.PushCurveOnPlane(segment.ProfileCurve.GetCurve(), false));

				if (segment.Side == FrameSide.Left)
				{
					model.LeftSegmentGroup.Segments.Add(segment);
				}
				else if (segment.Side == FrameSide.Right)
				{
					model.RightSegmentGroup.Segments.Add(segment);
				}
			}

			// This step needs the segment groups filled and the sloped-face info set, because it
			// assigns pitches and lengths by index and runs the miter planes on these groups.
			model.ProfileNodes = SetBottomProfileSegmentGroupParametersGetNodes(model.LeftSegmentGroup, model.RightSegmentGroup, model.MathModel, DatumPlane.BottomToTop);

			// Attached-roof slopes are filled only for wall hosts when the center split is on;
			// with the split off, the right group is never filled.
			if (DatumPlane.FrameHost.ParentHost is Wall && UseCenterAnSplitToLeftRightSegmnetGroups)
			{
				var att = new AttachedToRoofHelper(_frameHost, _coreLayerInfo, false);
				att.FillSlopeForAttachedTopWall((DatumPlane.FrameHost.ParentHost as Wall), model.LeftSegmentGroup, model.RightSegmentGroup, _frame.CommonWallFrameInfo.ToolsSettings.ReactIfFrameHostBottomIsAttachedExteriorWall, _frame.CommonWallFrameInfo.ToolsSettings.ReactIfFrameHostBottomIsAttachedInteriorWall);
			}

			var uncutTopSegmentGroup = model.UnCutSegmentGroup;
			var leftTopSegmentGroup = model.LeftSegmentGroup;
			var rightTopSegmentGroup = model.RightSegmentGroup;
			// This flag, together with the tools setting, is passed to FillUncutInfo and controls
			// how cut and uncut segments are reconciled when horizontal sloped offsets differ.
			var needRecalculateIn090 = WallFramingManager.IsProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetsOrBottomTopRotateBySlope(profileModel, _frame);

			FillUncutInfo(DatumPlane.FrameHost.Document,
				_frame.FrameOpenings,
				uncutTopSegmentGroup.Segments,
				leftTopSegmentGroup.Segments,
				rightTopSegmentGroup.Segments,
				model.ProfileNodes,
				_frame.CommonWallFrameInfo.ToolsSettings.PrioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset,
				needRecalculateIn090);

			// Face planes are filled last, on the finished model whose segments and nodes are
			// already linked.
			var bottomFillerInstance = new BottomProfileSegmentsFacePlaneFiller(_frame);
			bottomFillerInstance.Fill(model);

			return model;
		}

		/// <summary>
		/// Splits the curves into left and right segments around the center curve. The side walked
		/// first is the one the first curve points toward: a positive or zero dot product with Left
		/// means left first. Example: curves c0..c4 with center c2 and left first. The left pass
		/// takes c0, c1, c2 and returns 3; the right pass then walks backward and takes c4, c3. Any
		/// exception leaves the result as far as it got, and an empty curve list yields an empty
		/// result.
		/// </summary>
		private List<BottomProfileSegment> FillFrameInfoBottom(List<Curve> topCurves, FrameInfo bottomFrame)
		{
			List<BottomProfileSegment> result = new List<BottomProfileSegment>();

			try
			{
				XYZ segmentCenterPoint = null;
				List<Curve> centerCurves = new List<Curve>();
				if (UseCenterAnSplitToLeftRightSegmnetGroups)
				{
					// When GetCenterCurves finds exactly one center curve, the center point
					// becomes that curve's midpoint. With two center curves (a shared vertex), the
					// vertex itself stays the center point.
					centerCurves = GetCenterCurves(topCurves, out segmentCenterPoint);
					if (centerCurves.Count == 1)
					{
						segmentCenterPoint = centerCurves[0].GetMiddlePointOfCurve();
					}
				}

				// With the split on but no center curve found, no segments are produced at all.
				if ((UseCenterAnSplitToLeftRightSegmnetGroups && centerCurves.Count >= 1) || !UseCenterAnSplitToLeftRightSegmnetGroups)
				{
					var firstCurveVector = topCurves[0].GetVectorOfCurve();


					// The sign of this dot product decides which side starts at index 0; a value
					// of exactly 0 counts as left.
					var isLeft = bottomFrame.Left.DotProduct(firstCurveVector);

					var isLeftFirst = true;

					if (isLeft < 0)
					{
						isLeftFirst = false;
					}

					int startIndex = 0;
					int inversedStartCounter = 0;
					int inversedStartCounter2 = 0;

					if (isLeftFirst)
					{
						// The index returned by the first pass tells the second pass where to stop
						// walking back from the end. inversedStartCounter is 1 when the first pass
						// ended on the center-point branch, and the second pass uses it as its
						// starting segment number.
						startIndex = FillBottomLeftFrameInfo(DatumPlane.Normal, topCurves, centerCurves, ref result, out inversedStartCounter, 0, bottomFrame, segmentCenterPoint);
						if (UseCenterAnSplitToLeftRightSegmnetGroups)
						{
							FillBottomRightFrameInfo(DatumPlane.Normal, topCurves, centerCurves, ref result, out inversedStartCounter2, startIndex, bottomFrame, segmentCenterPoint, true, inversedStartCounter);
						}
					}
					else
					{
						startIndex = FillBottomRightFrameInfo(DatumPlane.Normal, topCurves, centerCurves, ref result, out inversedStartCounter, 0, bottomFrame, segmentCenterPoint);
						if (UseCenterAnSplitToLeftRightSegmnetGroups)
						{
							FillBottomLeftFrameInfo(DatumPlane.Normal, topCurves, centerCurves, ref result, out inversedStartCounter2, startIndex, bottomFrame, segmentCenterPoint, true, inversedStartCounter);
						}
					}
				}
			}
			catch
			{

			}

			// The curves were consumed in a single ordered sweep, so each curve appears in at most
			// one of the two sides.
			return result;
		}

		/// <summary>
		/// Finds the curve or curves at the profile's center point. The center is the middle of the
		/// points from GetMaxZProfilePoints, or the single point if only one comes back, and is
		/// corrected for arcs. If that lookup throws, the center stays XYZ.Zero and the list comes
		/// back empty.
		/// </summary>
		private List<Curve> GetCenterCurves(List<Curve> topCurves, out XYZ segmentCenterPoint)
		{
			XYZ bottomCenter = XYZ.Zero;

			List<Curve> resultCurves = new List<Curve>();
			try
			{
				CurveArray zeroCurveArray = new CurveArray();
				foreach (var curve in topCurves)
				{
					zeroCurveArray.Append(curve);
				}

				List<XYZ> bottomPointsList = BaseProfileManager.GetMaxZProfilePoints(zeroCurveArray);

				// A null or empty point list makes the indexer below throw; the catch then leaves
				// bottomCenter at zero and returns no center curves.
				if (bottomPointsList != null && bottomPointsList.Count > 1)
				{
					bottomCenter = bottomPointsList.GetMiddlePoint();
				}
				else
				{
					bottomCenter = bottomPointsList[0];
				}

				// The arc correction uses the common frame's normal, so the center can move off
				// the chord midpoint on curved walls.
				bottomCenter = DatumPlane.RecalculateMiddlePointIfArc(bottomCenter, _frame.CommonWallFrameInfo.FrameV.Normal);

				foreach (var topCurve in topCurves)
				{

					// Curves that start or end at the center are all collected, which gives two
					// curves at a shared vertex. A curve that merely contains the center ends the
					// search at once.
					if (CurveUtils.GetEndPoint(topCurve, 0).IsAlmostEqualTo(bottomCenter) || CurveUtils.GetEndPoint(topCurve, 1).IsAlmostEqualTo(bottomCenter))
					{
						resultCurves.Add(topCurve);
					}
					else if (topCurve.GetPointProjected(bottomCenter).IsAlmostEqualTo(bottomCenter))
					{
						resultCurves.Add(topCurve);
						break;
					}
				}


				// Fallback: when no curve touches the center, the curve whose nearer endpoint is
				// closest to it is used, so a non-empty curve list always yields at least one
				// center curve.
				if (resultCurves.Count == 0)
				{
					var result = topCurves
					.Select(curve => new { curve, p0 = CurveUtils.GetEndPoint(curve, 0) })
					.Select(a => new { a.curve, a.p0, p1 = CurveUtils.GetEndPoint(a.curve, 1) })
					.Select(a => new { a.curve, a.p1, distance1 = bottomCenter.DistanceTo(a.p0) })
					.Select(a => new { a.curve, a.distance1, distance2 = bottomCenter.DistanceTo(a.p1) })
					.Select(a => new { a.curve, a.distance1, a.distance2, minDistance = Math.Min(a.distance1, a.distance2) })
					.OrderBy(a => a.minDistance)
					.Select(a => a.curve);

					resultCurves.Add(result.First());

				}
			}
			catch
			{

			}

			// The center point is returned even when the search failed, and then it may still be
			// XYZ.Zero.
			segmentCenterPoint = bottomCenter;
			return resultCurves;
		}

		/// <summary>
		/// Appends left segments and their FrameInfo entries (L_L, PitchL, PitchLonZplane) in
		/// matching order. Forward mode walks from indexToStartFrom up to and including the center
		/// curve and returns the index after it. Inversed mode walks from the end back to
		/// indexToStartFrom and reverses each curve's direction before measuring pitch.
		/// </summary>
		private int FillBottomLeftFrameInfo(XYZ frameHostNormal, List<Curve> topCurves, List<Curve> centerCurves,
			ref List<BottomProfileSegment> result, out int inversedStartCounter, int indexToStartFrom, FrameInfo BottomFrame, XYZ centerPointOfSegments, bool inversed = false, int startCounter = 0)
		{
			inversedStartCounter = 0;
			int indexToReturn = 0;
			try
			{
				var zVector = XYZ.BasisZ;
				if (!inversed)
				{
					for (int i = indexToStartFrom; i < topCurves.Count; i++)
					{
						var topCurve = topCurves[i];
						// This center-point branch is used only when a single center curve exists.
						// That curve is recorded without reversing its direction and ends the
						// walk, and inversedStartCounter is set to 1 for the following pass.
						if (centerCurves.Count == 1 && centerPointOfSegments != null && topCurve.GetPointProjected(centerPointOfSegments).IsAlmostEqualTo(centerPointOfSegments))
						{
							BottomFrame.L_L.Add(topCurve.ApproximateLength);

							BottomFrame.PitchL.Add(BottomFrame.Left.AngleOnPlaneTo(topCurve.GetVectorOfCurve(), frameHostNormal));
							BottomFrame.PitchLonZplane.Add(BottomFrame.Left.AngleOnPlaneTo(topCurve.GetVectorOfCurve(), zVector));

							var bottomProfileSegmentLeft0 = new BottomLeftProfileSegment(topCurve, startCounter++);
							result.Add(bottomProfileSegmentLeft0);
							inversedStartCounter = 1;
							indexToReturn = i + 1;
							break;
						}

						var vectorOfCurve = topCurve.GetVectorOfCurve();

						var pitchL = BottomFrame.Left.AngleOnPlaneTo(vectorOfCurve, frameHostNormal);
						BottomFrame.PitchL.Add(pitchL);
						BottomFrame.PitchLonZplane.Add(BottomFrame.Left.AngleOnPlaneTo(vectorOfCurve, zVector));
						var l_fl = topCurve.ApproximateLength;
						BottomFrame.L_L.Add(l_fl);

						var bottomProfileSegmentLeft = new BottomLeftProfileSegment(topCurve, startCounter++);
						result.Add(bottomProfileSegmentLeft);

						// In forward mode the walk stops after the curve that matches a center
						// curve, so that curve belongs to this side.
						if (CurveUtils.IsCurvesEqual(topCurve, centerCurves))
						{
							indexToReturn = i + 1;
							break;
						}

					}
				}
				else
				{
					// The inversed walk stops at indexToStartFrom, which is the index just after
					// the first pass's center curve, so the center curve is never counted twice.
					for (int i = topCurves.Count - 1; i >= indexToStartFrom; i--)
					{
						var topCurve = topCurves[i];
						if (centerPointOfSegments != null && topCurve.GetPointProjected(centerPointOfSegments).IsAlmostEqualTo(centerPointOfSegments) && centerCurves.Count == 1)
						{
							BottomFrame.L_L.Add(topCurve.ApproximateLength);

							BottomFrame.PitchL.Add(BottomFrame.Left.AngleOnPlaneTo(topCurve.GetVectorOfCurve(), frameHostNormal));
							BottomFrame.PitchLonZplane.Add(BottomFrame.Left.AngleOnPlaneTo(topCurve.GetVectorOfCurve(), zVector));

							var bottomProfileSegmentLeft0 = new BottomLeftProfileSegment(topCurve, startCounter++);
							result.Add(bottomProfileSegmentLeft0);
							inversedStartCounter = 1;
							indexToReturn = i + 1;
							break;
						}
						var vectorOfCurve = topCurve.GetVectorOfCurve();
						// Curves are walked from the end, so their direction is reversed to keep
						// the pitch measured from Left as if the walk ran left to right.
						vectorOfCurve = vectorOfCurve.Negate();
						var pitchL = BottomFrame.Left.AngleOnPlaneTo(vectorOfCurve, frameHostNormal);
						BottomFrame.PitchL.Add(pitchL);
						BottomFrame.PitchLonZplane.Add(BottomFrame.Left.AngleOnPlaneTo(vectorOfCurve, zVector));
						var l_fl = topCurve.ApproximateLength;
						BottomFrame.L_L.Add(l_fl);

						var bottomProfileSegmentLeft = new BottomLeftProfileSegment(topCurve, startCounter++);
						result.Add(bottomProfileSegmentLeft);
					}
				}

			}
			catch
			{

			}

			// This stays 0 unless a break ran, so an inversed pass that never meets the center
			// point returns 0.
			return indexToReturn;
		}

		/// <summary>
		/// Mirror of FillBottomLeftFrameInfo for the right side. It measures pitches from Right and
		/// fills L_R, PitchR and PitchRonZplane in matching order.
		/// </summary>
		private int FillBottomRightFrameInfo(XYZ frameHostNormal, List<Curve> topCurves, List<Curve> centerCurves,
			ref List<BottomProfileSegment> result, out int inversedStartCounter, int indexToStartFrom, FrameInfo BottomFrame, XYZ centerPointOfSegments, bool inversed = false, int startCounter = 0)
		{
			inversedStartCounter = 0;
			int indexToReturn = 0;
			try
			{
				var zVector = XYZ.BasisZ;
				if (!inversed)
				{
					for (int i = indexToStartFrom; i < topCurves.Count; i++)
					{
						var topCurve = topCurves[i];
						if (centerPointOfSegments != null && topCurve.GetPointProjected(centerPointOfSegments).IsAlmostEqualTo(centerPointOfSegments) && centerCurves.Count == 1)
						{
							BottomFrame.L_R.Add(topCurve.ApproximateLength);

							BottomFrame.PitchR.Add(BottomFrame.Right.AngleOnPlaneTo(topCurve.GetVectorOfCurve(), frameHostNormal));
							BottomFrame.PitchRonZplane.Add(BottomFrame.Right.AngleOnPlaneTo(topCurve.GetVectorOfCurve(), zVector));

							// Unlike the left side, the center-point segment on the right is
							// always created with index 0 and does not advance startCounter.
							var bottomProfileSegmentRight0 = new BottomRightProfileSegment(topCurve, 0);
							result.Add(bottomProfileSegmentRight0);
							inversedStartCounter = 1;
							indexToReturn = i + 1;
							break;
						}

						var vectorOfCurve = topCurve.GetVectorOfCurve();

						var pitchR = BottomFrame.Right.AngleOnPlaneTo(vectorOfCurve, frameHostNormal);
						BottomFrame.PitchR.Add(pitchR);
						BottomFrame.PitchRonZplane.Add(BottomFrame.Right.AngleOnPlaneTo(vectorOfCurve, zVector));

						BottomFrame.L_R.Add(topCurve.ApproximateLength);

						var bottomProfileSegmentRight = new BottomRightProfileSegment(topCurve, startCounter++);
						result.Add(bottomProfileSegmentRight);

						// The !inversed check is always true inside this branch, so the walk ends
						// on the matched center curve just as on the left side.
						if (!inversed && CurveUtils.IsCurvesEqual(topCurve, centerCurves))
						{
							indexToReturn = i + 1; break;
						}
					}
				}
				else
				{
					for (int i = topCurves.Count - 1; i >= indexToStartFrom; i--)
					{
						var topCurve = topCurves[i];
						if (centerPointOfSegments != null && topCurve.GetPointProjected(centerPointOfSegments).IsAlmostEqualTo(centerPointOfSegments) && centerCurves.Count == 1)
						{
							BottomFrame.L_R.Add(topCurve.ApproximateLength);

							BottomFrame.PitchR.Add(BottomFrame.Right.AngleOnPlaneTo(topCurve.GetVectorOfCurve(), frameHostNormal));
							BottomFrame.PitchRonZplane.Add(BottomFrame.Right.AngleOnPlaneTo(topCurve.GetVectorOfCurve(), zVector));

							var bottomProfileSegmentRight0 = new BottomRightProfileSegment(topCurve, 0);
							result.Add(bottomProfileSegmentRight0);
							inversedStartCounter = 1;
							indexToReturn = i + 1;
							break;
						}


						var vectorOfCurve = topCurve.GetVectorOfCurve();

						// Always true in this branch, so every curve walked from the end has its
						// direction reversed.
						if (inversed)
						{
							vectorOfCurve = vectorOfCurve.Negate();
						}

						var pitchR = BottomFrame.Right.AngleOnPlaneTo(vectorOfCurve, frameHostNormal);
						BottomFrame.PitchR.Add(pitchR);
						BottomFrame.PitchRonZplane.Add(BottomFrame.Right.AngleOnPlaneTo(vectorOfCurve, zVector));


						var l_fr = topCurve.ApproximateLength;
						BottomFrame.L_R.Add(l_fr);

						var bottomProfileSegmentRight = new BottomRightProfileSegment(topCurve, startCounter++);
						result.Add(bottomProfileSegmentRight);
					}
				}

			}
			catch
			{

			}

			return indexToReturn;
		}



		/// <summary>
		/// Creates one node per segment and links it to its neighbours through UIDs. It copies the
		/// FrameInfo lengths and pitches into the segments, runs the bottom-plate miter, marks
		/// perpendicular joints, and finally flags redundant nodes. It assumes each group holds
		/// exactly as many segments as its FrameInfo list has entries.
		/// </summary>
		private List<BottomProfileNode> SetBottomProfileSegmentGroupParametersGetNodes(LeftProfileSegmentGroup<BottomProfileSegment> bottomLeftSegmentGroup, RightProfileSegmentGroup<BottomProfileSegment> bottomRightSegmentGroup, FrameInfo BottomFrame, XYZ frameBottomToTopDirection)
		{
			var result = new List<BottomProfileNode>();

			for (var i = 0; i < BottomFrame.L_L.Count; i++)
			{
				// Left node i sits at the right end of left segment i: its left segment is i and
				// its right segment is i+1, and the last node has no right segment.
				var profileNode = new BottomLeftProfileNode(0, i);
				profileNode.HalfPitchForVertical = BottomFrame.HalfPitchForVerticalL[i];
				result.Add(profileNode);
				bottomLeftSegmentGroup.Segments[i].RightNodeUID = profileNode.UID;
				profileNode.LeftSegmentUID = bottomLeftSegmentGroup.Segments[i].UID;

				if (i != 0)
				{
					bottomLeftSegmentGroup.Segments[i].LeftNodeUID = result[i - 1].UID;
				}

				if (i + 1 != BottomFrame.L_L.Count)
				{
					profileNode.RightSegmentUID = bottomLeftSegmentGroup.Segments[i + 1].UID;
				}

				bottomLeftSegmentGroup.Segments[i].Length = BottomFrame.L_L[i];
				bottomLeftSegmentGroup.Segments[i].Number = i;
				bottomLeftSegmentGroup.Segments[i].Pitch = BottomFrame.PitchL[i];
				bottomLeftSegmentGroup.Segments[i].PitchOnZPlane = BottomFrame.PitchLonZplane[i];
				// A pitch equal to a full turn (2π) is stored as 0, so that a horizontal segment
				// compares the same whichever way its angle came out.
				if (DoubleUtilities.IsDoublesEqual(bottomLeftSegmentGroup.Segments[i].Pitch, Math.PI * 2))
				{
					bottomLeftSegmentGroup.Segments[i].Pitch = 0;
				}
				profileNode.NeedsVerticalStud = BottomFrame.IsPerpendicular(BottomFrame.PitchL[i]);
			}

			// Right nodes are appended after the left nodes, so right node i sits at result[rIndex
			// + i]. Example: 2 left and 3 right segments give nodes 0–1 for the left side and 2–4
			// for the right; right segment 1 then gets result[2].UID as its RightNodeUID.
			var rIndex = result.Count;

			for (var i = 0; i < BottomFrame.L_R.Count; i++)
			{
				// Right node i sits at the left end of right segment i: its right segment is i and
				// its left segment is i+1, and the last right node has no left segment.
				var profileNode = new BottomRightProfileNode(0, i);
				profileNode.HalfPitchForVertical = BottomFrame.HalfPitchForVerticalR[i];
				result.Add(profileNode);
				bottomRightSegmentGroup.Segments[i].LeftNodeUID = profileNode.UID;
				profileNode.RightSegmentUID = bottomRightSegmentGroup.Segments[i].UID;

				if (i != 0)
				{
					bottomRightSegmentGroup.Segments[i].RightNodeUID = result[rIndex + (i - 1)].UID;
				}

				if (i + 1 != BottomFrame.L_R.Count)
				{
					profileNode.LeftSegmentUID = bottomRightSegmentGroup.Segments[i + 1].UID;
				}
				bottomRightSegmentGroup.Segments[i].Length = BottomFrame.L_R[i];
				bottomRightSegmentGroup.Segments[i].Number = i;
				bottomRightSegmentGroup.Segments[i].Pitch = BottomFrame.PitchR[i];
				bottomRightSegmentGroup.Segments[i].PitchOnZPlane = BottomFrame.PitchRonZplane[i];
				if (DoubleUtilities.IsDoublesEqual(bottomRightSegmentGroup.Segments[i].Pitch, Math.PI * 2))
				{
					bottomRightSegmentGroup.Segments[i].Pitch = 0;
				}

				profileNode.NeedsVerticalStud = BottomFrame.IsPerpendicular(BottomFrame.PitchR[i]);
			}


			// The miter uses the per-call flags stored by GetBottomProfileModel, and it runs after
			// all UIDs and pitches are set.
			var miterProvider = new BottomPlateEndPointMiter(_frame, _frameHost.Document, _externalRidgeBlock, _isOpeningProfile, _isSillFrame);
			miterProvider.FillPlanes(bottomLeftSegmentGroup, bottomRightSegmentGroup, StudType.BottomStud);

			try
			{
				for (var i = 0; i < result.Count; i++)
				{
					var isParallelInInspectedPlane = true;
					bool isOpening = false;
					var profileNode = result[i];
					var leftSegment = ProfileSegmentUtils.Find(bottomLeftSegmentGroup, bottomRightSegmentGroup, profileNode.LeftSegmentUID);
					var rightSegment = ProfileSegmentUtils.Find(bottomLeftSegmentGroup, bottomRightSegmentGroup, profileNode.RightSegmentUID);

					// A node missing a right segment is the last left node. It borrows the right
					// segment of the first node missing a left segment, which is the last right
					// node, so the two nodes where the sides meet see each other's segments.
					if (rightSegment == null && String.IsNullOrWhiteSpace(profileNode.RightSegmentUID))
					{
						var node = result.FirstOrDefault(x => String.IsNullOrWhiteSpace(x.LeftSegmentUID));
						if (node != null)
						{
							rightSegment = ProfileSegmentUtils.Find(bottomLeftSegmentGroup, bottomRightSegmentGroup, node.RightSegmentUID);
						}
					}

					if (leftSegment == null && String.IsNullOrWhiteSpace(profileNode.LeftSegmentUID))
					{
						var node = result.FirstOrDefault(x => String.IsNullOrWhiteSpace(x.RightSegmentUID));
						if (node != null)
						{
							leftSegment = ProfileSegmentUtils.Find(bottomLeftSegmentGroup, bottomRightSegmentGroup, node.LeftSegmentUID);
						}
					}

					if (leftSegment != null && rightSegment != null)
					{
						// isOpening is always false and isParallelInInspectedPlane always true
						// here. When the real pitch is perpendicular, IsAngle90 decides whether
						// the left segment must stay unshortened.
						if (ProfileSegment.CurrentPitchIsPerpendicular(leftSegment.GetRealPitch(isOpening, frameBottomToTopDirection)))
						{
							if (MitterByParameters.IsAngle90(leftSegment.GetRealPitch(isOpening, frameBottomToTopDirection), isParallelInInspectedPlane))
							{
								profileNode.PerpendicularInfo = new PerpendicularSegmentsProfileNodeData() { LeftSegmentMustRemainUnshorthened = false };

							}
							else
							{
								profileNode.PerpendicularInfo = new PerpendicularSegmentsProfileNodeData() { LeftSegmentMustRemainUnshorthened = true };
							}

							profileNode.PerpendicularInfo.LeftSegmentIsPerpendicular = true;
						}

						if (ProfileSegment.CurrentPitchIsPerpendicular(rightSegment.GetRealPitch(isOpening, frameBottomToTopDirection)))
						{
							if (MitterByParameters.IsAngle90(rightSegment.GetRealPitch(isOpening, frameBottomToTopDirection), isParallelInInspectedPlane))
							{
								// The ?? keeps any info already created for the left segment, so
								// at a joint where both segments are perpendicular, the left
								// segment's choice of LeftSegmentMustRemainUnshorthened wins.
								profileNode.PerpendicularInfo = profileNode.PerpendicularInfo ?? new PerpendicularSegmentsProfileNodeData() { LeftSegmentMustRemainUnshorthened = false };

							}
							else
							{
								profileNode.PerpendicularInfo = profileNode.PerpendicularInfo ?? new PerpendicularSegmentsProfileNodeData() { LeftSegmentMustRemainUnshorthened = true };
							}

							profileNode.PerpendicularInfo.RightSegmentIsPerpendicular = true;
						}
					}
				}
			}
			catch
			{

			}

			// The returned list is the same node list; filtering only sets Deleted flags on its
			// nodes.
			var filteredList = FilterOut90DegreeNodes(result, bottomLeftSegmentGroup, bottomRightSegmentGroup, frameBottomToTopDirection);
			return filteredList;
		}

		/// <summary>
		/// Marks nodes as Deleted without removing them. The nodes are sorted left to right and
		/// walked in consecutive pairs, each pair compared by the node points from
		/// GetBottomProfileNodePoint; the end nodes of each side are handled afterwards. Example:
		/// when the next node lies straight below the current one, the current (upper) node is
		/// deleted. When it lies straight above, the next node is deleted.
		/// </summary>
		private static List<BottomProfileNode> FilterOut90DegreeNodes(List<BottomProfileNode> topProfileNodes, LeftProfileSegmentGroup<BottomProfileSegment> topLeftSegmentGroup, RightProfileSegmentGroup<BottomProfileSegment> topRightSegmentGroup, XYZ frameBottomToTopDirection)
		{
			try
			{
				// After negation the direction points from top to bottom, so an exact match below
				// means the next node is the lower one.
				frameBottomToTopDirection = frameBottomToTopDirection.Negate();
				var sortedFromLeftToRight = topProfileNodes.SortFromLeftToRight();

				if (sortedFromLeftToRight.Count > 1)
				{

					for (int i = 0; i < sortedFromLeftToRight.Count - 1; i++)
					{
						var current = GetBottomProfileNodePoint(topLeftSegmentGroup, topRightSegmentGroup, sortedFromLeftToRight, i);
						var next = GetBottomProfileNodePoint(topLeftSegmentGroup, topRightSegmentGroup, sortedFromLeftToRight, i + 1);

						if (current != null && next != null)
						{
							var vector = current.GetVector(next);
							if (vector.IsVectorsEqualAnySide(frameBottomToTopDirection))
							{
								if (vector.IsVectorsEqual(frameBottomToTopDirection))
								{
									sortedFromLeftToRight[i].Deleted = true;
								}
								else
								{
									sortedFromLeftToRight[i + 1].Deleted = true;
								}
							}
							else if (vector.IsVectorsEqualAnySide(XYZ.Zero))
							{
								// When the vector matches XYZ.Zero, the two node points coincide,
								// and a Deleted flag on the current node carries over to the next.
								if (sortedFromLeftToRight[i].Deleted)
								{
									sortedFromLeftToRight[i + 1].Deleted = true;
								}
							}
						}
					}

					// The last left node and the first right node in sorted order are the two
					// nodes where the sides meet. Either one is null when that side has no nodes.
					var leftProfileWithOutIntersectionSegment = sortedFromLeftToRight.LastOrDefault(x => x is BottomLeftProfileNode);
					var rightProfileWithOutIntersectionSegment = sortedFromLeftToRight.FirstOrDefault(x => x is BottomRightProfileNode);

					if (leftProfileWithOutIntersectionSegment != null && rightProfileWithOutIntersectionSegment != null)
					{
						// When both junction nodes survive, only the left one is deleted. When
						// either is already deleted, both are marked.
						if (!leftProfileWithOutIntersectionSegment.Deleted && !rightProfileWithOutIntersectionSegment.Deleted)
						{
							//мы хотим оставить последним - правый
							leftProfileWithOutIntersectionSegment.Deleted = true;
						}
						else
						{
							leftProfileWithOutIntersectionSegment.Deleted = true;
							rightProfileWithOutIntersectionSegment.Deleted = true;
						}
					}

					// With only one side present, the last node in sorted order is deleted.
					if (leftProfileWithOutIntersectionSegment == null && sortedFromLeftToRight.Any())
					{
						sortedFromLeftToRight.LastOrDefault().Deleted = true;
					}

					if (rightProfileWithOutIntersectionSegment == null && sortedFromLeftToRight.Any())
					{
						sortedFromLeftToRight.LastOrDefault().Deleted = true;
					}
				}
				else if (sortedFromLeftToRight.Any())
				{
					// A single node is always flagged Deleted.
					sortedFromLeftToRight.FirstOrDefault().Deleted = true;
				}
			}
			catch
			{

			}

			// Any exception leaves the flags as far as they got and still returns the input list.
			return topProfileNodes;
		}

		/// <summary>
		/// Returns the end point of the node's left segment, or the start point of its right
		/// segment when the node has no left segment. It returns null when the lookup or the curve
		/// access throws.
		/// </summary>
		private static XYZ GetBottomProfileNodePoint(LeftProfileSegmentGroup<BottomProfileSegment> topLeftSegmentGroup, RightProfileSegmentGroup<BottomProfileSegment> topRightSegmentGroup, List<BottomProfileNode> sortedFromLeftToRight, int i)
		{
			try
			{
				var segment = ProfileSegmentUtils.Find(topLeftSegmentGroup, topRightSegmentGroup, sortedFromLeftToRight[i].LeftSegmentUID);

				if (segment == null)
				{
					segment = ProfileSegmentUtils.Find(topLeftSegmentGroup, topRightSegmentGroup, sortedFromLeftToRight[i].RightSegmentUID);
					return segment.ProfileCurve.GetStartPoint();
				}
				else
				{
					return segment.ProfileCurve.GetEndPoint();
				}
			}
			catch
			{
			}

			return null;
		}
	}
}
