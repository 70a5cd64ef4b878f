/*
 * Picks the side face of a structural member on which a mark is placed and sorts that face's edges
 * relative to the member's location curve. The two static builders differ in how they find the
 * face. One asks FindPropperFaceForMarking to match the bounding side faces or side planes. The
 * other looks for a face lying on one of the faces of interest and takes its position from the
 * nearest bounding plane. Both then keep the edges perpendicular and parallel to the curve, order
 * them along the right-plane and fence-side normals, and add a centre line when exactly two
 * parallel edges exist. Any failure ends in null.
 */
using LanmeNo.Geometry.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.Models;

public class MarkingInfo
{
    public MarkingInfoType MarkType { get; set; }

    public string MarkedUID { get; set; }

    /// <summary>
    /// A new GUID string is created for each instance at construction, so it tells MarkingInfo
    /// objects apart even when they mark the same element.
    /// </summary>
    public string UID { get; } = Guid.NewGuid().ToString();
    public XYZ Point { get; set; }
    public List<Curve> Loop { get; set; }
    public CutPosition Position;

    public List<Curve> PerpedicularCurvesToLc { get; set; }//curves perpendicular to the Location Curve
    public List<Curve> PerpedicularCurvesToLcFullWidth { get; set; }//curves perpendicular to the Location Curve with full width as specified in the parameters
    public List<Curve> ParallelCurvesToLc { get; set; }//curves parallel to the Location Curve
    public Curve CenterCurvePerpedicularToLc { get; set; }//curve connecting the middle points of the ParallelCurvesToLc
    public Curve CenterParallelCurve { get; set; }

    public IParsedBeam Beam { get; set; }
    /// <summary>
    /// True unless the object is built by GeneratePositionMarkingForFaceByFaceOnFace, which sets it
    /// false because its face comes from the faces of interest rather than from the bounding faces
    /// or planes.
    /// </summary>
    public bool IsOnBounding = true;
    public Element MarkingDetailElement { get; set; }
    public CutPosition BeamEndPosition { get; set; }

    /// <summary>
    /// Returns null when no suitable face is found, when the face sits in the Left or Right
    /// position, or when anything throws, since the catch block swallows every exception.
    /// </summary>
    public static MarkingInfo GeneratePositionMarkingForFaceByPlanes(string markingElementUid,
        BoundingFaces bf,
        BoundingPlanes bp,
Curve memberLC,
List<FaceInfo> facesOfInterest,
double shortCurveTolerance = 0.0001)
    {
        try
        {
            FaceInfo detectedFace = null;
            CutPosition positionL = CutPosition.None;

            List<Curve> markingCurves = null;
            if (FindPropperFaceForMarking(bf, bp, facesOfInterest, out detectedFace, out positionL, out markingCurves))
            {
                // Only positions other than Left and Right get a marking; a Left or Right face
                // falls through to the null return.
                if (positionL != CutPosition.Left && positionL != CutPosition.Right)
                {
                    var perpendicularCurvesToLc = markingCurves.FindAll(x => x.IsLinesPerpendicular(memberLC));
                    perpendicularCurvesToLc = CurveArrayUtils.OrderCurvesByDirection(perpendicularCurvesToLc, bp.Right.Normal, false);
                    // The parallel test passes an explicit tolerance of 0.01, while the
                    // perpendicular test above passes none.
                    var parallelCurvesToLc = markingCurves.FindAll(x => x.AreParallel(memberLC, 0.01));
                    parallelCurvesToLc = CurveArrayUtils.OrderCurvesByDirection(parallelCurvesToLc, bp.FenceSide.Normal, false);
                    Curve centerCurvePerpedicularToLc = null;
                    if (!parallelCurvesToLc.IsNullOrEmptyIList() && parallelCurvesToLc.Count == 2)
                    {
                        XYZ pointOfCrv1 = parallelCurvesToLc[0].GetMiddlePointOfCurve();
                        XYZ pointOfCrv2 = parallelCurvesToLc[1].GetMiddlePointOfCurve();
                        if ((pointOfCrv1.DistanceTo(pointOfCrv2)).IsMoreOrEqual(shortCurveTolerance))
                        {
                            centerCurvePerpedicularToLc = LineUtils.NewLineBound(pointOfCrv1, pointOfCrv2);
                        }
                    }
                    return new MarkingInfo()
                    {
                        MarkedUID = markingElementUid,
                        Position = positionL,
                        Loop = markingCurves,
                        PerpedicularCurvesToLc = perpendicularCurvesToLc,
                        ParallelCurvesToLc = parallelCurvesToLc,
                        CenterCurvePerpedicularToLc = centerCurvePerpedicularToLc
                    };
                }
            }
        }
        catch
        {
        }
        return null;
    }


