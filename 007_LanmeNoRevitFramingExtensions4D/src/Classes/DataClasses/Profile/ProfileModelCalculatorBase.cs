/*
 * Base class for profile calculators: it holds the frame, host, datum plane and core-layer data,
 * and turns profile segments that openings have split into a trimmed, linked set. FillUncutInfo
 * takes each uncut segment and collects the left and right segments that lie on its line. It
 * records on the uncut segment its side, end node UIDs, length and pitch. It then pulls back every
 * inner end of those pieces, away from the nearest opening, by that opening's side offset plus the
 * width of the elements framing it, and records the cut and lengthen data on the piece.
 * SetSegmentSlopedFaceInfo separately copies sloped-face join angle and normal settings onto
 * segments from the joined sloped-face info given at construction. Failures in any step are caught
 * and swallowed, so segments can be left partly updated.
 */
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using static LanmeNo.GeometryAnalyzer.Analyzers.ReintersectOnLayerByPlane;
using LanmeNo.Repository;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    public class ProfileModelCalculatorBase
    {
        /// <summary>
        /// Datum plane whose LeftToRight direction is the axis along which opening offsets and
        /// half-widths are measured before they are converted onto a segment's direction.
        /// </summary>
        protected FrameDatumPlane DatumPlane;
        protected XYZ ProfileTopCenterPoint;
        protected readonly TotalFrame _frame;
        protected readonly FramingHost _frameHost;
        /// <summary>
        /// Core layer width passed to the trimmer when it works out pass-through distances for
        /// joined openings.
        /// </summary>
        private readonly double _coreLayerWidth;
        /// <summary>
        /// Source of the sloped-face settings: each profile curve is matched against it by geometry
        /// in SetSegmentSlopedFaceInfo. May be null, in which case no settings are copied.
        /// </summary>
        private ProfileEdgeCurvesWithSlopedFaceInfo _profileCurvesWithJoinedSlopedFaceInfo;
        protected readonly CompoundStructureLayerInfo _coreLayerInfo;

        public bool UseCenterAnSplitToLeftRightSegmnetGroups = true;

        /// <summary>
        /// Only stores the arguments; nothing is validated or computed here, so later calls depend
        /// on the caller passing consistent frame, host and plane objects.
        /// </summary>
        public ProfileModelCalculatorBase(FrameDatumPlane datumPlane, XYZ profileCenterPoint, TotalFrame frame,
            FramingHost frameHost, double coreLayerWidth, ProfileEdgeCurvesWithSlopedFaceInfo profileCurvesWithJoinedSlopedFaceInfo,
            CompoundStructureLayerInfo coreLayerInfo)
        {
            _profileCurvesWithJoinedSlopedFaceInfo = profileCurvesWithJoinedSlopedFaceInfo;
            DatumPlane = datumPlane;
            ProfileTopCenterPoint = profileCenterPoint;
            _frame = frame;
            _frameHost = frameHost;
            _coreLayerWidth = coreLayerWidth;
            _coreLayerInfo = coreLayerInfo;
        }

        /// <summary>
        /// For each uncut segment, finds the cut pieces on its line and, when openings exist, trims
        /// each piece's inner ends back to clear the adjacent opening. The cut pieces are changed
        /// in place (curve, length, slopes, flags, lengthen info), and so are the uncut segments
        /// (side, node UIDs, length, pitch).
        /// </summary>
        protected void FillUncutInfo<T, Y>(
            Document doc,
            List<FrameOpening> frameOpenings,
            List<T> uncutSegments,
            List<T> leftSegments,
            List<T> rightSegments,
            List<Y> profileNodes,
            bool prioritizeCorrectBehaviourForDifferentHorSlopedOffsets,
            bool isProfileRecaclulatedBecauseOfDifferentOffsetsOrRotateBySlope)
            where T : ProfileSegment
            where Y : ProfileNode
        {
            try
            {
                // Every uncut segment is handled on its own, so one uncut line's pieces never
                // affect another's.
                foreach (var uncut in uncutSegments)
                {
                    var uncutLine = uncut.ProfileCurve.GetLine();
                    List<T> segmentCuts = new List<T>();
                    // Left pieces whose line the intersection test reports as Equal to the uncut
                    // line are added in their list order. Right pieces are added after them in
                    // reverse, which gives the order the first and last lookups below depend on.
                    segmentCuts.AddRange(leftSegments?.FindAll(x => x.ProfileCurve.GetLine().Intersect(uncutLine) == SetComparisonResult.Equal).ToList());
                    var rightCuts = rightSegments?.FindAll(x => x.ProfileCurve.GetLine().Intersect(uncutLine) == SetComparisonResult.Equal).ToList();
                    rightCuts.Reverse();
                    segmentCuts.AddRange(rightCuts);
                    if (segmentCuts.Count > 0)
                    {
                       
                        // Joined openings are flattened into their single openings so that the
                        // nearest-opening search can match each member individually.
                        var frameOpeningsList = frameOpenings.SelectMany(x => x.GetSingleFrameOpenings(false)).ToList();
                       

                        // If the only piece is the uncut line itself in either direction
                        // (tolerance 0.0001), nothing was split and the segment is left untouched.
                        // Two or more pieces, or one shorter piece, mean openings cut it.
                        if (segmentCuts.Count != 1 || !uncutLine.AreEqualInAnyDirection(segmentCuts[0].ProfileCurve.GetLine(), 0.0001))
                        {
                            SetUncutSegmentSide<T, Y>(uncut, segmentCuts);
                            // Only the first collected piece is flagged to place the uncut
                            // segment, so it is placed once for the whole group.
                            segmentCuts[0].PlaceUncutSegment = true;
                            segmentCuts.ForEach(x => x.UnCutSegment = uncut);
                            
                            SetUncutProfileNodes<T,Y>(uncut, segmentCuts, profileNodes);
                           
                            uncut.Length = uncutLine.ApproximateLength;
                            // Pitch values are taken from the first piece, on the basis that every
                            // piece lies on the same line as the uncut segment.
                            uncut.Pitch = segmentCuts[0].Pitch;
                            uncut.PitchOnZPlane = segmentCuts[0].PitchOnZPlane;

                            // The uncut end points are the reference for telling original ends
                            // apart from ends created by an opening split.
                            var uStart = CurveUtils.GetEndPoint(uncutLine, 0);
                            var uEnd = CurveUtils.GetEndPoint(uncutLine, 1);
                            var uVector = VectorUtils.GetVector(uStart, uEnd);

                            // Without openings there is nothing to measure clearances from, so the
                            // pieces keep their curves.
                            if (frameOpeningsList != null && frameOpeningsList.Count > 0)
                            {
                                foreach (var cut in segmentCuts)
                                {
                                    try
                                    {

                                        var cutStart = cut.ProfileCurve.GetStartPoint();
                                        var cutEnd = cut.ProfileCurve.GetEndPoint();
                                        // From here on each piece's own direction is used, and the
                                        // trim distance is measured along it.
                                        uVector = cut.ProfileCurve.GetVector();
                                        // An end matching neither uncut end point is an inner end
                                        // made by an opening split, and only such ends are
                                        // trimmed. A piece spanning the full uncut line is not
                                        // trimmed at all.
                                        var startNotEqualToUncutPoints = !PointUtils.IsTwoPointsEqual(cutStart, uStart) && !PointUtils.IsTwoPointsEqual(cutStart, uEnd);
                                        var endNotEqualToUncutPoints = !PointUtils.IsTwoPointsEqual(cutEnd, uStart) && !PointUtils.IsTwoPointsEqual(cutEnd, uEnd);
                                        if (startNotEqualToUncutPoints)
                                        {

                                            // Picks the nearest opening whose location lies
                                            // against LeftToRight from the piece start (or exactly
                                            // at it), meaning the opening lies to the left of this
                                            // start. If none qualifies, the nearest opening in any
                                            // direction is used.
                                            var foOnSide = frameOpeningsList.OrderBy(x => x.OpeningInfo.LocationPoint.GetXYZ().DistanceTo(cutStart)).FirstOrDefault(op =>
                                            {
                                                var opStart = VectorUtils.GetVector(cutStart, op.OpeningInfo.LocationPoint.GetXYZ());
                                                return VectorUtils.IsVectorPointingToSide(opStart, _frameHost.Fv.LeftToRight.Negate(), 0) || VectorUtils.IsZero(opStart);
                                            });
                                            if (foOnSide == null)
                                            {
                                                foOnSide = frameOpeningsList.OrderBy(x => x.OpeningInfo.LocationPoint.GetXYZ().DistanceTo(cutStart)).FirstOrDefault();
                                            }
                                           
                                            var dir = VectorUtils.GetVector(foOnSide.OpeningInfo.LocationPoint.GetXYZ(), cutStart);
                                            dir = uVector;
                                           
                                            double w = 0;
                                            double offsetXHalf = 0;
                                            // The opening lies before the start, so its right-side
                                            // offset is the one facing this piece.
                                            var offset = foOnSide.OpeningInfo.OffsetInfo.RightOffset;
                                            // Checks whether this opening belongs to a joined
                                            // opening, whose in-between trimmer defines the
                                            // clearance instead of the opening's own side
                                            // elements.
                                            var foTJ = frameOpenings.Find(x => x.IsJoinedOpening() && x.JoinedOpening.OpeningsInJoin.Any(y => y.IsEqualOpenings(foOnSide)));
                                            if (foTJ != null)
                                            {
                                                try
                                                {
                                                    var ibership = new InBetweenBase(_frameHost, _frame, _frameHost.Fv);
                                                    // Only the in-between whose left item is this
                                                    // opening is relevant, since the piece starts to the
                                                    // right of that opening.
                                                    var inBetween = ibership.GetInBetweens(foTJ.JoinedOpening, false).Find(z => z.InBetween.Left.Item == foOnSide.OpeningInfo.OpeningUID);
                                                    if (inBetween != null)
                                                    {
                                                        
                                                        // When this call returns false, the pass-through
                                                        // outputs give the flange width and the half
                                                        // clearance (the sum of both pass-through
                                                        // distances). Otherwise the width of the first item
                                                        // of the bottom trimmer's double join is used,
                                                        // halved for the clearance. A null width leaves both
                                                        // at zero.
                                                        if (!inBetween.Config.Trimmer.GetPassThroughDistanceBottom(_frameHost.Fv, inBetween,
                                                                _frameHost.Document,_frame.CommonWallFrameInfo.ToolsSettings,
                                                                _coreLayerWidth,
                                                                 out var fPassThrough,
                                                                out var sPassThrough, out var legthenPassThrough, out var tcType, true, true))
                                                        {
                                                            w = legthenPassThrough;
                                                            offsetXHalf = fPassThrough + sPassThrough ;
                                                        }
                                                        else
                                                        {
                                                            try
                                                            {
                                                                var wdith = inBetween.Config.BottomTrimmer.DoublePositionJoin.GetFirstItemSideWidth(doc, _frame.GetCurrentLayerWidth());

                                                                if (wdith != null)
                                                                {
                                                                    offsetXHalf = (double)wdith / 2;
                                                                    w = (double)wdith;
                                                                }
                                                            }
                                                            catch { }
                                                        }
                                                        // A trimmer that excludes opening side offsets
                                                        // clears only the element width, so the opening's
                                                        // offset drops to zero.
                                                        if (!inBetween.Config.Trimmer.IncludeOpeningSideOffsets)
                                                        {

                                                            offset = 0;
                                                        }
                                                    }
                                                }
                                                catch { }
                                            }
                                            else
                                            {

                                                // Single opening: the clearance is half the width of
                                                // the innermost elements at the bottom on the
                                                // opening's right side. For example, a width of 0.3
                                                // gives 0.15.
                                                w = foOnSide.GetMostInsideElementsWidthAtBottom(doc, Frame.FrameSide.Right, _frame);
                                                offsetXHalf = w / 2;
                                            }
                                            // The piece's left node loses its DLR value and the
                                            // start slope is recomputed from the piece direction
                                            // against the frame vector. Trimming along the same
                                            // line keeps that direction unchanged.
                                            var node = profileNodes.Find(x => x.UID == cut.LeftNodeUID);
                                            if (node != null)
                                            {
                                                node.DLR = 0;
                                                cut.SlopeP0 = BeamCreator.GetSlope(cut.ProfileCurve.GetVector(), _frame.CommonWallFrameInfo.FrameV, true);
                                            }

                                            // When the width parameter drives the opening size,
                                            // the start is first moved to the opening's right
                                            // edge. The opening location is projected into the
                                            // host plane through the start and shifted by half the
                                            // width along LeftToRight. It is then dropped
                                            // vertically onto the plane that contains the piece
                                            // direction and the host normal, so the point stays on
                                            // the piece's line.
                                            if (foOnSide.OpeningInfo.WidthParameterDrivesOpeningSize(DatumPlane))
                                            {
                                                var projCutStart = ProjectionUtils.PointProjectionOnPlane(Plane.CreateByNormalAndOrigin(_frameHost.Fv.Normal, cutStart), foOnSide.OpeningInfo.LocationPoint.GetXYZ());

                                                var cutVPl = Plane.CreateByNormalAndOrigin(cut.ProfileCurve.GetVector().CrossProduct(_frameHost.Fv.Normal), cutStart);

                                                var newCs = projCutStart + DatumPlane.LeftToRight * foOnSide.OpeningInfo.Width / 2;

                                                newCs = IntersectionUtils.CurvePlaneIntersection(LineUtils.NewLineUnbound(newCs, _frameHost.Fv.BottomToTop), cutVPl, true);

                                                cutStart = newCs;
                                            }

                                            // New start: the clearance (offset + offsetXHalf),
                                            // measured along LeftToRight, is converted into a
                                            // distance along the piece direction and added to the
                                            // start. For example, an offset of 0.1 and a
                                            // half-width of 0.05 give a clearance of 0.15 to
                                            // convert.
                                            var nP = cutStart + dir * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(offset + offsetXHalf, DatumPlane.LeftToRight, dir);
                                            var nCurve = LineUtils.NewLineBound(nP, cutEnd);
                                            // The piece keeps its original end and now starts
                                            // clear of the opening.
                                            cut.ProfileCurve.SetCurve(nCurve);

                                            // The local start is updated so that the end-side trim
                                            // below builds its line from the already trimmed start
                                            // and keeps both trims.
                                            cutStart = nP;
                                            cut.StartIsCuttedByOpening = true;
                                            cut.StartIsCuttedFlange = w;
                                            
                                            // For bottom segments whose opening has no valid
                                            // bottom side, the uncut segment's start is moved to
                                            // the same trimmed point and its length is refreshed
                                            // to match.
                                            if (!foOnSide.OpeningInfo.IsOpeningBottomSideValid() && uncut is BottomProfileSegment)
                                            {
                                                uncut.ProfileCurve.SetCurve(LineUtils.NewLineBound(cutStart, uncut.ProfileCurve.GetEndPoint()));

                                                uncut.Length = uncut.ProfileCurve.GetCurve().ApproximateLength;
                                            }
                                            
                                            // Records that the left end is extended by other
                                            // elements up to the trimmed point, along the host's
                                            // LeftToRight.
                                            cut.LeftLengthen = new EndLengthen(_frameHost.Fv.LeftToRight, nP, EndLengthenType.ExternallyLengthenedByOtherElements);
                                        }
                                        // End side mirrors the start side: the opening searched
                                        // for lies in the LeftToRight direction from the end, and
                                        // its left-side offset faces the piece.
                                        if (endNotEqualToUncutPoints)
                                        {
                                            var foOnSide = frameOpeningsList.OrderBy(x => x.OpeningInfo.LocationPoint.GetXYZ().DistanceTo(cutEnd)).FirstOrDefault(op =>
                                            {
                                                var opEnd = VectorUtils.GetVector(cutEnd, op.OpeningInfo.LocationPoint.GetXYZ());
                                                return VectorUtils.IsVectorPointingToSide(opEnd, _frameHost.Fv.LeftToRight, 0) || VectorUtils.IsZero(opEnd);
                                            });
                                            if (foOnSide == null)
                                            {
                                                foOnSide = frameOpeningsList.OrderBy(x => x.OpeningInfo.LocationPoint.GetXYZ().DistanceTo(cutEnd)).FirstOrDefault();
                                            }
                                            
                                            double w = 0;
                                            double offsetXHalf = 0;
                                            var offset = foOnSide.OpeningInfo.OffsetInfo.LeftOffset;
                                            var foTJ = frameOpenings.Find(x => x.IsJoinedOpening() && x.JoinedOpening.OpeningsInJoin.Any(y => y.IsEqualOpenings(foOnSide)));
                                            if (foTJ != null)
                                            {
                                                try
                                                {
                                                    var ibership = new InBetweenBase(_frameHost, _frame, _frameHost.Fv);
                                                    // Matches the in-between whose right item is this
                                                    // opening, since the piece ends to the left of it.
                                                    // The pass-through call below is made with its first
                                                    // flag false, where the start side passed true.
                                                    var inBetween = ibership.GetInBetweens(foTJ.JoinedOpening, false).Find(z => z.InBetween.Right.Item == foOnSide.OpeningInfo.OpeningUID);
                                                    if (inBetween != null)
                                                    {
                                                        if (!inBetween.Config.Trimmer.GetPassThroughDistanceBottom(_frameHost.Fv, inBetween,
                                                                _frameHost.Document, _frame.CommonWallFrameInfo.ToolsSettings,
                                                           _coreLayerWidth,
                                                                out var fPassThrough,
                                                                out var sPassThrough, out var legthenPassThrough,out var tcType, false, true))
                                                        {
                                                            w = legthenPassThrough;
                                                            offsetXHalf = fPassThrough + sPassThrough;
                                                        }
                                                        else
                                                        {
                                                            try
                                                            {
                                                                var wdith = inBetween.Config.BottomTrimmer.DoublePositionJoin.GetFirstItemSideWidth(doc, _frame.GetCurrentLayerWidth());

                                                                if (wdith != null)
                                                                {
                                                                    offsetXHalf = (double)wdith / 2;
                                                                    w = (double)wdith;
                                                                }
                                                            }
                                                            catch { }
                                                        }
                                                        if (!inBetween.Config.Trimmer.IncludeOpeningSideOffsets)
                                                        {

                                                            offset = 0;
                                                        }
                                                    }
                                                }
                                                catch { }
                                            }
                                            else
                                            {
                                                // The innermost elements are measured on the
                                                // opening's left side, the side that faces the piece
                                                // end.
                                                w = foOnSide.GetMostInsideElementsWidthAtBottom(doc, Frame.FrameSide.Left, _frame);
                                                offsetXHalf = w / 2;
                                            }
                                            // The trim direction points from the opening toward
                                            // the piece start. If the piece runs left to right,
                                            // the opening lies past the end, this vector opposes
                                            // uVector, and dir becomes -uVector, moving the end
                                            // back toward the start.
                                            var dir = VectorUtils.GetVector(foOnSide.OpeningInfo.LocationPoint.GetXYZ(), cutStart);
                                            if (VectorUtils.IsVectorPointingToSide(dir, uVector, 0))
                                            {
                                                dir = uVector;
                                            }
                                            else
                                            {
                                                dir = uVector.Negate();
                                            }
                                            // The right node loses its DLR value and the end slope
                                            // is recomputed, matching the handling of the left
                                            // node on the start side.
                                            var node = profileNodes.Find(x => x.UID == cut.RightNodeUID);
                                            if (node != null)
                                            {
                                                node.DLR = 0;
                                                cut.SlopeP1 = BeamCreator.GetSlope(cut.ProfileCurve.GetVector(), _frame.CommonWallFrameInfo.FrameV, true);
                                            }       

                                            if (foOnSide.OpeningInfo.WidthParameterDrivesOpeningSize(DatumPlane))
                                            {
                                                var projCutStart = ProjectionUtils.PointProjectionOnPlane(Plane.CreateByNormalAndOrigin(_frameHost.Fv.Normal, cutEnd), foOnSide.OpeningInfo.LocationPoint.GetXYZ());

                                                var cutVPl = Plane.CreateByNormalAndOrigin(cut.ProfileCurve.GetVector().CrossProduct(_frameHost.Fv.Normal), cutEnd);

                                                // The opening's left edge is reached by moving half
                                                // the opening width against LeftToRight from its
                                                // projected location, and the result is then dropped
                                                // onto the piece's line as on the start side.
                                                var newCs = projCutStart + DatumPlane.LeftToRight.Negate() * foOnSide.OpeningInfo.Width / 2;

                                                newCs = IntersectionUtils.CurvePlaneIntersection(LineUtils.NewLineUnbound(newCs, _frameHost.Fv.BottomToTop), cutVPl, true);

                                                cutEnd = newCs;
                                            }
                                            var nP = cutEnd + dir * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(offset + offsetXHalf, DatumPlane.LeftToRight, dir);
                                            // Builds the line from the start, which may already be
                                            // trimmed, to the new end point.
                                            var nCurve = LineUtils.NewLineBound(cutStart, nP);
                                            cut.ProfileCurve.SetCurve(nCurve);
                                            cut.EndIsCuttedByOpening = true;
                                            cut.EndIsCuttedByFlange = w;
                                            
                                            // For bottom segments whose opening has no valid
                                            // bottom side, the uncut segment's end is pulled back
                                            // to the same point and its length is refreshed.
                                            if (!foOnSide.OpeningInfo.IsOpeningBottomSideValid() && uncut is BottomProfileSegment)
                                            {

                                                uncut.ProfileCurve.SetCurve(LineUtils.NewLineBound(uncut.ProfileCurve.GetStartPoint(), nP));
                                                uncut.Length = uncut.ProfileCurve.GetCurve().ApproximateLength;
                                            }
                                            
                                            cut.RightLengthen = new EndLengthen(_frameHost.Fv.LeftToRight, nP, EndLengthenType.ExternallyLengthenedByOtherElements);
                                        }
                                        // Length is refreshed once, after both possible trims, so
                                        // it reflects the final curve.
                                        cut.Length = cut.ProfileCurve.GetLength();
                                    }
                                    catch
                                    {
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
           
        }

        /// <summary>
        /// Picks the side recorded on the uncut segment from its pieces. FillUncutInfo calls it
        /// only with a non-empty list.
        /// </summary>
        public static void SetUncutSegmentSide<T, Y>(T uncut, List<T> segmentCuts) where T : ProfileSegment where Y : ProfileNode
        {
            // Pieces on mixed sides: Left wins if there is a left piece numbered 0, then Right if
            // there is a right piece numbered 0, and Left is the default otherwise.
            if (segmentCuts.Select(x => x.Side).Distinct().Count() > 1)
            {
                var leftCut = segmentCuts.Find(x => x.Side == LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide.Left && x.Number == 0) != null;
                var rightCut = segmentCuts.Find(x => x.Side == LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide.Right && x.Number == 0) != null;
                if (leftCut)
                {
                    uncut.Side = LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide.Left;
                }
                else if (rightCut)
                {
                    uncut.Side = LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide.Right;
                }
                else
                {
                    uncut.Side = LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide.Left;
                }
            }
            else
            {
                // All pieces share one side, so the last piece's side is that side.
                uncut.Side = segmentCuts.Last().Side;

            }
        }

        /// <summary>
        /// Links the uncut segment to the outer nodes of its pieces: the left node from the first
        /// piece and the right node from the last, following the collection order used in
        /// FillUncutInfo.
        /// </summary>
        public static void SetUncutProfileNodes<T, Y>(T uncut, List<T> segmentCuts, List<Y> profileNodes)
            where T : ProfileSegment
            where Y : ProfileNode
        {
            SetUncutLeftProfileNode<T, Y>(uncut, segmentCuts, profileNodes);
            SetUncutRightProfileNode<T, Y>(uncut, segmentCuts, profileNodes);
        }

        public static void SetUncutRightProfileNode<T, Y>(T uncut, List<T> segmentCuts, List<Y> profileNodes)
            where T : ProfileSegment
            where Y : ProfileNode
        {
            try
            {
                if (segmentCuts.Any())
                {
                    // With right pieces added in reverse, the last piece is the right piece listed
                    // first in the right-segment list.
                    uncut.RightNodeUID = segmentCuts.Last().RightNodeUID;
                }
                else
                {

                    // With no pieces, the last profile node is used. An empty node list throws,
                    // the exception is swallowed, and the UID stays as it was.
                    uncut.RightNodeUID = profileNodes.Last().UID;
                }
            }
            catch { }
        }
        public static void SetUncutLeftProfileNode<T, Y>(T uncut, List<T> segmentCuts, List<Y> profileNodes)
            where T : ProfileSegment
            where Y : ProfileNode
        {
            try
            {
                if (segmentCuts.Any())
                {
                    uncut.LeftNodeUID = segmentCuts.First().LeftNodeUID;
                }
                else
                {
                    // With no pieces, the first profile node is used, and an empty node list
                    // leaves the UID unchanged through the swallowed exception.
                    uncut.LeftNodeUID = profileNodes.First().UID;
                }
            }
            catch { }
        }

        /// <summary>
        /// Sets information about how individual profile curves are intersecting to the sloped faces.
        /// </summary>
        /// <typeparam name="T">A class which inherits from ProfileSegment</typeparam>
        /// <param name="profileCurves">A list of profile curves.</param>
        protected void SetSegmentSlopedFaceInfo<T>(List<T> profileCurves) where T : ProfileSegment
        {
            CurveAndParameters segmentCurve;
            double segmentIntersectAngle;
            SerializableXYZ segmentIntersectNormal;

            try
            {
                // Each segment is matched to the sloped-face data by its current curve geometry,
                // so this should run on curves in their final shape.
                foreach (var curve in profileCurves)
                {
                    // With no sloped-face info given at construction, no segment receives any
                    // setting.
                    if (_profileCurvesWithJoinedSlopedFaceInfo != null)
                    {
                        segmentCurve = _profileCurvesWithJoinedSlopedFaceInfo.FindByCurve(curve.ProfileCurve.GetCurve());

                        // In some cases, curves could be null, so do a null check on them.
                        if (segmentCurve != null && segmentCurve.GetSetting($"{nameof(ReintersectOnLayerByPlane.CurveAndParameters.ThisProfileCurveJoinsToSlopedFaceAtAngle)}", out segmentIntersectAngle))
                        {
                            // The setting key is the name of the CurveAndParameters property, so
                            // the same key string is used for reading and for writing.
                            curve.SetSetting($"{nameof(ReintersectOnLayerByPlane.CurveAndParameters.ThisProfileCurveJoinsToSlopedFaceAtAngle)}", segmentIntersectAngle);
                        }

                        if (segmentCurve != null && segmentCurve.GetSetting($"{nameof(ReintersectOnLayerByPlane.CurveAndParameters.ThisProfileCurveJoinsToSlopedFaceWithNormal)}", out segmentIntersectNormal))
                        {
                            // The normal is copied independently of the angle, so a segment may
                            // receive either one, both, or neither.
                            curve.SetSetting($"{nameof(ReintersectOnLayerByPlane.CurveAndParameters.ThisProfileCurveJoinsToSlopedFaceWithNormal)}", segmentIntersectNormal);
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
