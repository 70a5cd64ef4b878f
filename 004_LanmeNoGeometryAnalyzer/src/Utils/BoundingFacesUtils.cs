/*
 * Selects the faces that bound an element at the end described by the plane side. Non-cylindrical
 * faces lying on that plane are taken first. Next come end-cut faces that are no farther from side
 * than from the opposite bounding plane. If none are found, a fallback keeps faces whose normal is
 * not left unchanged by GetVectorOnPlane against the left plane. It then removes faces lying on
 * any other bounding plane and faces whose normal ray never reaches side. Any exception yields an
 * empty list.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.Utils
{
    public static class BoundingFacesUtils
    {
        public static List<FaceInfo> ExtractStartEndBoundingFaces(Plane side, BoundingPlanes bp,
            List<FaceInfo> facesToProceed)
        {
            List<FaceInfo> boundingFaces = new List<FaceInfo>();

            try
            {
                Plane mainPlane = bp.Left;

                // Cylindrical faces are excluded from every step below.
                List<FaceInfo> faces = facesToProceed.FindAll(x => !(x.F is CylindricalFace));

                // These are all bounding planes whose normal differs from side's, including the
                // opposite end plane, whose normal is reversed.
                List<Plane> remainingSidePlanes = bp.AllPlanes.FindAll(x =>
                    !PointUtils.IsTwoPointsEqualByDoubleComparison(side.Normal, x.Normal));


                List<FaceInfo> facesParallelToEndSide = FaceInfo.FindFacesByDirection(side.Normal, null, faces);


                if (!CollectionUtils.IsNullOrEmptyIList(facesParallelToEndSide))
                {
                    boundingFaces = facesParallelToEndSide.FindAll(f =>
                        PlaneUtils.IsFaceOnPlane(f.F, side));
                }

                // Faces already accepted are removed by GUID so they are not tested again as end
                // cuts.
                faces.RemoveAll(x => boundingFaces.Any(bf => bf.GUID == x.GUID));


                foreach (FaceInfo faceInfo in faces)
                {
                    // The end-cut test receives the full facesToProceed list, cylindrical faces
                    // included, not the filtered one.
                    if (CutInfo.IsCutFaceIsEndCut(faceInfo, bp, facesToProceed))
                    {
                        XYZ refFCenterN = FaceUtils.GetFaceCenter(faceInfo.F, null);
                        XYZ refFCenterProjectedOnEnd = ProjectionUtils.PointProjectionOnPlane(side, refFCenterN);
                        // The opposite end plane is located by the negated normal of side.
                        XYZ refFCenterProjectedOnStart =
                            ProjectionUtils.PointProjectionOnPlane(bp.FindPlaneByNormal(side.Normal.Negate(), false),
                                refFCenterN);
                        double endDistance = refFCenterProjectedOnEnd.DistanceTo(refFCenterN);
                        double startDistance = refFCenterProjectedOnStart.DistanceTo(refFCenterN);

                        // The face centre decides the end: with distances 0.5 to this end and 2.0
                        // to the opposite end, the face is kept. Equal distances also keep it, so
                        // a cut exactly midway counts for both ends when each end is queried.
                        if (endDistance < startDistance || DoubleUtilities.IsDoublesEqual(endDistance
                                , startDistance))
                        {
                            boundingFaces.Add(faceInfo);
                        }
                    }
                }


                faces.RemoveAll(x => boundingFaces.Any(bf => bf.GUID == x.GUID));

                if (CollectionUtils.IsNullOrEmptyIList(boundingFaces))
                {
                    // The fallback applies only when neither step above found a face; it starts
                    // from faces whose normal is altered by GetVectorOnPlane against the left
                    // plane.
                    boundingFaces =
                        faces.FindAll(x =>
                            !VectorUtils.GetVectorOnPlane(FaceUtils.GetNormal(x.F, Transform.Identity, true), mainPlane)
                                .IsAlmostEqualTo(FaceUtils.GetNormal(x.F, Transform.Identity, true)));

                    //consider removal of faces facing remaining planes
                    boundingFaces
                        .RemoveAll(x => remainingSidePlanes
                            .Any(p => PlaneUtils.IsFaceOnPlane(x.F, p)));

                    // A segment 10e5 (one million) units long runs from each face centre along its
                    // normal. A face is dropped when that segment does not intersect the side
                    // plane.
                    boundingFaces
                        .RemoveAll(x =>
                            IntersectionUtils.CurvePlaneIntersection(
                                LineUtils.NewLineBound(FaceUtils.GetFaceCenter(x.F, Transform.Identity),
                                    FaceUtils.GetFaceCenter(x.F, Transform.Identity) +
                                    FaceUtils.GetNormal(x.F, Transform.Identity, true) * 10e5), side, false) == null);
                }
            }
            catch
            {
                boundingFaces = new List<FaceInfo>();
            }

            return boundingFaces;
        }
    }
}