    /// <summary>
    /// Takes the first face in faces that lies on any face of interest. That face's normal N picks
    /// the bounding plane with the smallest angle to it, and the plane's CutPosition becomes the
    /// marking's position.
    /// </summary>
    public static MarkingInfo GeneratePositionMarkingForFaceByFaceOnFace(string markingElementUid, List<FaceInfo> faces, BoundingPlanes bp,
    Line memberLC,
    List<FaceInfo> facesOfInterest,
    double shortCurveTolerance = 0.0001)
    {
        try
        {
            CutPosition positionL = CutPosition.None;
            FaceInfo detectedFace = faces.Find(x => facesOfInterest.Any(f => f.F.IsOnFace(x.F)));
            if (detectedFace != null)
            {
                var detectedCutFace = bp.FindPlaneBySmallestAngleToDirInRegardsOfRightPlane(detectedFace.N, out positionL, null, true);
                // The plane itself is not kept; it only has to be found for positionL to be used.
                if (detectedCutFace != null)
                {
                    if (positionL != CutPosition.Left && positionL != CutPosition.Right)
                    {
                        // Edges are used as they are, with no projection, unlike the plane branch
                        // of FindPropperFaceForMarking.
                        var markingCurves = detectedFace.F.GetEdgesAsCurves();
                        if (!markingCurves.IsNullOrEmptyIList())
                        {
                            var perpendicularCurvesToLc = markingCurves.FindAll(x => x.IsLinesPerpendicular(memberLC));
                            perpendicularCurvesToLc = CurveArrayUtils.OrderCurvesByDirection(perpendicularCurvesToLc, bp.Right.Normal, false);
                            var parallelCurvesToLc = markingCurves.FindAll(x => x.AreParallel(memberLC, 0.01));
                            parallelCurvesToLc = CurveArrayUtils.OrderCurvesByDirection(parallelCurvesToLc, bp.FenceSide.Normal, false);
                            Curve centerCurvePerpedicularToLc = null;
                            if (!parallelCurvesToLc.IsNullOrEmptyIList() && parallelCurvesToLc.Count == 2)
                            {
                                XYZ pointOfCrv1 = parallelCurvesToLc[0].GetMiddlePointOfCurve();
                                XYZ pointOfCrv2 = parallelCurvesToLc[1].GetMiddlePointOfCurve();
                                if ((pointOfCrv1.DistanceTo(pointOfCrv2)).IsMoreOrEqual(shortCurveTolerance))
                                {
                                    centerCurvePerpedicularToLc = LineUtils.NewLineBound(pointOfCrv1, pointOfCrv2);
                                }
                            }
                            return new MarkingInfo()
                            {
                                IsOnBounding = false,
                                MarkedUID = markingElementUid,
                                Position = positionL,
                                Loop = markingCurves,
                                PerpedicularCurvesToLc = perpendicularCurvesToLc,
                                ParallelCurvesToLc = parallelCurvesToLc,
                                CenterCurvePerpedicularToLc = centerCurvePerpedicularToLc
                            };
                        }
                    }
                }
            }
        }
        catch
        {
        }
        return null;
    }
    /// <summary>
    /// Tries the bounding side faces first and tries the side planes only when that test returns
    /// false. If the face test succeeds but yields no face or no edges, the plane test is never
    /// attempted and the result is false.
    /// </summary>
    public static bool FindPropperFaceForMarking(BoundingFaces bf, BoundingPlanes bp, List<FaceInfo> faces, out FaceInfo fI, out CutPosition positionL, out List<Curve> markingCurves)
    {
        fI = null;
        positionL = CutPosition.None;
        markingCurves = null;
        Plane pL = null;
        if (bf.FaceIsOnSideFace(faces, out fI, out positionL))
        {
            if (fI != null)
            {
                markingCurves = fI.F.GetEdgesAsCurves();
                if (!markingCurves.IsNullOrEmptyIList())
                {
                    return true;
                }
            }
        }
        else if (bp.FaceIsOnSidePlane(faces, out fI, out pL, out positionL))
        {
            if (fI != null)
            {
                var curves = fI.F.GetEdgesAsCurves();
                // Edges of a face matched by plane are projected onto that plane pL. They are then
                // accepted only if the projected curves lie on a side face of bf.
                markingCurves = curves.Select(c => c.CurveProjectionOnPlane(pL)).ToList();
                if (!markingCurves.IsNullOrEmptyIList())
                {
                    if (bf.CurvesAreOnSideFace(markingCurves))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
}
