/*
 * Builds oriented boxes around groups of framing beams and uses them to detect, and where possible
 * resolve, collisions between a new member's line and those boxes. Each added beam becomes one
 * OrientedXYZBox in members, built from its location curve, its closed and open face offsets and
 * its height. CalculateMergedBox folds all members into the single mergedBox, and the instance
 * IsIntersecting methods read only that box. Static factories build one box per frame side segment
 * or T-join, split beams flagged "As Additional" into boxes of their own, and set a push direction
 * and tag for each side. IsIntersectingAndCantFix tests an insert line and its two face-offset
 * copies against a list of such boxes. When exactly one box is hit, it tries to move the line onto
 * that box's outside face and reports whether the collision remains.
 */
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Bounding
{
    // bounding box as oriented.
    public class OrientedBoundingBoxFromElements
    {
        /// <summary>
        /// Free-form marker. GetSideBox sets it to the stud push-out text, and
        /// IsIntersectingAndCantFix compares against exactly that text to force a push even when
        /// the offset line on that side still hits the box.
        /// </summary>
        public string Tag;

        /// <summary>
        /// Starts as Invalid, and GetSideBox copies the segment's configured value here.
        /// IsIntersectingAndCantFix decides from its own resolve-type argument, not from this
        /// field.
        /// </summary>
        public ElementIntersectsBoundingBoxResolveType IntersectionResolveType = ElementIntersectsBoundingBoxResolveType.Invalid;

        /// <summary>
        /// One box per added beam or point, kept in insertion order. The first entry also supplies
        /// the frame that CalculateMergedBox works in.
        /// </summary>
        public List<OrientedXYZBox> members = new List<OrientedXYZBox>();

        /// <summary>
        /// The three box axes are stored exactly as the caller gives them, without normalizing.
        /// Member construction and the merge use them to orient boxes and to pick extreme points.
        /// </summary>
        public XYZ boxFacingDirection;

        public XYZ boxWidthDirection;

        /// <summary>
        /// Only the 3D merge reads the top direction; member construction and the two-direction
        /// merge use just the facing and width axes.
        /// </summary>
        public XYZ boxTopDirection;

        /// <summary>
        /// Null until a merge runs or AddByBeamInfo sets it. All instance intersection and distance
        /// queries read only this box, so members added through Add(FamilyInstance) alone have no
        /// effect until CalculateMergedBox runs.
        /// </summary>
        public OrientedXYZBox mergedBox;

        /// <summary>
        /// Direction a colliding line may be pushed out of the box. GetSideBox sets it to
        /// LeftToRight for a left side segment and to its negation otherwise. When it is null,
        /// IsIntersectingAndCantFix may push toward either face.
        /// </summary>
        public XYZ PushDir;

        /// <summary>
        /// Assigned from outside this class; IsT reports whether it is set.
        /// </summary>
        public VerticalFrameSegment TSegment;


        /// <summary>
        /// The tag defaults to null, and the axes are not checked for being perpendicular or unit
        /// length.
        /// </summary>
        public OrientedBoundingBoxFromElements(XYZ boxFacingDirection, XYZ boxWidthDirection, XYZ boxTopDirection, string tag = null)
        {
            this.boxFacingDirection = boxFacingDirection;
            this.boxWidthDirection = boxWidthDirection;
            this.boxTopDirection = boxTopDirection;
            this.Tag = tag;
        }

        /// <summary>
        /// A box facing along the frame's normal, wide along its left-to-right and high along its bottom-to-top.
        /// </summary>
        public OrientedBoundingBoxFromElements(FrameVectorBase frameVectors, string tag = null)
            : this(frameVectors.Normal, frameVectors.LeftToRight, frameVectors.BottomToTop, tag)
        {
        }

        /// <summary>
        /// Adds a box for each beam, then merges once after the loop; useEndAlso also selects the
        /// 3D merge. A null list leaves members and mergedBox untouched. An empty list leaves
        /// members unchanged, and mergedBox becomes null if there were no members before.
        /// </summary>
        public void Add(List<FamilyInstance> beams, bool useEndAlso = false)
        {
            if (beams != null)
            {
                foreach (var beam in beams)
                {
                    Add(beam, useEndAlso);
                }
                mergedBox = CalculateMergedBox(useEndAlso);
            }
        }

        /// <summary>
        /// Adds a flat member whose two distinct points lie facingWidth either side of point along
        /// facingDir, then re-merges in two-direction mode so these points join the extreme-point
        /// search. For example, point (0,0,0), facingDir (0,1,0) and width 1 give (0,1,0) and
        /// (0,-1,0). Exceptions are swallowed.
        /// </summary>
        public void Add(XYZ point, XYZ facingDir, XYZ widthDir, double facingWidth)
        {
            try
            {
                XYZ p1 = point + facingDir * facingWidth;
                XYZ p2 = point + (facingDir.Negate()) * facingWidth;

                this.members.Add(new OrientedXYZBox(p1, p2, p1, p2, facingDir, widthDir));
                mergedBox = CalculateMergedBox(false);

            }
            catch
            {
            }
        }
        /// <summary>
        /// P1 and P2 are the start point pushed out by the closed and open face offsets along the
        /// beam's own facing orientation. P3 and P4 lie half the beam height either side of the
        /// start point, or of the end point when useEndAlso is true. mergedBox is not recomputed
        /// here, so callers must merge afterwards, as the list overload does. Any exception adds
        /// nothing.
        /// </summary>
        public void Add(FamilyInstance beam, bool useEndAlso = false)
        {
            try
            {
                var locationCurve = LocationUtils.GetLocationCurveCurve(beam);
                XYZ start = CurveUtils.GetEndPoint(locationCurve, 0);
                XYZ end = CurveUtils.GetEndPoint(locationCurve, 1);
                BeamOpenClosedFaceUtils.GetFaseSideOffset(beam, out double close, out double open);
                OrientedXYZBox orientedXYZBox = null;
                double refH = FramingBeamUtils.GetH(beam);

                if (!useEndAlso)
                {
                    // The height is spread along whichever box axis is not the beam's facing. If
                    // the facing is parallel to the box width, with either sign, the half-heights
                    // go along boxFacingDirection; otherwise they go along boxWidthDirection. For
                    // example, refH 0.3 puts P3 and P4 0.15 either side of the point.
                    if (VectorUtils.IsVectorsEqualAnySide(boxWidthDirection, beam.FacingOrientation))
                    {
                        orientedXYZBox = new OrientedXYZBox(start + (beam.FacingOrientation * close),
                            start + ((beam.FacingOrientation).Negate() * open),
                           start + (boxFacingDirection * (refH / 2)),
                           start + (boxFacingDirection).Negate() * (refH / 2),
                           boxFacingDirection, boxWidthDirection);
                    }
                    else
                    {
                        orientedXYZBox = new OrientedXYZBox(start + (beam.FacingOrientation * close),
                             start + ((beam.FacingOrientation).Negate() * open),
                              start + (boxWidthDirection * (refH / 2)),
                               start + (boxWidthDirection).Negate() * (refH / 2),
                               boxFacingDirection, boxWidthDirection);
                    }
                }
                else
                {
                    // Same axis choice as above, but the height points sit at the curve end. The
                    // member therefore spans from the start-side face points to the end-side
                    // height points, covering the curve length.
                    if (VectorUtils.IsVectorsEqualAnySide(boxWidthDirection, beam.FacingOrientation))
                    {
                        orientedXYZBox = new OrientedXYZBox(start + (beam.FacingOrientation * close),
                            start + ((beam.FacingOrientation).Negate() * open),
                            end + (boxFacingDirection * (refH / 2)),
                            end + (boxFacingDirection).Negate() * (refH / 2),
                            boxFacingDirection, boxWidthDirection);
                    }
                    else
                    {
                        orientedXYZBox = new OrientedXYZBox(start + (beam.FacingOrientation * close),
                           start + ((beam.FacingOrientation).Negate() * open),
                           end + (boxWidthDirection * (refH / 2)),
                           end + (boxWidthDirection).Negate() * (refH / 2),
                           boxFacingDirection, boxWidthDirection);
                    }
                }

                if (beam != null)
                {
                    // The beam's UniqueId ties the member back to its source element.
                    orientedXYZBox.ElemenUid = (beam).UniqueId;

                }

                this.members.Add(orientedXYZBox);

            }
            catch
            {
            }
        }
        /// <summary>
        /// Builds one member oriented by the beam itself rather than by the stored box axes, with
        /// its height points at the curve end. Unlike Add, it assigns this member directly as
        /// mergedBox, so earlier members stop affecting intersection tests until the next merge.
        /// Exceptions are swallowed.
        /// </summary>
        public void AddByBeamInfo(FamilyInstance beam, bool useEndAlso = false)
        {
            try
            {
                var locationCurve = LocationUtils.GetLocationCurveCurve(beam);
                XYZ start = CurveUtils.GetEndPoint(locationCurve, 0);
                XYZ end = CurveUtils.GetEndPoint(locationCurve, 1);
                BeamOpenClosedFaceUtils.GetFaseSideOffset(beam, out double close, out double open);
                OrientedXYZBox orientedXYZBox = null;

                double refH = FramingBeamUtils.GetH(beam);

                XYZ facingOrientation = beam.FacingOrientation;

                // Perpendicular to both the curve direction and the beam facing; this is the axis
                // along which the half-heights are placed.
                XYZ widtOr = VectorUtils.GetVectorOfCurve(locationCurve).CrossProduct(facingOrientation);

                orientedXYZBox = new OrientedXYZBox(start + (facingOrientation * close),
                          start + ((facingOrientation).Negate() * open),
                          end + (widtOr * (refH / 2)),
                          end + (widtOr).Negate() * (refH / 2),
                          facingOrientation, widtOr);

                orientedXYZBox.ElemenUid = (beam).UniqueId;

                this.members.Add(orientedXYZBox);
                mergedBox = orientedXYZBox;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Delegates to mergedBox. It returns false when nothing has been merged, when the curve is
        /// null, or when the box test throws, so any failure reads as no intersection.
        /// </summary>
        public bool IsIntersecting(Curve curve, bool addZ = true, bool includeIntersectionsOnEdge = true)
        {
            try
            {
                if (mergedBox != null &&
                    curve != null)
                    return mergedBox.IsIntersecting(curve, addZ, includeIntersectionsOnEdge);
            }
            catch
            {
            }
            return false;
        }


        /// <summary>
        /// Convenience form that discards isInside and does not count touching the box edge as an
        /// intersection.
        /// </summary>
        public bool IsIntersecting(FamilyInstance beam, bool includeCheksInHandOrientation = false)
        {
            return IsIntersecting(beam, out bool isInside, false, includeCheksInHandOrientation);
        }

        /// <summary>
        /// Tests three parallel lines of the beam against the merged box, ignoring Z: the centre
        /// location line and the facing and cut offset lines. intersects is true when any line
        /// hits, and isInside needs all three. When the centre line hits and edges are excluded,
        /// the offset lines are retested with edges included, so offset lines lying exactly on box
        /// faces still count as inside. The hand-orientation lines are tried only when nothing hit
        /// and the flag is set; the loop stops at the first hit and does not change isInside.
        /// </summary>
        public bool IsIntersecting(FamilyInstance beam, out bool isInside,
             bool includeIntersectionsOnEdge = true,
            bool includeCheksInHandOrientation = false)
        {
            bool intersects = false;
            isInside = false;

            try
            {
                bool addZ = false;
                Line line = LocationUtils.GetLocationCurveLineAsCopy(beam);
                bool li = IsIntersecting(line, addZ, includeIntersectionsOnEdge);
                Line lCF, lCU;
                BeamOpenClosedFaceUtils.GetFacingAndCutOffsetLines(beam.Symbol, beam.FacingOrientation, line, out lCF, out lCU);
                bool lCFi = IsIntersecting(lCF, addZ, includeIntersectionsOnEdge);
                bool lCUi = IsIntersecting(lCU, addZ, includeIntersectionsOnEdge);
                intersects = li | lCFi | lCUi;
                isInside = li & lCFi & lCUi;

                if (li && !includeIntersectionsOnEdge)
                {
                    isInside = li && IsIntersecting(lCF, addZ, true) && IsIntersecting(lCU, addZ, true);
                }

                if (!intersects && includeCheksInHandOrientation)
                {
                    var handLines = BeamOpenClosedFaceUtils.GetHandOrientationLines(beam, line);

                    foreach (Line item in handLines)
                    {
                        intersects = IsIntersecting(item, addZ, includeIntersectionsOnEdge);
                        if (intersects)
                        {
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
            return intersects;
        }


        /// <summary>
        /// Same three-line test as the instance overload, but against the given box and without the
        /// hand-orientation fallback. An exception returns the values reached so far, both of which
        /// start as false.
        /// </summary>
        public static bool IsIntersecting(OrientedXYZBox box, FamilyInstance beam, out bool isInside,
             bool includeIntersectionsOnEdge = true)
        {
            bool intersects = false;
            isInside = false;

            try
            {
                bool addZ = false;
                Line line = LocationUtils.GetLocationCurveLineAsCopy(beam);
                bool li = box.IsIntersecting(line, addZ, includeIntersectionsOnEdge);
                Line lCF, lCU;
                BeamOpenClosedFaceUtils.GetFacingAndCutOffsetLines(beam.Symbol, beam.FacingOrientation, line, out lCF, out lCU);
                bool lCFi = box.IsIntersecting(lCF, addZ, includeIntersectionsOnEdge);
                bool lCUi = box.IsIntersecting(lCU, addZ, includeIntersectionsOnEdge);
                intersects = li | lCFi | lCUi;
                isInside = li & lCFi & lCUi;

                if (li && !includeIntersectionsOnEdge)
                {
                    isInside = li && box.IsIntersecting(lCF, addZ, true) && box.IsIntersecting(lCU, addZ, true);
                }
            }
            catch
            {
            }

            return intersects;
        }

        /// <summary>
        /// Combines all members into one box in the frame of the first member. The points of every
        /// member come from GetPointsTransformedToXY, and the box axes are mapped through the
        /// inverse of the first member's transform, or identity if that inverse is null. Corner
        /// points picked in that frame are mapped back afterwards. With one member that same
        /// instance is returned; with no members, or on any exception, the result is null.
        /// </summary>
        public OrientedXYZBox CalculateMergedBox(bool is3DBox)
        {
            OrientedXYZBox retBox = null;
            try
            {
                /// For member count bigger two, we hae to work like merged sizzz.
                /// We take the main two section combine them into one wit bounding box.
                if (members.Count > 1)
                {
                    List<XYZ> allPoints = new List<XYZ>();

                    var firstMember = members.FirstOrDefault();
                    Transform transform1 = firstMember.GetTransform().Inverse;

                    if (transform1 == null)
                        transform1 = Transform.Identity;

                    foreach (var item in members)
                    {
                        allPoints.AddRange(item.GetPointsTransformedToXY());
                    }

                    var widthDirection = transform1.OfVector(this.boxWidthDirection); // xDirInSketch
                    var facingDirection = transform1.OfVector(this.boxFacingDirection); // yDirInSketch
                    var topDirection = transform1.OfVector(this.boxTopDirection); // zDirInSketch

                    // 3D mode picks four points by sorting the whole list with triple-direction
                    // comparers that use different sign combinations, taking the first point of
                    // each order. Every Sort reorders allPoints in place, so each First reads only
                    // the latest order.
                    if (is3DBox)
                    {
                        XYZ_ByTripleDirectionComparer comp = new XYZ_ByTripleDirectionComparer(widthDirection, facingDirection, topDirection);
                        allPoints.Sort(comp);
                        var firstPoint = allPoints.First();

                        comp = new XYZ_ByTripleDirectionComparer(widthDirection.Negate(), facingDirection, topDirection);
                        allPoints.Sort(comp);
                        var secondPoint = allPoints.First();

                        comp = new XYZ_ByTripleDirectionComparer(widthDirection, facingDirection.Negate(), topDirection.Negate());
                        allPoints.Sort(comp);
                        var thirdPoint = allPoints.First();

                        comp = new XYZ_ByTripleDirectionComparer(widthDirection.Negate(), facingDirection.Negate(), topDirection.Negate());
                        allPoints.Sort(comp);
                        var fourthPoint = allPoints.First();
                        try
                        {
                            // An extra pass sorts by facing, then negated top, then negated width,
                            // and feeds both end points of that order into GetXYZMinFromMany and
                            // GetXYZMaxFromMany with the third and fourth picks. If this pass
                            // throws, the earlier third and fourth picks are kept.
                            comp = new XYZ_ByTripleDirectionComparer(facingDirection, topDirection.Negate(),
                                    widthDirection.Negate());
                            allPoints.Sort(comp);
                            var xy = allPoints.First();
                            var sy = allPoints.Last();

                            thirdPoint = PointUtils.GetXYZMinFromMany(new XYZ[] { thirdPoint, xy, sy });
                            fourthPoint = PointUtils.GetXYZMaxFromMany(new XYZ[] { fourthPoint, xy, sy });
                        }
                        catch
                        {

                        }

                        // transform1.Inverse is the first member's own transform, so these lines
                        // return the picked points to model coordinates before the box is built
                        // with the stored axes.
                        firstPoint = transform1.Inverse.OfPoint(firstPoint);
                        secondPoint = transform1.Inverse.OfPoint(secondPoint);
                        thirdPoint = transform1.Inverse.OfPoint(thirdPoint);
                        fourthPoint = transform1.Inverse.OfPoint(fourthPoint);

                        retBox = new OrientedXYZBox(firstPoint, secondPoint, thirdPoint, fourthPoint,
                            this.boxFacingDirection, this.boxWidthDirection);
                    }
                    else
                    {
                        // Two-direction mode: P1 and P2 are the two ends of the order along the
                        // width axis, and P3 and P4 the two ends of the order along the facing
                        // axis; the top axis plays no part. For example, points at width positions
                        // 0, 2 and 5 give the points at 0 and 5 as P1 and P2, in the comparer's
                        // order.
                        XYZ_ByDirectionComparer comp = new XYZ_ByDirectionComparer(widthDirection);
                        allPoints.Sort(comp);
                        var firstPoint = allPoints.First();
                        var secondPoint = allPoints.Last();

                        comp = new XYZ_ByDirectionComparer(facingDirection);

                        allPoints.Sort(comp);
                        var thirdPoint = allPoints.First();
                        var fourthPoint = allPoints.Last();

                        firstPoint = transform1.Inverse.OfPoint(firstPoint);
                        secondPoint = transform1.Inverse.OfPoint(secondPoint);
                        thirdPoint = transform1.Inverse.OfPoint(thirdPoint);
                        fourthPoint = transform1.Inverse.OfPoint(fourthPoint);

                        retBox = new OrientedXYZBox(firstPoint, secondPoint, thirdPoint, fourthPoint,
                        this.boxFacingDirection, this.boxWidthDirection);
                    }

                }
                else if (members.Count == 1)
                {
                    retBox = members[0];
                }

            }
            catch
            {
            }
            return retBox;
        }

        /// <summary>
        /// Collects, for each side segment, its main box followed by that segment's separate boxes.
        /// An exception stops the loop but keeps the boxes already collected.
        /// </summary>
        internal static List<OrientedBoundingBoxFromElements> GetWallEndBoxes(TotalFrame frame, Document doc, bool extendBoxToCaptureFullHostWidth = false)
        {
            List<OrientedBoundingBoxFromElements> retVals = new List<OrientedBoundingBoxFromElements>();
            try
            {
                foreach (var item in frame.SideSegments)
                {
                    retVals.Add(GetWallEndBoxFromElements(item, doc, frame.CommonWallFrameInfo.FrameV, out List<OrientedBoundingBoxFromElements> separateBoxes, extendBoxToCaptureFullHostWidth));
                    retVals.AddRange(separateBoxes);
                }
            }
            catch
            {
            }
            return retVals;
        }

        /// <summary>
        /// Discards the separate boxes and never extends the main box to the host width.
        /// </summary>
        public static OrientedBoundingBoxFromElements GetWallEndBoxFromElements(EndFrameSegment sideSegment, Document doc,
            FrameVectorBase frameVectors)
        {
            var retBox = GetWallEndBoxFromElements(sideSegment, doc, frameVectors, out List<OrientedBoundingBoxFromElements> retVals, false);
            return retBox;
        }
        /// <summary>
        /// Beams whose "As Additional" parameter reads true are taken out of the main group, and
        /// each gets its own box without host-width extension. The remaining beams form the
        /// returned main box. separateBoxes is assigned first, so it is an empty list when no such
        /// beams exist.
        /// </summary>
        public static OrientedBoundingBoxFromElements GetWallEndBoxFromElements(EndFrameSegment sideSegment, Document doc,
            FrameVectorBase frameVectors, out List<OrientedBoundingBoxFromElements> separateBoxes, bool extendBoxToCaptureFullHostWidth = false)
        {
            separateBoxes = new List<OrientedBoundingBoxFromElements>();


            // Markers for opening and panels! for end board.
            var beams = sideSegment.GetAllBeams(doc);
            var markers = beams.Where(x => FramingParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(x, "As Additional")).ToList();
            markers.ForEachExt(x => beams.Remove(x));

            foreach (var marker in markers) 
            {
                beams.Remove(marker);
                separateBoxes.Add(GetSideBox(sideSegment, frameVectors, new List<FamilyInstance>() { marker}, false));
            }

            var retBox = GetSideBox(sideSegment, frameVectors, beams, extendBoxToCaptureFullHostWidth);

            return retBox;
        }

        /// <summary>
        /// Builds a box on the frame axes with the segment's resolve type and adds the beams with
        /// end points included, which selects the 3D merge. PushDir is LeftToRight for the left
        /// side and its negation for any other side.
        /// </summary>
        private static OrientedBoundingBoxFromElements GetSideBox(EndFrameSegment sideSegment, FrameVectorBase frameVectors, List<FamilyInstance> beams, bool extendBoxToCaptureFullHostWidth = false)
        {
            OrientedBoundingBoxFromElements retBox = new OrientedBoundingBoxFromElements(frameVectors.Normal, frameVectors.LeftToRight, frameVectors.BottomToTop, null);
            retBox.IntersectionResolveType = sideSegment.ConnectionConfig.MiscFrameEndSettings.IntersectionResolveType;

            retBox.Add(beams, true);

            if (sideSegment.Side == FrameSide.Left)
            {
                retBox.PushDir = frameVectors.LeftToRight;
            }
            else
            {
                retBox.PushDir = frameVectors.LeftToRight.Negate();
            }

            // Stud and push out connextion of 1Y and 1X aditionalsss.
            if (sideSegment.EndType == FramingJoins.FrameEndType._1Y1XA || sideSegment.EndType == FramingJoins.FrameEndType._1Y1XAMetal ||
                  sideSegment.EndType == FramingJoins.FrameEndType._2Y1XA)
            {
                // IsIntersectingAndCantFix looks for exactly this text and then pushes along
                // PushDir even when that side's offset line still hits the box.
                retBox.Tag = "STUD_MUST_BE_PUSHED_OUT_OF_THIS_BOX";
            }

            if (extendBoxToCaptureFullHostWidth && retBox.members.Any())
            {
                // Adds two points one unit either side of the first member's P1 along the frame
                // normal. This Add re-merges in two-direction mode, replacing the 3D merge made
                // above.
                retBox.Add(retBox.members.FirstOrDefault().P1, frameVectors.Normal, frameVectors.LeftToRight, 1.0);
            }

            return retBox;
        }

        /// <summary>
        /// Box around a T-join's centre segment, built with the two-direction merge; PushDir, Tag
        /// and resolve type keep their defaults.
        /// </summary>
        public static OrientedBoundingBoxFromElements GetBoxFromElements(TJoinInfo tJoinInfo, Document doc, FrameVectorBase frameVectors)
        {
            OrientedBoundingBoxFromElements retBox = new OrientedBoundingBoxFromElements(frameVectors.Normal,
               frameVectors.LeftToRight, frameVectors.BottomToTop);
            retBox.Add(tJoinInfo.CenterSegment.GetAllBeams(doc));

            return retBox;
        }

        /// <summary>
        /// Forwards with addZ set to true and discards the move transform.
        /// </summary>
        internal static bool IsIntersectingAndCantFix(bool rotate180FacingLeftToRight,
            ref Line insertCurve,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements,
            FamilySymbol fs,
            ElementIntersectsBoundingBoxResolveType intersectsResolveType,
            bool includeIntersectionsOnEdge = false,
            bool ifMoveMakeSureMovedLineStaysInFrame = false)
        {
            return IsIntersectingAndCantFix(rotate180FacingLeftToRight,
            ref insertCurve,
            openingBoxesFromElements,
            fs,
            intersectsResolveType,
            out var _,
            includeIntersectionsOnEdge,
            true,
            ifMoveMakeSureMovedLineStaysInFrame
            );
        }

        /// <summary>
        /// Returns false when the insert line needs no change or was moved clear, and true when it
        /// collides and stays where it is. Each box is tested with three lines: the insert line
        /// itself and copies shifted by the symbol's closed and open face offsets along that box's
        /// width axis. The shift direction is negated when rotate180FacingLeftToRight is true. No
        /// hits give false. The Ignore resolve type, or hits on more than one box, give true
        /// without any move. An exception gives false.
        /// </summary>
        internal static bool IsIntersectingAndCantFix<T>(bool rotate180FacingLeftToRight, ref Line insertCurve, List<T> openingBoxesFromElements,
            FamilySymbol fs, ElementIntersectsBoundingBoxResolveType intersectsResolveType, out Transform moveTransform, 
            bool includeIntersectionsOnEdge = false, bool addZ = true, bool ifMoveMakeSureMovedLineStaysInFrame = false) 
            where T:OrientedBoundingBoxFromElements
        {
            moveTransform = null;

            try
            {
                List<OrientedBoundingBoxFromElements> currentIntersecting = new List<OrientedBoundingBoxFromElements>();
                BeamOpenClosedFaceUtils.GetFaseSideOffset(fs, out double close, out double open);

                foreach (var opening in openingBoxesFromElements)
                {
                    XYZ rou = opening.boxWidthDirection.Negate();
                    if (!rotate180FacingLeftToRight)
                    {
                        rou = opening.boxWidthDirection;
                    }

                    Line facingSide = LineUtils.MoveLine(insertCurve, rou * close);
                    Line openSide = LineUtils.MoveLine(insertCurve, rou.Negate() * open);

                    if (opening.IsIntersecting(insertCurve, addZ, includeIntersectionsOnEdge))
                    {
                        currentIntersecting.Add(opening);
                    }
                    else if (opening.IsIntersecting(facingSide, addZ, includeIntersectionsOnEdge))
                    {
                        currentIntersecting.Add(opening);
                    }
                    else if (opening.IsIntersecting(openSide, addZ, includeIntersectionsOnEdge))
                    {
                        currentIntersecting.Add(opening);
                    }
                }

                if (currentIntersecting.Count > 0)
                {
                    if (intersectsResolveType == ElementIntersectsBoundingBoxResolveType.Ignore)
                    {
                        return true;
                    }

                    if (currentIntersecting.Count > 0)
                    {
                        if (currentIntersecting.Count == 1)
                        {
                            OrientedBoundingBoxFromElements opening = currentIntersecting[0];

                            XYZ rou = opening.boxWidthDirection.Negate();
                            if (!rotate180FacingLeftToRight)
                            {
                                rou = opening.boxWidthDirection;
                            }

                            Line facingSide = LineUtils.MoveLine(insertCurve, rou * close);
                            Line openSide = LineUtils.MoveLine(insertCurve, rou.Negate() * open);

                            // Without a push direction, the facing side is tried first. If its
                            // shifted line does not touch the box even with edges counted, the
                            // line is moved along rou; otherwise the open side is tried against
                            // rou. If both sides touch, the method reaches the final return true.
                            if (opening.PushDir == null)
                            {
                                if (!opening.IsIntersecting(facingSide, addZ, true))
                                {
                                    // The plane has normal rou and passes through whichever merged
                                    // corner PickPoint selects along rou. For example, with rou
                                    // along X, a box face at x=2 and close 0.05, when the
                                    // projection drops the facing line straight onto the plane it
                                    // lands at x=2, and the new insert line lies at x=2.05.
                                    Plane plane = PlaneUtils.NewPlane(rou, PickPoint(opening.mergedBox.P1, opening.mergedBox.P2, rou));
                                    Line facingSideChanged = ProjectionUtils.LineProjectationOnPlane(plane, facingSide);

                                    XYZ push1 = rou * close;
                                    // moveTransform is the translation from the old start to the
                                    // new start. It is set before the frame check, so it stays set
                                    // even when that check returns true.
                                    moveTransform = Transform.CreateTranslation(facingSideChanged.GetEndPoint(0) + push1 - insertCurve.GetEndPoint(0));
                                    // With the check enabled and an overlay manager present, a
                                    // move is refused if the projected line is inside the frame
                                    // but the pushed line is not. In that case true is returned
                                    // and insertCurve is left unchanged.
                                    if (ifMoveMakeSureMovedLineStaysInFrame && OpeningUpdater.OverlayManagerSingelton != null)
                                    {
                                        if (OpeningUpdater.OverlayManagerSingelton.IsInsideFrame(facingSideChanged) && !OpeningUpdater.OverlayManagerSingelton.IsInsideFrame(facingSideChanged.MoveLine(push1)))
                                        {
                                            return true;
                                        }
                                    }
                                    insertCurve = facingSideChanged.MoveLine(push1);
                                    return false;
                                }
                                else if (!opening.IsIntersecting(openSide, addZ, true))
                                {
                                    // Mirror of the facing-side branch: the plane goes through the
                                    // corner picked against rou, and the line is pushed against
                                    // rou by the open offset.
                                    Plane plane = PlaneUtils.NewPlane(rou, PickPoint(opening.mergedBox.P1, opening.mergedBox.P2, rou.Negate()));
                                    Line openSideChanged = ProjectionUtils.LineProjectationOnPlane(plane, openSide);

                                    XYZ push1 = rou.Negate() * open;
                                    moveTransform = Transform.CreateTranslation(openSideChanged.GetEndPoint(0) + push1 - insertCurve.GetEndPoint(0));
                                    if (ifMoveMakeSureMovedLineStaysInFrame && OpeningUpdater.OverlayManagerSingelton != null)
                                    {
                                        if (OpeningUpdater.OverlayManagerSingelton.IsInsideFrame(openSideChanged) && !OpeningUpdater.OverlayManagerSingelton.IsInsideFrame(openSideChanged.MoveLine(push1)))
                                        {
                                            return true;
                                        }
                                    }
                                    insertCurve = openSideChanged.MoveLine(push1);
                                    return false;
                                }
                            }
                            else
                            {
                                // With a push direction, the plane passes through the merged
                                // corner picked along PushDir, and the line may only move toward
                                // PushDir. If PushDir matches neither rou nor its negation, or the
                                // required side is blocked and the stud tag is absent, the method
                                // falls through to return true.
                                Plane plane = PlaneUtils.NewPlane(rou, PickPoint(opening.mergedBox.P1, opening.mergedBox.P2, opening.PushDir));

                                bool tag = (opening.Tag != null && opening.Tag == "STUD_MUST_BE_PUSHED_OUT_OF_THIS_BOX");

                                if (VectorUtils.IsVectorsEqual(opening.PushDir, rou))
                                {
                                    // The non-short-circuit `|` still runs the intersection test
                                    // when tag is set; the tag alone is enough to allow the push.
                                    if (!opening.IsIntersecting(facingSide, addZ, true) | tag)
                                    {
                                        Line facingSideChanged = ProjectionUtils.LineProjectationOnPlane(plane, facingSide);

                                        XYZ push1 = rou * close;
                                        moveTransform = Transform.CreateTranslation(facingSideChanged.GetEndPoint(0) + push1 - insertCurve.GetEndPoint(0));
                                        if (ifMoveMakeSureMovedLineStaysInFrame && OpeningUpdater.OverlayManagerSingelton != null)
                                        {
                                            if (OpeningUpdater.OverlayManagerSingelton.IsInsideFrame(facingSideChanged) && !OpeningUpdater.OverlayManagerSingelton.IsInsideFrame(facingSideChanged.MoveLine(push1)))
                                            {
                                                return true;
                                            }
                                        }
                                        insertCurve = facingSideChanged.MoveLine(push1);
                                        return false;
                                    }
                                }
                                else if (VectorUtils.IsVectorsEqual(opening.PushDir, rou.Negate()))
                                {
                                    if (!opening.IsIntersecting(openSide, addZ, true) | tag)
                                    {
                                        Line openSideChanged = ProjectionUtils.LineProjectationOnPlane(plane, openSide);

                                        XYZ push1 = rou.Negate() * open;
                                        moveTransform = Transform.CreateTranslation(openSideChanged.GetEndPoint(0) + push1 - insertCurve.GetEndPoint(0));
                                        if (ifMoveMakeSureMovedLineStaysInFrame && OpeningUpdater.OverlayManagerSingelton != null)
                                        {
                                            if (OpeningUpdater.OverlayManagerSingelton.IsInsideFrame(openSideChanged) && !OpeningUpdater.OverlayManagerSingelton.IsInsideFrame(openSideChanged.MoveLine(push1)))
                                            {
                                                return true;
                                            }
                                        }
                                        insertCurve = openSideChanged.MoveLine(push1);
                                        return false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // More than one box hit: no single push direction applies.
                            return true;
                        }
                        // One box was hit, but no allowed move was found.
                        return true;
                    }
                }
            }
            catch
            {

            }
            // Reached when nothing was hit, or after an exception.
            return false;
        }

        /// <summary>
        /// Returns x only when the direction comparer returns exactly 1 for x against y; ties and
        /// any other result give y. Used to choose the merged-box corner a push plane passes
        /// through.
        /// </summary>
        public static XYZ PickPoint(XYZ x, XYZ y, XYZ facingDirection)
        {
            XYZ_ByDirectionComparer comp = new XYZ_ByDirectionComparer(facingDirection);

            if (comp.Compare(x, y) == 1)
            {
                return x;
            }
            else
            {
                return y;
            }

        }

        /// <summary>
        /// Largest of the six pairwise distances among P1 to P4 of the merged box, as
        /// PointUtils.GetDistance reports them for the given vector. Returns 0 when there is no
        /// merged box.
        /// </summary>
        public double GetDistanceInVector(XYZ measureVector)
        {
            double maxDistance = 0;
            if (mergedBox != null)
            {
                List<double> results = new List<double>();
                results.Add(PointUtils.GetDistance(mergedBox.P1, mergedBox.P2, measureVector));
                results.Add(PointUtils.GetDistance(mergedBox.P1, mergedBox.P3, measureVector));
                results.Add(PointUtils.GetDistance(mergedBox.P1, mergedBox.P4, measureVector));
                results.Add(PointUtils.GetDistance(mergedBox.P2, mergedBox.P3, measureVector));
                results.Add(PointUtils.GetDistance(mergedBox.P2, mergedBox.P4, measureVector));
                results.Add(PointUtils.GetDistance(mergedBox.P3, mergedBox.P4, measureVector));

                maxDistance = results.Max();
            }

            return maxDistance;
        }

        /// <summary>
        /// Returns the segment as assigned, which may be null.
        /// </summary>
        public VerticalFrameSegment GetTSegment()
        {
            return TSegment;
        }

        public bool IsT()
        {
            return TSegment != null;
        }

        /// <summary>
        /// Only mergedBox changes, and it must be non-null because nothing here catches a failure.
        /// When the merge returned the single member itself, that member changes too. In the
        /// product t times delta, points pass through delta first and then t.
        /// </summary>
        public void ApplyTransform(Transform delta)
        {
            // 1) Coerce an identity if this box has no transform
            Transform t = this.mergedBox.GetTransform() ?? Transform.Identity;

            // 2) Compose: new = t * delta
            Transform composed = t.Multiply(delta);

            // 3) Store it back on the box
            this.mergedBox.SetTransform(composed);
        }


        /// <summary>
        /// Same value as GetDistanceInVector: the largest corner-pair distance for the given
        /// direction.
        /// </summary>
        public double GetWidth(XYZ widthDirection)
        {
            return GetDistanceInVector(widthDirection);
        }
    }
}
