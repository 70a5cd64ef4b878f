/*
 * Builds oriented boxes around the parts of a wall frame that framing members must avoid or
 * respect: openings, ridges, wall ends and T-joins. It also tests beam location lines against
 * those boxes. Box builders start from profile points and push them along the frame's vectors
 * (start-to-end, normal, bottom-to-top) by offsets taken from openings, headers, sills and
 * measured beams. The intersection tests widen one location line into several parallel lines using
 * the family symbol's height and facing, and report a hit if any of them touches any box. Most
 * methods catch every exception. A failing item is then skipped, list builders return whatever
 * succeeded (possibly an empty list), and single-box builders return null or an all-zero box.
 * GetBoxesFromElements works differently: it measures the already placed beams rather than the
 * profile geometry.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Bounding
{
    public static class OrientedXyzBoxUtils
    {
        /// <summary>
        /// Returns one box per frame opening, or one box per member opening for joined openings
        /// when getJoinedAsSeparate is set. The box height passed to GetOpeningBox is fixed at 1.
        /// The optional predicate decides real-width calculation per opening and overrides the
        /// calculateRealBoxWidth argument. A frame without openings, or any failure before the
        /// loop, gives an empty list.
        /// </summary>
        public static List<LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox> GetOpeningBoxes(LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame frame, Autodesk.Revit.DB.Document doc, bool calculateRealBoxHeight = false,
            bool calculateRealBoxWidth = true, bool getJoinedAsSeparate = false,
            bool addWidthTolerance = true, Predicate<FrameOpening> calculateRealBoxWidthPredicate = null)
        {
            List<LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox> boxes = new List<LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox>();
            try
            {
                if (frame.HasFrameOpenings())
                {
                    Autodesk.Revit.DB.XYZ frameDirection = frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                    Autodesk.Revit.DB.XYZ facingDirection = frame.CommonWallFrameInfo.FrameV.Normal;
                    Autodesk.Revit.DB.XYZ bottomToTopDirection = frame.CommonWallFrameInfo.FrameV.BottomToTop;
                    double boxHeight = 1;
                    if (calculateRealBoxWidthPredicate == null)
                    {
                        calculateRealBoxWidthPredicate = (fOp) => calculateRealBoxWidth;
                    }
                    foreach (FrameOpening fOpenining in frame.FrameOpenings)
                    {
                        // Each opening has its own try, so one opening that throws is left out and
                        // the others are still boxed.
                        try
                        {
                            calculateRealBoxWidth = calculateRealBoxWidthPredicate(fOpenining);

                            if (getJoinedAsSeparate && fOpenining.IsJoinedOpening())
                            {
                                // List<PolygonBoxXYZ> can be added to a List<OrientedXYZBox> only
                                // through IEnumerable covariance, so PolygonBoxXYZ is a reference
                                // type derived from OrientedXYZBox.
                                boxes.AddRange(GetJoinedOpeningBoxesAsSeparate(calculateRealBoxHeight, calculateRealBoxWidth, fOpenining, doc, frameDirection, facingDirection, bottomToTopDirection, frame));
                            }
                            else
                            {
                                boxes.Add(fOpenining.GetOpeningBox(frame, doc, frameDirection, boxHeight, facingDirection, bottomToTopDirection, calculateRealBoxHeight, calculateRealBoxWidth, addWidthTolerance));
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }

            return boxes;
        }

        /// <summary>
        /// Builds one box per opening inside the join of fOpenining. Each box starts from the
        /// opening's own model points. The box is grown down by the bottom offset and up by the top
        /// offset. When requested, it also grows by the header above, the sill below, and the side
        /// widths the join reports for that opening. Openings whose top or bottom is sloped get a
        /// polygon outline instead of a plain rectangle.
        /// </summary>
        public static List<LanmeNo.Revit.Extentions.Calculate.Intersections.PolygonBoxXYZ> GetJoinedOpeningBoxesAsSeparate(bool calculateRealBoxHeight, bool calculateRealBoxWidth, FrameOpening fOpenining, Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.XYZ direction, Autodesk.Revit.DB.XYZ boxFacingDirection, Autodesk.Revit.DB.XYZ bottomToTopDirection, LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame totalWallFrame)
        {
            List<LanmeNo.Revit.Extentions.Calculate.Intersections.PolygonBoxXYZ> boxes = new List<LanmeNo.Revit.Extentions.Calculate.Intersections.PolygonBoxXYZ>();
            try
            {
                JoinedFrameOpening joinedOp = fOpenining.JoinedOpening;
                foreach (FrameOpening opening in joinedOp.OpeningsInJoin)
                {
                    try
                    {
                        opening.GetThisBoxPointsInModel(totalWallFrame, doc, direction, boxFacingDirection, bottomToTopDirection, out XYZ startPoint, out XYZ endPoint);
                        XYZ boxStartPoint = startPoint;
                        XYZ boxEndPoint = endPoint;
                        // The start point moves against bottomToTop and the end point moves along
                        // it. For example, a start height of 3.0 with a bottom offset of 0.5
                        // becomes 2.5, and an end height of 7.0 with a top offset of 0.25 becomes
                        // 7.25.
                        boxStartPoint = boxStartPoint + bottomToTopDirection.Negate() * opening.GetBottomOffset(true);
                        boxEndPoint = boxEndPoint + bottomToTopDirection * opening.GetTopOffset(true);

                        // These stay 0 unless real height is requested. They are also passed to
                        // the sloped-profile builder below, so the polygon is grown by the same
                        // amounts as the rectangle.
                        double headerHeight = 0;
                        double sillHeight = 0;
                        if (calculateRealBoxHeight)
                        {
                            // If the header or sill lookup throws, any offset applied before the
                            // failure is kept and the box is still built.
                            try
                            {
                                SharedSegmentAndHeader? header = joinedOp.GetHeaderByOpening(opening.OpeningInfo.OpeningUID);
                                SharedSegmentAndSill? sill = joinedOp.GetSillByOpening(opening.OpeningInfo.OpeningUID);
                                if (header != null)
                                {
                                    headerHeight = header.GetHeaderHeight();
                                    boxEndPoint = boxEndPoint + bottomToTopDirection * headerHeight;
                                }
                                if (sill != null)
                                {
                                    sillHeight = sill.GetSillHeight(null);
                                    boxStartPoint = boxStartPoint + bottomToTopDirection.Negate() * sillHeight;
                                }
                            }
                            catch
                            {
                            }
                        }
                        // The left side width pushes the start point back against direction and
                        // the right side width pushes the end point forward. This widens the box
                        // symmetrically only when both widths are equal.
                        if (calculateRealBoxWidth)
                        {
                            boxStartPoint = boxStartPoint + direction.Negate() * joinedOp.GetOpeningSideWidth(opening.OpeningInfo.OpeningUID, doc, LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide.Left, totalWallFrame);
                            boxEndPoint = boxEndPoint + direction * joinedOp.GetOpeningSideWidth(opening.OpeningInfo.OpeningUID, doc, LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide.Right, totalWallFrame);
                        }
                        // The start and end points are passed as both corner pairs of a plain
                        // rectangular box. The final false is passed through unchanged.
                        LanmeNo.Revit.Extentions.Calculate.Intersections.PolygonBoxXYZ box = new LanmeNo.Revit.Extentions.Calculate.Intersections.PolygonBoxXYZ(boxStartPoint, boxEndPoint, boxStartPoint, boxEndPoint, boxFacingDirection, direction, false);

                        LanmeNo.Revit.FramingExtensions4D.Classes.Profile.FrameVectors fv = totalWallFrame.CommonWallFrameInfo.FrameV;
                        bool topSloped = opening.OpeningInfo.OpeningTopIsSloped(fv);
                        bool bottomSloped = opening.OpeningInfo.OpeningBottomIsSloped(fv);
                        // When the top or bottom is sloped, the rectangle is replaced by a polygon
                        // from the opening's offset profile curves, expressed in the frame's
                        // LeftToRight and BottomToTop axes. The rectangular corners are still
                        // supplied alongside it.
                        if ((topSloped || bottomSloped))
                        {
                            box = new LanmeNo.Revit.Extentions.Calculate.Intersections.PolygonBoxXYZ(opening.OpeningInfo.GetOffsetedProfileCurveModelOfOpening(opening, fv, calculateRealBoxHeight, headerHeight, sillHeight, bottomSloped, topSloped).AllCurves, fv.LeftToRight, fv.BottomToTop, boxStartPoint, boxEndPoint, boxStartPoint, boxEndPoint, boxFacingDirection, direction, false);
                        }
                        // Tagging the box with the opening's UID lets the out-parameter overload
                        // of IsLineIntersectingBoxes report which opening a line hit.
                        box.OpeningUID = opening.OpeningInfo.OpeningUID;
                        boxes.Add(box);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
            return boxes;
        }

        /// <summary>
        /// Collects one box per top profile node that has a ridge. Nodes without a ridge, or whose
        /// ridge gives no box, are skipped. A fixed value of 0.01 is passed as the third argument
        /// of GetOpeningBox. A null or empty node list returns an empty list.
        /// </summary>
        public static List<LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox> GetRidgeBoxes(Autodesk.Revit.DB.Document doc, List<TopProfileNode>? topProfileNodes, Autodesk.Revit.DB.XYZ direction, Autodesk.Revit.DB.XYZ boxFacingDirection, FramingHost frameHost)
        {
            List<LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox> boxes = new List<LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox>();
            try
            {
                if (topProfileNodes != null && topProfileNodes.Count > 0)
                {
                    foreach (TopProfileNode node in topProfileNodes)
                    {
                        LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox? box = node.Ridge?.GetOpeningBox(doc, direction, 0.01, boxFacingDirection, frameHost);
                        if (box != null)
                        {
                            boxes.Add(box);
                        }
                    }
                }
            }
            catch
            {
            }
            return boxes;
        }

        /// <summary>
        /// Builds a box for each non-null wall end segment. The side family symbol offset is
        /// doubled here and halved again in GetWallEndBox, so the shift applied to the end points
        /// equals that offset minus the frame's side offset. Null entries and ends that give no box
        /// are dropped.
        /// </summary>
        public static List<LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox> GetWallEndBoxes(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Wall wall, List<EndFrameSegment> wallSides, LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame frame, HostObjectProfileInLayer frameHostProfile)
        {
            List<LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox> boxes = new List<LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox>();
            try
            {
                if (wallSides != null)
                {
                    foreach (EndFrameSegment segment in wallSides)
                    {
                        if (segment != null)
                        {
                            double firstSymbolWidth = FrameEndUtils.GetSideFamilySymbolOffset(segment.Side, frame, doc) * 2;
                            LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox? box = GetWallEndBox(doc, wall, segment, frame, firstSymbolWidth);
                            if (box != null)
                            {
                                boxes.Add(box);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return boxes;
        }

        /// <summary>
        /// Moves both end points of the segment's profile curve by (firstSymbolWidth / 2 -
        /// endOffset) against the side's own direction, then builds the box with GetBox. The box
        /// length along the direction is the measured width of the real end beams, and its
        /// half-thickness across the wall is the wall width. Any failure returns null.
        /// </summary>
        private static LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox? GetWallEndBox(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Wall wall, EndFrameSegment segment, LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame frame, double firstSymbolWidth)
        {
            LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox box = null;
            try
            {
                double width = GetWallEndWidth(segment, frame.CommonWallFrameInfo.FrameV, wall.Document);
                // The left end uses start-to-end as its direction and the right end uses
                // end-to-start. Negating each moves the left points toward the frame start and the
                // right points toward the frame end. For example, with an offset of 0.25 and a
                // side offset of 0.1, both points move 0.15 that way; a side offset larger than
                // the symbol offset reverses the shift.
                if (segment.Side == LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide.Left)
                {
                    double endOffset = frame.GetSideOffset(LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide.Left);
                    XYZ direction = frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                    box = GetBox(doc, direction, segment.ProfileCurve.GetStartPoint() + direction.Negate() * (firstSymbolWidth / 2 - endOffset), segment.ProfileCurve.GetEndPoint() + direction.Negate() * (firstSymbolWidth / 2 - endOffset), width, wall.Width, wall.GetWallNormal(false));
                }
                else
                {
                    double endOffset = frame.GetSideOffset(LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide.Right);
                    XYZ direction = frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ();
                    box = GetBox(doc, direction, segment.ProfileCurve.GetStartPoint() + direction.Negate() * (firstSymbolWidth / 2 - endOffset), segment.ProfileCurve.GetEndPoint() + direction.Negate() * (firstSymbolWidth / 2 - endOffset), width, wall.Width, wall.GetWallNormal(false));
                }
            }
            catch
            {
            }
            return box;
        }

        /// <summary>
        /// Builds a box that runs from startPoint to endPoint extended by width along direction,
        /// and reaches wallWidth to each side of the line horizontally. If anything throws, the
        /// all-zero box created first is returned instead of null.
        /// </summary>
        public static LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox? GetBox(Autodesk.Revit.DB.Document doc, XYZ direction, XYZ startPoint, XYZ endPoint, double width, double wallWidth, XYZ boxFacingDirection)
        {
            LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox box = new LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox(XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, boxFacingDirection, direction, false);
            try
            {
                // Here the width argument acts as the box's extent along direction beyond
                // endPoint, not as a height above it.
                double boxHeight = width;

                XYZ frameDircetion = direction;
                // Crossing with world Z gives a horizontal vector perpendicular to direction, so
                // the box is only oriented correctly for a non-vertical direction. For direction X
                // this gives (0,-1,0). With start (0,0,0), end (0,0,10), width 0.5 and wallWidth
                // 0.3, the L pair is (0,-0.3,0) to (0.5,0.3,10).
                XYZ wallDirectionNormal = frameDircetion.CrossProduct(XYZ.BasisZ);

                XYZ LShapedStart = startPoint.Add((wallDirectionNormal) * wallWidth); //Top left
                XYZ LShapedEnd = (endPoint.Add(frameDircetion * boxHeight)).Add(wallDirectionNormal.Negate() * wallWidth); //Bottom Right

                XYZ RShapedStart = startPoint.Add((wallDirectionNormal.Negate()) * wallWidth); //Bottom left
                XYZ RShapedEnd = (endPoint.Add(frameDircetion * boxHeight)).Add(wallDirectionNormal * wallWidth);//Top Right

                box = new LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox(LShapedStart, LShapedEnd, RShapedStart, RShapedEnd, boxFacingDirection, direction, false);
            }
            catch
            {
            }
            return box;
        }

        /// <summary>
        /// Same construction as GetBox, but the box is centered on the segment along direction
        /// instead of extending past its end. Half the width is added before startPoint and half
        /// after endPoint.
        /// </summary>
        public static LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox? GetBoxTJoin(Autodesk.Revit.DB.Document doc, XYZ direction, XYZ startPoint, XYZ endPoint, double width, double wallWidth, XYZ boxFacingDirection)
        {
            LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox box = new LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox(XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, boxFacingDirection, direction, false);
            try
            {
                double boxHeight = width;
                // A small 0.001 is added before halving. A width of 0.5 therefore extends 0.2505
                // on each side, so a beam lying exactly on the measured edge still falls inside.
                boxHeight += 0.001;

                XYZ frameDirection = direction;
                XYZ wallDirectionNormal = frameDirection.CrossProduct(XYZ.BasisZ);

                XYZ LShapedStart = startPoint.Add(frameDirection.Negate() * (boxHeight / 2)).Add((wallDirectionNormal) * wallWidth); //Top left
                XYZ LShapedEnd = (endPoint.Add(frameDirection * (boxHeight / 2))).Add(wallDirectionNormal.Negate() * wallWidth); //Bottom Right

                XYZ RShapedStart = startPoint.Add(frameDirection.Negate() * (boxHeight / 2)).Add(wallDirectionNormal.Negate() * wallWidth); //Bottom left
                XYZ RShapedEnd = (endPoint.Add(frameDirection * (boxHeight / 2))).Add(wallDirectionNormal * wallWidth);//Top Right

                box = new LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox(LShapedStart, LShapedEnd, RShapedStart, RShapedEnd, boxFacingDirection, direction, false);
            }
            catch
            {
            }
            return box;
        }

        /// <summary>
        /// Builds one box for each non-null T-join held by the manager. Joins that give no box are
        /// skipped. A null manager or an empty join list returns an empty list.
        /// </summary>
        internal static List<LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox> GetTJoinBoxes(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Wall wall, LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T.TJoinManager tJoinManager, LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame totalWallFrame, double currentLayerWidth)
        {
            List<LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox> boxes = new List<LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox>();
            try
            {
                if (tJoinManager?.TJoins != null && tJoinManager.TJoins.Count > 0)
                {
                    foreach (LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T.TJoinInfo tJoin in tJoinManager.TJoins)
                    {
                        if (tJoin != null)
                        {
                            LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox? box = GetTJoinBox(doc, wall, tJoin, totalWallFrame);
                            if (box != null)
                            {
                                boxes.Add(box);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return boxes;
        }

        /// <summary>
        /// A T-join without a layer gap gets a box centered on its center segment, as wide as its
        /// real beams measure. A join with a layer gap instead gets the gap box from
        /// SplitPlateUtilities, oriented by the wall normal and the frame's start-to-end direction.
        /// Any failure returns null.
        /// </summary>
        private static LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox? GetTJoinBox(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Wall wall, LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T.TJoinInfo tJoin, LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame totalWallFrame)
        {
            LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox box = null;
            try
            {
                if (tJoin.LayerGap == null)
                {
                    double width = GetTJoinWidth(wall, tJoin, totalWallFrame.CommonWallFrameInfo.FrameV);
                    XYZ direction = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                    box = GetBoxTJoin(doc, direction, tJoin.CenterSegment.ProfileCurve.GetStartPoint(), tJoin.CenterSegment.ProfileCurve.GetEndPoint(), width, wall.Width, wall.GetWallNormal(false));
                }
                else
                {
                    box = SplitPlateUtilities.GetGapBox(wall.GetWallNormal(false), totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), tJoin.LayerGap);
                }
            }
            catch (Exception ex)
            {
            }
            return box;
        }

        /// <summary>
        /// Returns the end width measured from the placed beams, or 0 when that throws. A width of
        /// 0 makes GetBox produce a box with no extent beyond the segment's end point.
        /// </summary>
        public static double GetWallEndWidth(EndFrameSegment segment, GeometryAnalyzer.ValueObjects.FrameVectorBase fv, Autodesk.Revit.DB.Document doc)
        {
            double width = 0;
            try
            {
                return GetEndWidthFromRealBeams(segment, doc, fv);
            }
            catch (Exception ex)
            {
            }
            return width;
        }

        /// <summary>
        /// Builds an oriented box from the elements at this wall end and returns its extent along
        /// LeftToRight. Returns 0 when no box can be built or anything throws.
        /// </summary>
        private static double GetEndWidthFromRealBeams(EndFrameSegment segment, Autodesk.Revit.DB.Document doc, GeometryAnalyzer.ValueObjects.FrameVectorBase fv)
        {
            try
            {
                OrientedBoundingBoxFromElements? box = OrientedBoundingBoxFromElements.GetWallEndBoxFromElements(segment, doc, fv);
                if (box != null)
                {
                    return box.GetDistanceInVector(fv.LeftToRight);
                }
            }
            catch (Exception ex)
            {
            }
            return 0;
        }

        /// <summary>
        /// Returns the extent along LeftToRight of an oriented box built from the T-join's
        /// elements. Returns 0 when the box is null or the call throws.
        /// </summary>
        private static double GetTJoinWidthFromRealBeams(LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T.TJoinInfo tJoinInfo, Autodesk.Revit.DB.Document doc, GeometryAnalyzer.ValueObjects.FrameVectorBase fv)
        {
            try
            {
                OrientedBoundingBoxFromElements box = OrientedBoundingBoxFromElements.GetBoxFromElements(tJoinInfo, doc, fv);
                if (box != null)
                {
                    return box.GetDistanceInVector(fv.LeftToRight);
                }
            }
            catch (Exception ex)
            {
            }
            return 0;
        }

        /// <summary>
        /// Measures only when the join, its center segment and that segment's profile curve are all
        /// present; otherwise it returns 0. The document is taken from the wall rather than passed
        /// in.
        /// </summary>
        private static double GetTJoinWidth(Autodesk.Revit.DB.Wall wall, LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T.TJoinInfo tJoinInfo, GeometryAnalyzer.ValueObjects.FrameVectorBase fv)
        {
            double width = 0;
            try
            {
                if (tJoinInfo != null)
                {
                    if (tJoinInfo.CenterSegment != null)
                    {
                        if (tJoinInfo.CenterSegment.ProfileCurve != null)
                        {
                            return GetTJoinWidthFromRealBeams(tJoinInfo, wall.Document, fv);
                        }
                    }
                }
            }
            catch
            {
            }
            return width;
        }

        /// <summary>
        /// Expands the beam line into five lines with GetBeamLines: the center, facing, cut offset
        /// and two side lines. Returns true as soon as any box is hit by any of them. Edge contact
        /// is off by default here, unlike the Curve overloads below. Null or empty boxes, or any
        /// exception, give false.
        /// </summary>
        public static bool IsLineIntersectingBoxes(Autodesk.Revit.DB.Line line, List<LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox> boxes, FamilySymbol fs, XYZ desiredFacingOrienatation, bool includeIntersectionsOnEdge = false)
        {
            bool isIntersecting = false;
            try
            {
                if (boxes != null && boxes.Count > 0)
                {
                    GetBeamLines(line, fs, desiredFacingOrienatation, out Line facingLine, out Line cutOffsetLine, out Line sideLine1, out Line sideLine2);
                    isIntersecting = boxes.Any(box => IsIntersectingBox(box, line, facingLine, cutOffsetLine, sideLine1, sideLine2, includeIntersectionsOnEdge));
                }
            }
            catch
            {
            }
            return isIntersecting;
        }

        /// <summary>
        /// The three lines tested depend on the join item's Rotate90 setting. When rotated, the
        /// insert curve is tested along with copies shifted half the symbol height each way along
        /// leftVector. Otherwise it is tested with the facing and cut offset lines. The insert
        /// curve is cast with as, so a non-line curve yields null lines. This method has no try
        /// block of its own, so exceptions from measuring the symbol or moving a line reach the
        /// caller.
        /// </summary>
        public static bool IsIntersectingBoxesBySolidBound(Curve insertCurve, List<OrientedXYZBox> openingBoxes, FamilySymbol fs, CustomJoinItemAnalyzed customJoinItem, XYZ leftVector)
        {
            bool isIntersecting = false;
            bool insersectingNew = false;

            if (customJoinItem.Item.JoinItemDefinition.Rotate90)
            {
                double insertHeight = FramingBeamUtils.GetH(fs);
                Line leftSideBeamLocCurve = (insertCurve as Line).MoveLine(leftVector * insertHeight / 2);
                Line rightSideBeamLocCurve = (insertCurve as Line).MoveLine(((XYZ)leftVector).Negate() * insertHeight / 2);

                // insersectingNew is always false, so every test in this method excludes contact
                // on box edges.
                isIntersecting = IsLineIntersectingBoxes(insertCurve, openingBoxes, insersectingNew) ||
                    IsLineIntersectingBoxes(leftSideBeamLocCurve, openingBoxes, insersectingNew) ||
                    IsLineIntersectingBoxes(rightSideBeamLocCurve, openingBoxes, insersectingNew);
            }
            else
            {
                BeamOpenClosedFaceUtils.GetFacingAndCutOffsetLines(fs, leftVector, insertCurve as Line, out Line facingLine, out Line cutOffsetLine);
                isIntersecting = IsLineIntersectingBoxes(insertCurve, openingBoxes, insersectingNew) || IsLineIntersectingBoxes(facingLine, openingBoxes, insersectingNew) || IsLineIntersectingBoxes(cutOffsetLine, openingBoxes, insersectingNew);
            }
            return isIntersecting;
        }

        /// <summary>
        /// The facing and cut offset lines come from BeamOpenClosedFaceUtils. The side lines are
        /// the input line moved half the symbol height each way along the line direction crossed
        /// with the desired facing. For a height of 0.3 they sit 0.15 on either side.
        /// </summary>
        public static void GetBeamLines(Autodesk.Revit.DB.Line line, FamilySymbol fs, XYZ desiredFacingOrienatation, out Line facingLine, out Line cutOffsetLine, out Line sideLine1, out Line sideLine2)
        {
            BeamOpenClosedFaceUtils.GetFacingAndCutOffsetLines(fs, desiredFacingOrienatation, line, out facingLine, out cutOffsetLine);
            XYZ normal = line.GetVectorOfCurve().CrossProduct(desiredFacingOrienatation);
            double insertHeight = FramingBeamUtils.GetH(fs);
            sideLine1 = line.MoveLine(normal * insertHeight / 2);
            sideLine2 = line.MoveLine(((XYZ)normal).Negate() * insertHeight / 2);
        }

        /// <summary>
        /// Uses short-circuit OR, so the later lines are only tested when the earlier ones miss.
        /// False is always passed as the second argument of box.IsIntersecting. An exception from
        /// any test makes the result false.
        /// </summary>
        public static bool IsIntersectingBox(OrientedXYZBox box, Autodesk.Revit.DB.Line line, Line facingLine, Line cutOffsetLine, Line sideLine1, Line sideLine2, bool includeIntersectionsOnEdge = false)
        {
            bool isIntersecting = false;
            try
            {
                isIntersecting =
                        (
                            box.IsIntersecting(line, false, includeIntersectionsOnEdge)
                            ||
                            box.IsIntersecting(facingLine, false, includeIntersectionsOnEdge)
                            ||
                            box.IsIntersecting(cutOffsetLine, false, includeIntersectionsOnEdge)
                            ||
                            box.IsIntersecting(sideLine1, false, includeIntersectionsOnEdge)
                            ||
                            box.IsIntersecting(sideLine2, false, includeIntersectionsOnEdge)
                        );
            }
            catch
            {
            }
            return isIntersecting;
        }

        /// <summary>
        /// Convenience overload that discards the UID of the opening that was hit.
        /// </summary>
        public static bool IsLineIntersectingBoxes(Autodesk.Revit.DB.Curve locationCurve, List<LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox> openingBoxes, bool includeIntersectionsOnEdge = true)
        {
            string uid;
            return IsLineIntersectingBoxes(locationCurve, openingBoxes, out uid, includeIntersectionsOnEdge);
        }

        /// <summary>
        /// List.Find returns the first intersecting box in list order, so with overlapping boxes
        /// the reported UID is that of the earliest one. The UID is an empty string when nothing is
        /// hit, the inputs are null, or a test throws.
        /// </summary>
        public static bool IsLineIntersectingBoxes(Autodesk.Revit.DB.Curve locationCurve, List<LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox> openingBoxes, out string intersectingOpeningUid, bool includeIntersectionsOnEdge = true)
        {
            intersectingOpeningUid = "";
            try
            {
                if (openingBoxes != null && locationCurve != null)
                {
                    LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox? intersectingBox = openingBoxes.Find(x => x.IsIntersecting(locationCurve, includeIntersectionsOnEdge));
                    if (intersectingBox != null)
                    {
                        intersectingOpeningUid = intersectingBox.OpeningUID;
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        /// <summary>
        /// Gathers boxes measured from placed beams, in this order: wall ends, T-joins, top ridges,
        /// bottom ridges, then openings. Each group after the wall ends has its own try, so a
        /// failure in one group does not lose the boxes already collected. The wall end call has no
        /// try, so its exceptions reach the caller. Here the frame direction is FrameV.LeftToRight,
        /// not the start-to-end direction used by GetOpeningBoxes.
        /// </summary>
        public static List<OrientedBoundingBoxFromElements> GetBoxesFromElements(LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame frame, Autodesk.Revit.DB.Document doc, double currentLayerWidth, bool addOpeningBeamsAsSeparateBoxes = false, bool addWidthTolerance = true)
        {
            List<OrientedBoundingBoxFromElements> boundBoxes = new List<OrientedBoundingBoxFromElements>();

            boundBoxes.AddRange(OrientedBoundingBoxFromElements.GetWallEndBoxes(frame, doc, true));
            XYZ facingDirection = frame.CommonWallFrameInfo.FrameV.Normal;
            XYZ frameDirection = frame.CommonWallFrameInfo.FrameV.LeftToRight;
            XYZ bottomToTopDirection = frame.CommonWallFrameInfo.FrameV.BottomToTop;

            if (frame.TJoinsManger?.TJoins != null)
            {
                foreach (LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T.TJoinInfo st in frame.TJoinsManger.TJoins)
                {
                    // Only T-joins whose center segment has a profile curve with a beam manager
                    // are measured. Each join has its own try, so one failing join does not stop
                    // the others.
                    if (st.CenterSegment?.ProfileCurve?.FramingBeamsMngr != null)
                    {
                        try
                        {
                            // The join's intersection resolve type is copied onto its box so later
                            // code can read it from the box alone.
                            OrientedBoundingBoxFromElements tJoinBox = new OrientedBoundingBoxFromElements(facingDirection, frameDirection, bottomToTopDirection)
                            {
                                IntersectionResolveType = st.ConnectionConfig.MiscFrameEndSettings.IntersectionResolveType
                            };
                            List<Autodesk.Revit.DB.FamilyInstance> tJoinBeams = st.CenterSegment.GetAllBeams(doc);
                            tJoinBox.Add(tJoinBeams, false);
                            // The first beam's start point is projected onto the plane through the
                            // center segment start, with the facing direction as normal. That
                            // point is then added together with the current layer width, so the
                            // box also covers the layer's thickness there.
                            if (tJoinBeams.Any())
                            {
                                Autodesk.Revit.DB.XYZ firstBeamStartPoint = LanmeNo.Geometry.CurveUtils.GetEndPoint(LanmeNo.Geometry.LocationUtils.GetLocationCurveCurveAsCopy(tJoinBeams.FirstOrDefault()), 0);
                                Autodesk.Revit.DB.XYZ projectedCenterPoint = LanmeNo.Geometry.ProjectionUtils.PointProjectionOnPlane(LanmeNo.Geometry.PlaneUtils.NewPlane(facingDirection, st.CenterSegment.ProfileCurve.GetStartPoint()), firstBeamStartPoint);
                                tJoinBox.Add(projectedCenterPoint, facingDirection, frameDirection, currentLayerWidth);
                            }
                            // Keeping the center segment on the box links it back to the T-join it
                            // was measured from.
                            tJoinBox.TSegment = st.CenterSegment;
                            boundBoxes.Add(tJoinBox);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            try
            {
                if (frame.TopProfileNodes != null)
                {
                    foreach (LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.TopProfileNode node in frame.TopProfileNodes)
                    {
                        if (node?.Ridge?.ProfileCurve != null)
                        {
                            OrientedBoundingBoxFromElements ridgeBox = new OrientedBoundingBoxFromElements(facingDirection, frameDirection, bottomToTopDirection);
                            bool convertToLocationPoint = true;
                            // Ridge beams are added with convertToLocationPoint set to true, while
                            // T-join and grouped opening beams pass false. The top and bottom
                            // loops each sit in one try, so a throwing node ends the rest of its
                            // own group.
                            ridgeBox.Add(node.Ridge.GetAllBeams(doc), convertToLocationPoint);
                            boundBoxes.Add(ridgeBox);
                        }
                    }
                }
            }
            catch
            {
            }
            try
            {
                if (frame.BottomProfileNodes != null)
                {
                    foreach (LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.BottomProfileNode node in frame.BottomProfileNodes)
                    {
                        if (node?.Ridge?.ProfileCurve != null)
                        {
                            OrientedBoundingBoxFromElements ridgeBox = new OrientedBoundingBoxFromElements(facingDirection, frameDirection, bottomToTopDirection);
                            bool convertToLocationPoint = true;
                            ridgeBox.Add(node.Ridge.GetAllBeams(doc), convertToLocationPoint);
                            boundBoxes.Add(ridgeBox);
                        }
                    }
                }
            }
            catch
            {
            }
            try
            {
                if (frame.HasFrameOpenings())
                {
                    foreach (LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.FrameOpening frameOpening in frame.FrameOpenings)
                    {
                        if (!addOpeningBeamsAsSeparateBoxes)
                        {
                            // In grouped mode each opening gets one box labelled "Opening". It
                            // holds the opening's own box (height 1, without real height or width)
                            // plus all of its king and trimmer beams.
                            OrientedBoundingBoxFromElements opening = new OrientedBoundingBoxFromElements(facingDirection, frameDirection, bottomToTopDirection, "Opening");
                            LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox openingBox = frameOpening.GetOpeningBox(frame, doc, frameDirection, 1, facingDirection, bottomToTopDirection, false, false, addWidthTolerance);
                            opening.members.Add(openingBox);
                            List<Autodesk.Revit.DB.FamilyInstance> openingBeams = frameOpening.GetKingBeams(doc);
                            openingBeams.AddRange(frameOpening.GetTrimerBeams(doc));
                            opening.Add(openingBeams, false);
                            boundBoxes.Add(opening);
                        }
                        else
                        {
                            // In separate mode each king and trimmer beam of the opening becomes
                            // its own box.
                            boundBoxes.AddRange(GetOpeningKingAndTrimmerSeparateBoxes(frameOpening, doc, facingDirection, frameDirection, bottomToTopDirection));
                        }
                    }
                }
            }
            catch
            {
            }
            return boundBoxes;
        }

        /// <summary>
        /// Returns one box per king or trimmer beam, each labelled "Opening" and built from that
        /// single beam with true as the second Add argument. A null opening returns an empty list.
        /// There is no try, so exceptions from the beam lookups reach the caller.
        /// </summary>
        public static List<OrientedBoundingBoxFromElements> GetOpeningKingAndTrimmerSeparateBoxes(LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.FrameOpening fOpening, Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.XYZ normal, Autodesk.Revit.DB.XYZ leftToRight, Autodesk.Revit.DB.XYZ bottomtoTop)
        {
            List<OrientedBoundingBoxFromElements> boxes = new List<OrientedBoundingBoxFromElements>();
            if (fOpening != null)
            {
                List<Autodesk.Revit.DB.FamilyInstance> openingBeams = fOpening.GetKingBeams(doc);
                openingBeams.AddRange(fOpening.GetTrimerBeams(doc));

                foreach (FamilyInstance fI in openingBeams)
                {
                    OrientedBoundingBoxFromElements openingBeam = new OrientedBoundingBoxFromElements(normal, leftToRight, bottomtoTop, "Opening");
                    openingBeam.Add(new List<FamilyInstance>() { fI }, true);
                    boxes.Add(openingBeam);
                }
            }
            return boxes;
        }

        /// <summary>
        /// Same as the king and trimmer version, but uses the top and bottom trimmer beams and
        /// gives the boxes no label.
        /// </summary>
        public static List<OrientedBoundingBoxFromElements> GetOpeningTopBottomTrimmersSeparateBoxes(LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.FrameOpening fOpening, Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.XYZ normal, Autodesk.Revit.DB.XYZ leftToRight, Autodesk.Revit.DB.XYZ bottomtoTop)
        {
            List<OrientedBoundingBoxFromElements> boxes = new List<OrientedBoundingBoxFromElements>();
            if (fOpening != null)
            {
                List<Autodesk.Revit.DB.FamilyInstance> openingBeams = fOpening.GetTopTrimerBeams(doc);
                openingBeams.AddRange(fOpening.GetBottomTrimerBeams(doc));

                foreach (FamilyInstance fI in openingBeams)
                {
                    OrientedBoundingBoxFromElements openingBeam = new OrientedBoundingBoxFromElements(normal, leftToRight, bottomtoTop);
                    openingBeam.Add(new List<FamilyInstance>() { fI }, true);
                    boxes.Add(openingBeam);
                }
            }
            return boxes;
        }
    }
}
