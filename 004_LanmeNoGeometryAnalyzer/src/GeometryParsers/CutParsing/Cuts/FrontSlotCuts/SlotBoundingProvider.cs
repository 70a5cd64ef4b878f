/*
 * Builds the box that bounds a slot cut through a beam end, from the cut's faces and the beam's
 * bounding planes. Only four cut positions are handled, and the faces must split into exactly two
 * normal groups. One group, whose faces all share a normal, is taken as the center face; the other
 * group is split into left and right side faces by DefineSideFacesSide. Provide writes the planes
 * it finds into the args object, and the three helpers then read them in a fixed order: plane
 * intersections, then the center-face profile, then that profile shifted toward the end. The final
 * SlotCutBoundingInfo joins the two profiles. If any step yields null the result is null; helpers
 * swallow their exceptions, while Provide traces its own.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.FrontSlotCuts
{
    public class SlotBoundingProvider : ISlotCutBoundingProvider
    {
        private DocumentContainer _docH;
        public SlotBoundingProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Mutates item: the plane fields set below are what CalculateFacePlanesIntersections
        /// reads, so they must be assigned before it is called.
        /// </summary>
        public SlotCutBoundingInfo Provide(SlotBoundingProviderArgs item)
        {
            SlotCutBoundingInfo? slotBoundingInfo = null;
            try
            {
                // Any other cut position leaves the result null.
                if (item.Cut.Position == CutPosition.FenceOpSide
                    || item.Cut.Position == CutPosition.FenceSide
                    || item.Cut.Position == CutPosition.TableSide
                    || item.Cut.Position == CutPosition.TopSide)
                {
                    var groupedFacesNormals = FaceInfo.GroupFacesByNormals(item.Cut.AllFaces, true);
                    var cutPositionPlane = item.BeamM.BP.GetBoundingPlaneByPosition(item.Cut.Position);
                    // Exactly two groups are required: the center face and the side faces.
                    if (groupedFacesNormals.Count == 2)
                    {
                        Plane? leftSidePlane = null, rightSidePlane = null;
                        // The beam's side planes to the left and right of the cut-position plane;
                        // both must be found to continue.
                        item.BeamM.BP.FindLeftRightSidePlanesForCutPossition(cutPositionPlane, ref leftSidePlane, ref rightSidePlane);
                        if (leftSidePlane != null && rightSidePlane != null)
                        {
                            // The center group is one whose faces all equal its first face's
                            // normal. The side group is one where the normals differ.
                            var centerFaces = groupedFacesNormals.FirstOrDefault(x => x.Value.All(f => f.N.IsVectorsEqual(x.Value[0].N))).Value;
                            List<FaceInfo> leftSideFaces = null, rightSideFaces = null;
                            DefineSideFacesSide(groupedFacesNormals.FirstOrDefault(x => !x.Value.All(f => f.N.IsVectorsEqual(x.Value[0].N))).Value,
                                leftSidePlane, out leftSideFaces, out rightSideFaces);
                            if (leftSideFaces != null && rightSideFaces != null)
                            {
                                // Each face plane is built from the first face of its group, using
                                // that face's normal N and point C.
                                var centerPl = PlaneUtils.NewPlane(centerFaces[0].N, centerFaces[0].C);
                                var leftSidePl = PlaneUtils.NewPlane(leftSideFaces[0].N, leftSideFaces[0].C);
                                var rightSidePl = PlaneUtils.NewPlane(rightSideFaces[0].N, rightSideFaces[0].C);

                                // A 100000-long segment runs from the center face along its
                                // normal. If it crosses the beam's Right plane, the end position
                                // is Left and the end plane is BP.Left; otherwise it is Right and
                                // BP.Right.
                                var endSideLine = LineUtils.NewLineBound(centerFaces[0].C, centerFaces[0].C + centerFaces[0].N * 100000);
                                var endSidePl = endSideLine.CurvePlaneIntersection(item.BeamM.BP.Right, false) != null ? CutPosition.Left : CutPosition.Right;
                                var endPlane = endSidePl == CutPosition.Left ? item.BeamM.BP.Left : item.BeamM.BP.Right;
                                // The plane opposite the cut-position plane is found by its
                                // negated normal.
                                var ocutPositionPlane = item.BeamM.BP.FindPlaneByNormal(cutPositionPlane.Normal.Negate(), false);

                                item.CPP = cutPositionPlane;
                                item.OCPP = ocutPositionPlane;
                                item.LSP = leftSidePlane;
                                item.RSP = rightSidePlane;
                                item.ESP = endPlane;
                                item.CFP = centerPl;
                                item.LSFP = leftSidePl;
                                item.RSFP = rightSidePl;
                                item.EndCutPosition = endSidePl;
                                // Each of the three chained steps below returns null on failure,
                                // which stops the chain and leaves the result null.
                                var facePlanesIntersectionInfo = CalculateFacePlanesIntersections(item);
                                if (facePlanesIntersectionInfo != null)
                                {
                                    var centerFaceProfile = CalculateCenterFaceProfile(item, facePlanesIntersectionInfo);
                                    if (centerFaceProfile != null)
                                    {
                                        var centerFaceProfileOnEnd = CalculateCenterFaceProfileOnEnd(item, centerFaceProfile, facePlanesIntersectionInfo);
                                        if (centerFaceProfileOnEnd != null)
                                        {
                                            // The end plane is parallel to the center face and
                                            // passes through a top corner of the shifted profile.
                                            var endPlaneForTopSide = PlaneUtils.NewPlane(item.CFP.Normal, centerFaceProfileOnEnd.Top.GetEndPoint(0));
                                            // The center line starts at the mean of the profile's
                                            // four corners and moves along the CFP normal by the
                                            // gap between matching top corners, which is the
                                            // profile shift.
                                            var centerLinePoint = PointUtils.GetMeanPoint(new List<XYZ>() { centerFaceProfile.Top.GetEndPoint(0),
                                        centerFaceProfile.Top.GetEndPoint(1), centerFaceProfile.Bottom.GetEndPoint(0), centerFaceProfile.Bottom.GetEndPoint(1) });
                                            var centerLinePoint2 = centerLinePoint + item.CFP.Normal * centerFaceProfile.Top.GetEndPoint(0).DistanceTo(centerFaceProfileOnEnd.Top.GetEndPoint(0));
                                            var centerLine = LineUtils.NewLineBound(centerLinePoint, centerLinePoint2);
                                            slotBoundingInfo = new SlotCutBoundingInfo()
                                            {
                                                StartP = centerLinePoint,
                                                EndP = centerLinePoint2,
                                                StartPlane = item.CFP,
                                                EndPlane = endPlaneForTopSide,
                                                CenterLine = centerLine,
                                                CutDirToEndSidePlane = centerLine.Direction(),
                                                CutDirToCutPositionPlane = centerFaceProfile.Left.Direction(),
                                                CutDirToRightSidePlane = centerFaceProfile.Top.Direction(),
                                                StartBoundingLines = centerFaceProfile,
                                                EndBoundingLines = centerFaceProfileOnEnd,
                                                TopLeft = LineUtils.NewLineBound(centerFaceProfile.Top.EndPoint(0), centerFaceProfileOnEnd.Top.EndPoint(0)),
                                                TopRight = LineUtils.NewLineBound(centerFaceProfile.Top.EndPoint(1), centerFaceProfileOnEnd.Top.EndPoint(1)),
                                                BottomLeft = LineUtils.NewLineBound(centerFaceProfile.Bottom.EndPoint(0), centerFaceProfileOnEnd.Bottom.EndPoint(0)),
                                                BottomRight = LineUtils.NewLineBound(centerFaceProfile.Bottom.EndPoint(1), centerFaceProfileOnEnd.Bottom.EndPoint(1)),
                                                BottomPlane = Plane.CreateByThreePoints(centerFaceProfile.Bottom.EndPoint(0), centerFaceProfile.Bottom.EndPoint(1), centerFaceProfileOnEnd.Bottom.EndPoint(0)),
                                                TopPlane = Plane.CreateByThreePoints(centerFaceProfile.Top.EndPoint(0), centerFaceProfile.Top.EndPoint(1), centerFaceProfileOnEnd.Top.EndPoint(0)),
                                                LeftPlane = Plane.CreateByThreePoints(centerFaceProfile.Bottom.EndPoint(0), centerFaceProfileOnEnd.Bottom.EndPoint(0), centerFaceProfile.Top.EndPoint(0)),
                                                RightPlane = Plane.CreateByThreePoints(centerFaceProfile.Bottom.EndPoint(1), centerFaceProfileOnEnd.Bottom.EndPoint(1), centerFaceProfile.Top.EndPoint(1)),
                                                FacesPlanesInterectiosnInfo = facePlanesIntersectionInfo,
                                                SlotBoundigMainInfo = item
                                            
                                            };
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                // Exceptions are traced and null is returned.
                System.Diagnostics.Trace.WriteLine(e);
            }
            return slotBoundingInfo;
        }
        /// <summary>
        /// Intersects pairs of planes into lines: CPP and OCPP, each with the center, left and
        /// right face planes, plus the center face with the beam's side planes. It then derives
        /// corner points and the points where the side-face lines meet the end plane. An exception
        /// gives null.
        /// </summary>
        private SlotCutFacePlaneIntersectionsInfo? CalculateFacePlanesIntersections(SlotBoundingProviderArgs item)
        {
            SlotCutFacePlaneIntersectionsInfo? slotCutFacePlaneIntersectionsInfo = null;
            try
            {
                var cfpcpi = item.CPP.PlanePlaneIntersection(item.CFP);
                var cfpocpi = item.OCPP.PlanePlaneIntersection(item.CFP);
                var lfpcpi = item.CPP.PlanePlaneIntersection(item.LSFP);
                var lfpocpi = item.OCPP.PlanePlaneIntersection(item.LSFP);
                var rfpcpi = item.CPP.PlanePlaneIntersection(item.RSFP);
                var rfpocpi = item.OCPP.PlanePlaneIntersection(item.RSFP);
                var lpfcpi = item.CFP.PlanePlaneIntersection(item.LSP);
                var rpfcpi = item.CFP.PlanePlaneIntersection(item.RSP);

                // Each corner lies on three planes: the cut-position or opposite plane, the center
                // face, and one side face.
                var pointCPLSP = cfpcpi.GetCurvesIntersectionPoint(lfpcpi, null); //Line.CPLSP Left face X Center face at end side
                var pointCPLEP = cfpcpi.GetCurvesIntersectionPoint(rfpcpi, null); //Line.CPLEP Right face X Center face at end side
                var pointOCPLSP = cfpocpi.GetCurvesIntersectionPoint(lfpocpi, null); //Line.OCPLSP Left face X Center face at side open
                var pointOCPLEP = cfpocpi.GetCurvesIntersectionPoint(rfpocpi, null); //Line.OCPLEP Right face X Center face at side open

                var pointCSPLSPEOS = lfpcpi.CurvePlaneIntersection(item.ESP, true); // CSPLSP Left face X End plane
                var pointCSPLEPEOS = rfpcpi.CurvePlaneIntersection(item.ESP, true); // CSPLEP Right face X End plane
                var pointOSPLSPEOS = lfpocpi.CurvePlaneIntersection(item.ESP, true); //OSPLSP Left face X End plane
                var pointOSPLEPEOS = rfpocpi.CurvePlaneIntersection(item.ESP, true); // OSPLEP Right face X End plane

                // Each line to the end joins an end-plane hit point to its matching corner on the
                // center face.
                var cplspEose = LineUtils.NewLineBound(pointCSPLSPEOS, pointCPLSP);
                var cplepEose = LineUtils.NewLineBound(pointCSPLEPEOS, pointCPLEP);
                var ocplspEose = LineUtils.NewLineBound(pointOSPLSPEOS, pointOCPLSP);
                var ocplepEose = LineUtils.NewLineBound(pointOSPLEPEOS, pointOCPLEP);
                slotCutFacePlaneIntersectionsInfo = new SlotCutFacePlaneIntersectionsInfo()
                {
                    Cfpcpil = cfpcpi,
                    Cfpocpil = cfpocpi,
                    Lfpcpil = lfpcpi,
                    Lfpocpil = lfpocpi,
                    Rfpcpil = rfpcpi,
                    Rfpocpil = rfpocpi,
                    Lpfcpil = lpfcpi,
                    Rpfcpil = rpfcpi,
                    Cplsp = pointCPLSP,
                    Cplep = pointCPLEP,
                    Ocplsp = pointOCPLSP,
                    Ocplep = pointOCPLEP,
                    CplspOnEnd = pointCSPLSPEOS,
                    CplepOnEnd = pointCSPLEPEOS,
                    OcplspOnEnd = pointOSPLSPEOS,
                    OcplepOnEnd = pointOSPLEPEOS,
                    LfcplToEnd = cplspEose,
                    LfocplToEnd = ocplspEose,
                    RfcplToEnd = cplepEose,
                    RfocplToEnd = ocplepEose,
                };
            }
            catch(Exception e)
            {
            }
            return slotCutFacePlaneIntersectionsInfo;
        }
        /// <summary>
        /// Starts from the rectangle of the four center-face corners. It then stretches the two
        /// side edges so they cover the extent of all the intersection points, and rebuilds the
        /// rectangle from the stretched edges. An exception gives null.
        /// </summary>
        private CutSideBoundingInfo? CalculateCenterFaceProfile(SlotBoundingProviderArgs item, SlotCutFacePlaneIntersectionsInfo facePlanesIntersectionInfo)
        {
            CutSideBoundingInfo? sideBoundingInfo= null;
            try
            {

                //calculate bounding lines on center face
                var line1 = LineUtils.NewLineBound(facePlanesIntersectionInfo.Cplsp, facePlanesIntersectionInfo.Cplep);
                var line2 = LineUtils.NewLineBound(facePlanesIntersectionInfo.Ocplsp, facePlanesIntersectionInfo.Ocplep);
                var line3 = LineUtils.NewLineBound(facePlanesIntersectionInfo.Cplsp, facePlanesIntersectionInfo.Ocplsp);
                var line4 = LineUtils.NewLineBound(facePlanesIntersectionInfo.Cplep, facePlanesIntersectionInfo.Ocplep);

                // Clones are made unbound so that line3 and line4 stay bounded; their Direction()
                // is still used for sorting below.
                var longerLine1 = line3.Clone();
                longerLine1.MakeUnbound();
                var longerLine2 = line4.Clone();
                longerLine2.MakeUnbound();

                

                // Every point in AllPoints is projected onto the unbounded left edge. The two
                // farthest projections are kept, ordered along line3, which runs from the
                // cut-position side toward the opposite side.
                var line3ProjectionPoints = ProjectionUtils.GetPointsProjectedPerpendicular(longerLine1, facePlanesIntersectionInfo.AllPoints).
                    GetMostDistantTwoPoints().SortPointsInDirection(line3.Direction());

                var line4ProjectionPoints = ProjectionUtils.GetPointsProjectedPerpendicular(longerLine2, facePlanesIntersectionInfo.AllPoints).
                    GetMostDistantTwoPoints().SortPointsInDirection(line4.Direction());

                // Top joins the first projections on both edges and Bottom joins the second, so
                // Top lies toward the cut-position plane.
                line1 = LineUtils.NewLineBound(line3ProjectionPoints[0], line4ProjectionPoints[0]);
                line2 = LineUtils.NewLineBound(line3ProjectionPoints[1], line4ProjectionPoints[1]);
                // Left and Right are rebuilt to run from the second projection back to the first.
                line3 = LineUtils.NewLineBound(line3ProjectionPoints[1], line3ProjectionPoints[0]);
                line4 = LineUtils.NewLineBound(line4ProjectionPoints[1], line4ProjectionPoints[0]);

                sideBoundingInfo = new CutSideBoundingInfo()
                {
                    Top = line1,
                    Bottom = line2,
                    Left = line3,
                    Right = line4
                };

            }
            catch(Exception e)
            {
            }
            return sideBoundingInfo;
        }
        /// <summary>
        /// Translates the center-face profile along the CFP normal, keeping its shape. The shift is
        /// the largest perpendicular distance from the four end-plane hit points to the center face
        /// plane. For example, distances of 40, 55, 60 and 52 give a shift of 60.
        /// </summary>
        private CutSideBoundingInfo? CalculateCenterFaceProfileOnEnd(SlotBoundingProviderArgs item, CutSideBoundingInfo cfProf, SlotCutFacePlaneIntersectionsInfo facePlanesIntersectionInfo)
        {
            CutSideBoundingInfo? cutSideBoundingInfo = null;
            try
            {
                var cplspEose = LineUtils.NewLineBound(facePlanesIntersectionInfo.CplspOnEnd, ProjectionUtils.PointProjectionOnPlane(item.CFP, facePlanesIntersectionInfo.CplspOnEnd));
                var cplepEose = LineUtils.NewLineBound(facePlanesIntersectionInfo.CplepOnEnd, ProjectionUtils.PointProjectionOnPlane(item.CFP, facePlanesIntersectionInfo.CplepOnEnd));
                var ocplspEose = LineUtils.NewLineBound(facePlanesIntersectionInfo.OcplspOnEnd, ProjectionUtils.PointProjectionOnPlane(item.CFP, facePlanesIntersectionInfo.OcplspOnEnd));
                var ocplepEose = LineUtils.NewLineBound(facePlanesIntersectionInfo.OcplepOnEnd, ProjectionUtils.PointProjectionOnPlane(item.CFP, facePlanesIntersectionInfo.OcplepOnEnd));

                // The lines are sorted by length and the last is taken, giving the longest.
                var maxLine = new List<Line>() { cplspEose, cplepEose, ocplspEose, ocplepEose }.OrderBy(x => x.ApproximateLength).LastOrDefault();
                var p1 = cfProf.Top.EndPoint(0) + item.CFP.Normal * maxLine.ApproximateLength;
                var p2 = cfProf.Top.EndPoint(1) + item.CFP.Normal * maxLine.ApproximateLength;
                var p3 = cfProf.Bottom.EndPoint(0) + item.CFP.Normal * maxLine.ApproximateLength;
                var p4 = cfProf.Bottom.EndPoint(1) + item.CFP.Normal * maxLine.ApproximateLength;
                // The corners keep the same roles as in cfProf, so the start and end profiles
                // match corner for corner.
                var line1 = LineUtils.NewLineBound(p1, p2);
                var line2 = LineUtils.NewLineBound(p3, p4);
                var line3 = LineUtils.NewLineBound(p3, p1);
                var line4 = LineUtils.NewLineBound(p4, p2);

                cutSideBoundingInfo = new CutSideBoundingInfo()
                {
                    Top = line1,
                    Bottom = line2,
                    Left = line3,
                    Right = line4
                };

            }
            catch(Exception e)
            {
            }
            return cutSideBoundingInfo;
        }

        /// <summary>
        /// Splits the side faces into two normal groups; both outputs stay null unless there are
        /// exactly two groups.
        /// </summary>
        private void DefineSideFacesSide(List<FaceInfo> allSideFaces, Plane leftSidePlane, out List<FaceInfo> leftSideFaces, out List<FaceInfo> rightSideFaces)
        {
            leftSideFaces = rightSideFaces = null;
            var facesByNormals = FaceInfo.GroupFacesByNormals(allSideFaces, false);
            if (facesByNormals.Count == 2)
            {
                var face1 = facesByNormals.ElementAt(0).Value;
                var face2 = facesByNormals.ElementAt(1).Value;

                // A 100000-long segment runs from the first group's first face along its normal.
                var line = LineUtils.NewLineBound(face1[0].C, face1[0].C + face1[0].N * 100000);

                // If the segment does not cross the left side plane, the first group is the left
                // faces and the second the right; if it does, the groups swap.
                leftSideFaces = line.CurvePlaneIntersection(leftSidePlane, false) == null ? face1 : face2;
                rightSideFaces = line.CurvePlaneIntersection(leftSidePlane, false) != null ? face1 : face2;
            }
        }
    }
}
