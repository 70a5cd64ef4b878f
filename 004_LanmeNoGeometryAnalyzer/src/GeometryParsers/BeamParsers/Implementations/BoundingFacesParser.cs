/*
 * Sorts a beam's non-cylindrical faces into groups against a set of bounding planes: end faces at
 * the left and right planes, side faces at the bottom, top, back and front planes, and leftover
 * undefined faces. Cylindrical faces are checked separately as possible corners. Parse runs the
 * passes in a fixed order and removes claimed faces from a working list by GUID between passes.
 * End faces come from the injected ExtractStartEndBoundingFaces delegate and side faces from
 * GetSideBoundingFacesByPlane, which uses CheckFaceNormalWithBoundary as one filter.
 * RecheckUndifiendFaces prunes whatever is left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Face = Autodesk.Revit.DB.Face;
using PlanarFace = Autodesk.Revit.DB.PlanarFace;
using Line = Autodesk.Revit.DB.Line;


namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    public class BoundingFacesParser : IBoundingFacesParser
    {
        public DocumentContainer DocH { get; set; }
        /// <summary>
        /// When false, faces left after the side passes are not rechecked, and
        /// UndefinedSideBoundingFaces keeps whatever BoundingFaces gives it.
        /// </summary>
        public bool AssignUndefinedFaces { get; set; } = true;
        /// <summary>
        /// Must be set before Parse. It gets an end plane, all bounding planes and the current
        /// working list, and returns that end's faces. If it is null, the call throws inside
        /// Parse's try and Parse returns null.
        /// </summary>
        public Func<Plane, BoundingPlanes, List<FaceInfo>, List<FaceInfo>> ExtractStartEndBoundingFaces { get; set; }

        /// <summary>
        /// Collects faces that GetSideBoundingFacesByPlane rejects because a ray from their centre
        /// hits another face.
        /// </summary>
        List<FaceInfo> _notBoundarySideFaces = new List<FaceInfo>();

        public BoundingFacesParser(DocumentContainer docH)
        {
            DocH = docH;
        }

        public BoundingFaces Parse(PositionVectors pv, BoundingPlanes BP, List<FaceInfo> referenceData)
        {
            // A new list on each call, so rejections from an earlier beam do not carry over.
            _notBoundarySideFaces = new List<FaceInfo>();

            try
            {
                // FindAll returns a new list, so the removals below never change referenceData.
                // Cylindrical faces are left out here and looked at only in the corner check.
                var faces = referenceData.FindAll(x => !(x.F is CylindricalFace));
                var geometryAnalysis = new BoundingFaces();

                // End faces are claimed first, so none of the side passes can take them.
                geometryAnalysis.LeftFaces.AddRange(ExtractStartEndBoundingFaces(BP.Left, BP, faces));
                // Faces are matched by GUID, not by reference.
                faces.RemoveAll(x => geometryAnalysis.LeftFaces.Any(lf => lf.GUID == x.GUID));

                geometryAnalysis.RightFaces.AddRange(ExtractStartEndBoundingFaces(BP.Right, BP, faces));
                faces.RemoveAll(x => geometryAnalysis.RightFaces.Any(lf => lf.GUID == x.GUID));

                //Bottom Offset Sides Faces: PlaneBottom, PlaneBack , PlaneLeft
                geometryAnalysis.FenceOpSideFaces.AddRange(GetSideBoundingFacesByPlane(BP.Bottom, BP.Back, BP.Left, new List<Plane> { BP.Top, BP.Back, BP.Front, BP.Left, BP.Right }, faces));
                faces.RemoveAll(x => geometryAnalysis.BottomFaces.Any(lf => lf.GUID == x.GUID));

                //Top Table Sides Faces: PlaneTop, PlaneFront , PlaneLeft
                geometryAnalysis.FenceSideFaces.AddRange(GetSideBoundingFacesByPlane(BP.Top, BP.Front, BP.Left, new List<Plane> { BP.Bottom, BP.Back, BP.Front, BP.Left, BP.Right }, faces));
                faces.RemoveAll(x => geometryAnalysis.TopFaces.Any(lf => lf.GUID == x.GUID));

                //Bottom Notch Sides Faces: PlaneBack, PlaneBottom , PlaneLeft
                geometryAnalysis.TableSideFaces.AddRange(GetSideBoundingFacesByPlane(BP.Back, BP.Bottom, BP.Left, new List<Plane> { BP.Front, BP.Top, BP.Bottom, BP.Left, BP.Right }, faces));
                faces.RemoveAll(x => geometryAnalysis.BackFaces.Any(lf => lf.GUID == x.GUID));

                //Top Notch Sides Faces: PlaneFront, PlaneTop , PlaneLeft
                geometryAnalysis.TopSideFaces.AddRange(GetSideBoundingFacesByPlane(BP.Front, BP.Top, BP.Left, new List<Plane> { BP.Back, BP.Top, BP.Bottom, BP.Left, BP.Right }, faces));
                faces.RemoveAll(x => geometryAnalysis.FrontFaces.Any(lf => lf.GUID == x.GUID));

                if (CollectionUtils.IsEmptyIList(faces) == false && AssignUndefinedFaces == true)
                {
                    // The helper prunes the working list in place and returns that same list.
                    geometryAnalysis.UndefinedSideBoundingFaces = RecheckUndifiendFaces(BP, geometryAnalysis, faces, referenceData);
                }

                // Check for Corners
                if (referenceData.Any(x => x.F is CylindricalFace))
                {
                    foreach (var cf in referenceData.FindAll(x => x.F is CylindricalFace))
                    {
                        var face = cf.F as CylindricalFace;

                        // A cylinder counts as a corner only when its axis is parallel to the
                        // right plane's normal within 0.0001, in either direction. Other cylinders
                        // appear in no group.
                        if (face != null && face.Axis.AreEqualInAnyDirection(BP.Right.Normal, 0.0001))
                        {
                            geometryAnalysis.CornerFaces.Add(cf);
                        }
                    }
                }

                return geometryAnalysis;
            }
            catch (Exception)
            {
                // ignored
            }

            // Reached only after an exception, so callers get null rather than a partly filled
            // result.
            return null;
        }

        /// <summary>
        /// Builds one side group in three stages: faces lying on the bounding plane, faces pointing
        /// along its normal that pass ray tests, and remaining faces that pass normal and ray
        /// filters.
        /// </summary>
        private List<FaceInfo> GetSideBoundingFacesByPlane(Plane boundingPlane, Plane sidePlane, Plane endPlane, List<Plane> remainingSidePlanes, List<FaceInfo> facesAllInitial, bool draw = false)
        {
            var boundingFaces = new List<FaceInfo>();
            try
            {
                // Working copy, so facesAllInitial stays whole and serves as the set of obstacles
                // for every ray test.
                var faces = facesAllInitial.Select(x => x).ToList();
                // Faces on the plane within 0.001 are accepted with no further checks.
                boundingFaces = faces.FindAll(f => f.F.IsFaceOnPlane(boundingPlane, false, 0.001));

                faces.RemoveAll(x => boundingFaces.Any(bf => bf.GUID == x.GUID));

                var directFaces = FaceInfo.FindFacesByDirection(boundingPlane.Normal, null, faces);

                if (directFaces.IsNullOrEmptyIList() == false)
                {
                    // A direction face is rejected if a line from its centre along its own normal
                    // hits any initial face. It is also rejected if a line along either direction
                    // of the end plane's normal hits one, with that start moved 0.0033 along the
                    // face normal.
                    var invalid = directFaces.FindAll(x =>
                        CutParsingHelperUtils.IsUnboundLineFromFaceCenterIntersecting(x, x.N, facesAllInitial, Transform.Identity) ||
                        CutParsingHelperUtils.IsUnboundLineFromFaceCenterIntersecting(x, endPlane.Normal, facesAllInitial, Transform.CreateTranslation(x.N * 0.0033)) ||
                        CutParsingHelperUtils.IsUnboundLineFromFaceCenterIntersecting(x, endPlane.Normal.Negate(), facesAllInitial, Transform.CreateTranslation(x.N * 0.0033))
                    );

                    if (invalid.IsNullOrEmptyIList() == false)
                    {
                        directFaces.RemoveAll(f => invalid.Any(x => x.GUID == f.GUID));
                        _notBoundarySideFaces.AddRange(invalid);
                    }

                    if (directFaces.IsNullOrEmptyIList() == false)
                    {
                        boundingFaces.AddRange(directFaces);
                        faces.RemoveAll(x => boundingFaces.Any(bf => bf.GUID == x.GUID));
                    }
                }

                // Candidates must lie on none of the other planes, so faces already on another
                // boundary are excluded.
                var preFilteredFaces = faces.FindAll(x => remainingSidePlanes.Any(p => x.F.IsFaceOnPlane(p, false, 0.001)) == false);

                if (boundingFaces.IsNullOrEmptyIList() == false)
                {
                    preFilteredFaces.RemoveAll(f => boundingFaces.Any(x => x.GUID == f.GUID));
                    // Drops a candidate that shares a bounding face's normal within 0.0001 and
                    // whose centre IsPointInFrontOfPlaneByNormal does not place in front of that
                    // face's point, with tolerance 0.017.
                    preFilteredFaces.RemoveAll(f => boundingFaces.Any(x => x.N.IsTwoPointsEqualByDoubleComparison(f.N, 0.0001) && !f.C.IsPointInFrontOfPlaneByNormal(x.P, false, 0.017)));
                }

                // Keeps only faces turned toward the bounding plane. The segment from the face
                // centre, 1,000,000 units along its normal, must cross that plane.
                preFilteredFaces.RemoveAll(x => LineUtils.NewLineBound(x.F.GetFaceCenter(Transform.Identity), x.F.GetFaceCenter(Transform.Identity) + x.F.GetNormal(Transform.Identity, true) * 1000000).CurvePlaneIntersection(boundingPlane, true) == null);

                preFilteredFaces.RemoveAll(x => CheckFaceNormalWithBoundary(x, boundingPlane, sidePlane, endPlane) == false);
                preFilteredFaces.RemoveAll(x => CutParsingHelperUtils.IsUnboundLineFromFaceCenterIntersecting(x, endPlane.Normal, facesAllInitial, Transform.Identity));

                if (preFilteredFaces.IsNullOrEmptyIList() == false)
                {
                    boundingFaces.AddRange(preFilteredFaces);
                }
            }
            catch
            {
                // ignored
            }

            // After an exception the faces gathered so far are still returned, so the list may be
            // partial.
            return boundingFaces;
        }

        /// <summary>
        /// True only when the face normal's GetVectorOnPlane result on sidePlane is non-zero and
        /// yields zero on boundingPlane. Its result on endPlane must also be non-zero, almost equal
        /// to the bounding normal, and at π/2 from the side normal measured about the end normal.
        /// </summary>
        private bool CheckFaceNormalWithBoundary(FaceInfo fi, Plane boundingPlane, Plane sidePlane, Plane endPlane)
        {
            try
            {
                var planeProj = fi.F.GetNormal(Transform.Identity, true).GetVectorOnPlane(sidePlane);
                if (planeProj.IsTwoPointsEqualByDoubleComparison(XYZ.Zero, 0.0001) == false &&
                    planeProj.GetVectorOnPlane(boundingPlane).IsTwoPointsEqualByDoubleComparison(XYZ.Zero, 0.0001))
                {
                    var secondProj = planeProj.GetVectorOnPlane(endPlane);
                    // IsAlmostEqualTo compares whole vectors with Revit's default tolerance, so
                    // the length of secondProj matters as well as its direction.
                    if (secondProj.IsTwoPointsEqualByDoubleComparison(XYZ.Zero, 0.0001) == false &&
                        secondProj.IsAlmostEqualTo(boundingPlane.Normal) &&
                        DoubleUtilities.IsDoublesEqual(sidePlane.Normal.AngleOnPlaneTo(secondProj, endPlane.Normal),
                            Math.PI / 2))
                        return true;
                }
            }
            catch
            {
                // ignored
            }

            // Any exception in the projections counts as a failed check.
            return false;
        }

        /// <summary>
        /// Two passes over the leftover faces. The list passed in is pruned in place and returned,
        /// and a null list comes back as null.
        /// </summary>
        private List<FaceInfo> RecheckUndifiendFaces(BoundingPlanes bP, BoundingFaces boundingFaces, List<FaceInfo> faces, List<FaceInfo> referenceData)
        {
            if (CollectionUtils.IsNullOrEmptyIList(faces) == false)
            {
                var invalid = new List<FaceInfo>();
                foreach (var fInf in faces)
                {
                    try
                    {
                        // An exact normal match is tried first. Otherwise the nearest plane by
                        // angle gives the face a position.
                        var plane = bP.FindPlaneByNormal(fInf.N, false) ?? bP.FindPlaneBySmallestAngleToDir(fInf.N);
                        if (plane != null)
                        {
                            var pos = bP.FindPositionByNormal(plane.Normal);

                            if (CutInfo.CheckIfFacePlaneCutIsClean(fInf, referenceData, 0.00985))
                            {
                                // A clean cut whose nearest plane is an end plane is dropped from
                                // the undefined faces.
                                if (pos == CutPosition.Left || pos == CutPosition.Right)
                                {
                                    invalid.Add(fInf);
                                }
                            }
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }

                faces.RemoveAll(f => invalid.Any(x => x.GUID == f.GUID));

                foreach (var f in faces)
                {
                    try
                    {
                        // Only planar faces are tested in the second pass. All other faces stay.
                        if (f.F is PlanarFace)
                        {
                            var plane = bP.FindPlaneByNormal(f.N, false);
                            // A null plane passes a null normal on to FindPositionByNormal.
                            var pos = bP.FindPositionByNormal(plane?.Normal);

                            // Faces that match no plane exactly are checked the same way as faces
                            // on the left or right plane.
                            if (plane == null || pos == CutPosition.Left || pos == CutPosition.Right)
                            {
                                // Continues only if a line from the face's edges along its own
                                // normal hits no reference face.
                                if (CutParsingHelperUtils.IsUnboundLineFromFaceEdgesIntersecting(f, f.N, referenceData, Transform.Identity) == false)
                                {
                                    var sideplane = bP.FindSidePlaneBySmallestAngleToDir(f.N, bP.Right.Normal);
                                    if (sideplane != null)
                                    {
                                        Plane xpl = null;
                                        Plane ypl = null;
                                        // Fills xpl and ypl through ref. Both must be found, or
                                        // the face is kept.
                                        bP.FindLeftRightSidePlanesForCutPossition(sideplane, ref xpl, ref ypl);
                                        
                                        if (xpl != null && ypl != null)
                                        {
                                            // A face is dropped only when lines from its edges
                                            // along both neighbouring plane normals also hit
                                            // nothing.
                                            if (CutParsingHelperUtils.IsUnboundLineFromFaceEdgesIntersecting(f, xpl.Normal, referenceData, Transform.Identity) == false &&
                                                CutParsingHelperUtils.IsUnboundLineFromFaceEdgesIntersecting(f, ypl.Normal, referenceData, Transform.Identity) == false)
                                            {
                                                invalid.Add(f);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }

                faces.RemoveAll(f => invalid.Any(x => x.GUID == f.GUID));
            }

            // Returns the same list Parse passed in, now holding only the faces neither pass
            // removed.
            return faces;
        }
    }
}
