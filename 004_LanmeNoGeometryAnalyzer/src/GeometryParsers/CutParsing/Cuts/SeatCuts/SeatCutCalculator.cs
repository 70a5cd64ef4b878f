using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

/// <summary>
/// Measures a seat (lap, notch) the general way the machine parsers convert from: the seat face,
/// the heel faces standing on it, and the long side it is cut from (the side turned most towards
/// the seat face). On that side's plane the seat runs along AngleDir (across the heels, from the
/// beam's start towards its end) and across it from the reference (right) side. InsertionPoint is
/// the outline's corner on the reference side nearest the start. Angle is the turn of the heels
/// against the beam's length on the side (PI/2 when square), Bevel the seat's slope along its
/// length (0 when flat), RotationAngle the angle between the seat face and the reference side
/// (PI/2 when flat). CutDepth is the depth of the seat's deepest point below the side.
/// </summary>
public static class SeatCutCalculator
{
    public static SeatCut Calculate(IParsedElement beamM, CutInfo cut, FaceInfo seatFace, List<FaceInfo> heelFaces)
    {
        if (seatFace?.F is not PlanarFace || seatFace.N == null)
            return null;

        Plane positionPlane = beamM.BP.FindSidePlaneBySmallestAngleToDir(seatFace.N);
        CutPosition position = positionPlane != null ? beamM.BP.FindPositionByNormal(positionPlane.Normal) : CutPosition.None;
        if (position == CutPosition.None)
            return null;

        Plane leftPlane = null;
        Plane rightPlane = null;
        beamM.BP.FindLeftRightSidePlanesForCutPossition(positionPlane, ref leftPlane, ref rightPlane);
        if (leftPlane == null || rightPlane == null)
            return null;

        XYZ n = positionPlane.Normal;
        XYZ beamDir = beamM.BP.StartPlaneForDistance.Normal.Negate();
        beamDir = (beamDir - n * beamDir.DotProduct(n)).Normalize();
        XYZ acrossDir = n.CrossProduct(beamDir).Normalize();

        // The heels run across the seat: the heel turned most towards the beam's length gives the width direction.
        FaceInfo heel = heelFaces?.Where(h => h.F is PlanarFace && IsAcrossBeam(h, beamDir))
            .OrderByDescending(h => Math.Abs(h.N.DotProduct(beamDir))).FirstOrDefault();
        XYZ widthDir = heel != null ? heel.N.CrossProduct(n).Normalize() : acrossDir;
        if (widthDir.DotProduct(rightPlane.Normal) > 0)
            widthDir = widthDir.Negate();
        XYZ lengthDir = n.CrossProduct(widthDir).Normalize();
        if (lengthDir.DotProduct(beamDir) < 0)
            lengthDir = lengthDir.Negate();

        List<XYZ> points = FaceInfo.CollectAllCutFacesPoints(new List<FaceInfo> { seatFace });
        if (points.Count < 3)
            return null;
        List<XYZ> onSide = points.Select(positionPlane.PointProjectionOnPlane).ToList();

        XYZ deepest = points.OrderByDescending(p => (positionPlane.Origin - p).DotProduct(n)).First();
        double minRefDistance = onSide.Min(p => rightPlane.DistanceTo(p));
        XYZ insertionPoint = onSide.Where(p => DoubleUtilities.IsDoublesEqual(rightPlane.DistanceTo(p), minRefDistance))
            .OrderBy(p => p.DotProduct(beamDir)).First();
        XYZ center = onSide.Aggregate(XYZ.Zero, (s, p) => s + p) / onSide.Count;

        XYZ seatN = seatFace.N;
        XYZ seatNAcross = seatN - lengthDir * seatN.DotProduct(lengthDir);
        double angle = beamDir.AngleOnPlaneTo(widthDir, n);

        return new SeatCut(cut)
        {
            Type = CutType.SeatCut,
            Position = position,
            CutPositionPlane = positionPlane,
            LeftSidePlane = leftPlane,
            RightSidePlane = rightPlane,
            CenterFace = seatFace,
            AngleDir = lengthDir,
            InsertionPoint = insertionPoint,
            DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(insertionPoint, beamM.BP.StartPlaneForDistance),
            DistanceFromStartByCenter = CutParsingHelperUtils.DistanceFromStart(center, beamM.BP.StartPlaneForDistance),
            DistanceFromReferenceSide = minRefDistance,
            CutLenght = onSide.Max(p => p.DotProduct(lengthDir)) - onSide.Min(p => p.DotProduct(lengthDir)),
            CutWidth = (onSide.Max(p => p.DotProduct(acrossDir)) - onSide.Min(p => p.DotProduct(acrossDir))) / Math.Abs(widthDir.DotProduct(acrossDir)),
            CutDepth = (positionPlane.Origin - deepest).DotProduct(n),
            DepthPoint = deepest,
            Angle = angle > Math.PI ? angle - Math.PI : angle,
            Bevel = Math.Atan2(-seatN.DotProduct(lengthDir), seatN.DotProduct(n)),
            RotationAngle = rightPlane.Normal.AngleTo(seatNAcross),
        };
    }

    /// <summary>
    /// A face a seat is measured from: planar, open along its normal (no face of the beam in front
    /// of it) and turned more towards a long side than towards the beam's ends. With
    /// parallelToSide it must lie parallel to that long side.
    /// </summary>
    public static bool IsSeatFace(IParsedElement beamM, FaceInfo face, bool parallelToSide)
    {
        if (face?.F is not PlanarFace || face.N == null)
            return false;

        Plane side = beamM.BP.FindSidePlaneBySmallestAngleToDir(face.N);
        if (side == null)
            return false;

        double towardsSide = face.N.DotProduct(side.Normal);
        if (parallelToSide ? !towardsSide.IsDoublesEqual(1d) : towardsSide <= Math.Abs(face.N.DotProduct(beamM.BP.Right.Normal)))
            return false;

        return !CutParsingHelperUtils.IsUnboundLineFromFaceCenterIntersecting(face, face.N, beamM.Faces, Transform.Identity);
    }

    /// <summary>A cut info of its own for one seat found in a larger cutout.</summary>
    public static CutInfo SeatCutInfo(CutInfo cut, List<FaceInfo> faces) => new CutInfo()
    {
        Type = CutType.SeatCut,
        Position = cut.Position,
        HostSolidData = cut.HostSolidData,
        CuttingElement = cut.CuttingElement,
        GeneratingElements = cut.GeneratingElements,
        CutFaces = faces,
    };

    /// <summary>A face that can be a seat's heel: turned, at least partly, towards the beam's ends.</summary>
    public static bool IsAcrossBeam(FaceInfo face, XYZ beamDir) => !face.N.DotProduct(beamDir).IsDoublesEqual(0d);
}
