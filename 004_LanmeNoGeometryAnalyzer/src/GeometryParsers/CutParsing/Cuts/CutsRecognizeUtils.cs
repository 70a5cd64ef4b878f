/*
 * The geometric predicates the machine cut-parser chains put in front of their face-based parsers.
 * Each one looks at a candidate cut's faces (how many, planar or cylindrical, how they lie against
 * the beam's bounding planes, whether the cut goes through) and tells whether the cut may be of the
 * kind the parser after it handles. A predicate only lets a cut on to its parser: the parser still
 * decides, and when it gives nothing the chain goes on. Every predicate answers false on an
 * exception. The two GetAndDefineLeftRight methods order a pair of faces or vectors for the
 * one-sided hip/valley bird mouth parser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.ExtensionMethods;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.Nailing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

public static class CutsRecognizeUtils
{
    #region openings and mortises

    /// <summary>Two cylindrical faces (or two and a bottom) closing a loop on the main face.</summary>
    public static bool IsPosibleRoundOpening(IParsedElement beam, CutInfo cut) => OpeningType(cut) == CutType.RoundOpening;

    /// <summary>Four or five planar faces closing a loop on the main face, or three perpendicular ones going through.</summary>
    public static bool IsPosibleRectangularOpening(IParsedElement beam, CutInfo cut) => OpeningType(cut) == CutType.RectangularOpening;

    /// <summary>A closed loop of planar and cylindrical faces: a mortise with rounded ends or corners.</summary>
    public static bool IsPosibleMortise(IParsedElement beam, CutInfo cut) => OpeningType(cut) is CutType.Mortise or CutType.MortiseRadius;

    /// <summary>
    /// A free-shaped opening: its faces close a loop on the main face, stand square to it and go
    /// through the beam, and it is none of the round, rectangular or mortise shapes.
    /// </summary>
    public static bool IsPosibleProfileOpening(IParsedElement beam, CutInfo cut)
    {
        try
        {
            return OpeningType(cut) == CutType.Undifiend && FaceInfo.IsClosedLoopOnMainFace(cut.MainFace, cut.CutFaces)
                && CutParsingHelperUtils.CheckIfFacesArePerpendicularToPositionPlane(cut.CutFaces, cut.MainFace.PlaneByCenter)
                && CutInfo.CheckIfCutGoesThrough(cut);
        }
        catch { }
        return false;
    }

    #endregion

    #region housings

    public static bool IsPosibleHousingCutTypeByFaces(IParsedElement beam, CutInfo cut)
    {
        return cut != null && CutInfo.DefinePosibleHousingCutTypeByFaces(cut) == CutType.Housing;
    }

    /// <summary>As IsPosibleHousingCutTypeByFaces, for any member but a log.</summary>
    public static bool IsPosibleHousingCutTypeByFacesIfNotLog(IParsedElement beam, CutInfo cut)
    {
        try
        {
            return (beam?.E == null || !beam.E.IsLog()) && IsPosibleHousingCutTypeByFaces(beam, cut);
        }
        catch { }
        return false;
    }

    /// <summary>
    /// The housing rule for a cut placed on an end (Left or Right, as a housing detail on the end
    /// places it): three or four planar faces meeting square, not going through.
    /// </summary>
    public static bool IsPosibleHousingCutTypeByFacesOnLeftRight(IParsedElement beam, CutInfo cut)
    {
        try
        {
            return cut.Position is CutPosition.Left or CutPosition.Right && AllPlanar(cut)
                && (cut.CutFaces.Count == 3 || cut.CutFaces.Count == 4)
                && !CutInfo.CheckIfCutGoesThrough(cut) && FaceInfo.CheckIfConnectedFacesArePerpendicular(cut.CutFaces);
        }
        catch { }
        return false;
    }

    /// <summary>
    /// Several housings run together: planar faces, each facing along a bounding plane of the beam,
    /// meeting square, at least one of them facing a long side (a housing bottom).
    /// </summary>
    public static bool IsPossibleCombinedHousingByOneFace(IParsedElement beam, CutInfo cut)
    {
        try
        {
            return cut.CutFaces.Count > 1 && AllPlanar(cut)
                && cut.CutFaces.All(f => beam.BP.AllPlanes.Any(p => p.Normal.IsVectorsEqualAnySideByPointCompare(f.N)))
                && cut.CutFaces.Any(f => beam.BP.SidePlanes.Any(p => p.Normal.IsVectorsEqualAnySideByPointCompare(f.N)))
                && FaceInfo.CheckIfConnectedFacesArePerpendicular(cut.CutFaces);
        }
        catch { }
        return false;
    }

    #endregion

    #region laps, seats and bird mouths

    /// <summary>Two, three or five planar faces on a long side going through: a bird mouth or a seat cut.</summary>
    public static bool IsPosibleLapOrBirdCutTypeByFaces(IParsedElement beam, CutInfo cut)
    {
        return cut != null && CutInfo.DefinePosibleLapOrBirdCutTypeByFaces(beam as IParsedBeam, cut) != CutType.Undifiend;
    }

    /// <summary>
    /// A seat cut whose heels lean: three faces going through, two of them parallel heels, meeting
    /// the seat at an angle other than a right one.
    /// </summary>
    public static bool IsPosibleRotatedSeatCut(IParsedElement beam, CutInfo cut)
    {
        try
        {
            return cut.CutFaces.Count == 3 && CutInfo.DefinePosibleLapOrBirdCutTypeByFaces(beam as IParsedBeam, cut) == CutType.SeatCut
                && CutInfo.GroupCutFacesByNormal(cut).Count == 2 && !FaceInfo.CheckIfConnectedFacesArePerpendicular(cut.CutFaces);
        }
        catch { }
        return false;
    }

    /// <summary>
    /// A bird mouth on an edge of the beam: two planar faces joined along a line that touch two
    /// neighbouring long sides and no pair of opposite ones.
    /// </summary>
    public static bool IsPossibleBirdMouthOnEdge(IParsedElement beam, CutInfo cut)
    {
        try
        {
            if (cut.CutFaces.Count != 2 || !AllPlanar(cut) || !IsLongSide(cut.Position)
                || !(FaceInfo.GetConnectionEdge(cut.CutFaces[0], cut.CutFaces[1])?.AsCurve() is Line))
                return false;
            var sides = beam.BF.FindCutPositions(cut.CutFaces).FindAll(IsLongSide);
            return sides.Count == 2 && sides[1] != CutInfo.GetOpositePosition(sides[0]);
        }
        catch { }
        return false;
    }

    /// <summary>Four planar faces going through, joined in pairs, none lying along the cut side.</summary>
    public static bool IsPossibleTwoBirdCuts(IParsedElement beam, CutInfo cut) => cut?.CutFaces.Count == 4 && IsPossibleBirdCuts(beam, cut);

    /// <summary>Six or more (an even number of) planar faces going through, joined in pairs, none lying along the cut side.</summary>
    public static bool IsPossibleSeveralBirdCuts(IParsedElement beam, CutInfo cut) => cut?.CutFaces.Count > 4 && IsPossibleBirdCuts(beam, cut);

    /// <summary>
    /// The shape the one-sided hip/valley bird mouth parser reads: two planar faces meeting square
    /// along a line that runs across the beam from one side plane to the opposite one, with the
    /// faces leaning against the beam's sides. The parser then finds the side the cut lies on.
    /// </summary>
    public static bool IsPossibleOneSidedBirdMouthHipValleyCut(IParsedElement beam, CutInfo cut)
    {
        try
        {
            if (cut.CutFaces.Count != 2 || !AllPlanar(cut))
                return false;
            FaceInfo f1 = cut.CutFaces[0], f2 = cut.CutFaces[1];
            if (!(FaceInfo.GetConnectionEdge(f1, f2)?.AsCurve() is Line connection) || !SpansOppositeSidePlanes(beam, connection))
                return false;
            return f1.N.GetRealAngle(f2.N).IsDoublesEqual(Math.PI / 2) && !IsAlongBoundingPlane(beam, f1) && !IsAlongBoundingPlane(beam, f2);
        }
        catch { }
        return false;
    }

    #endregion

    #region cuts on the ends

    /// <summary>
    /// A V at an end: two planar faces joined along a line running between two opposite side
    /// planes, both reaching the same end plane, neither lying along a bounding plane.
    /// </summary>
    public static bool IsPossibleVEndCut(IParsedElement beam, CutInfo cut)
    {
        try
        {
            if (cut.CutFaces.Count != 2 || !AllPlanar(cut) || cut.CutFaces.Any(f => IsAlongBoundingPlane(beam, f)))
                return false;
            if (!(FaceInfo.GetConnectionEdge(cut.CutFaces[0], cut.CutFaces[1])?.AsCurve() is Line connection) || !SpansOppositeSidePlanes(beam, connection))
                return false;
            return new[] { beam.BP.Left, beam.BP.Right }.Any(end => cut.CutFaces.All(f => ReachesPlane(f, end)));
        }
        catch { }
        return false;
    }

    /// <summary>
    /// A slot open to an end (also turned or bevelled): three planar faces going through, two of them
    /// parallel cheeks facing each other, touching an end of the beam.
    /// </summary>
    public static bool IsPosibleRotatedAndBeveldFrontSlotOnEndCutTypeByFaces(IParsedElement beam, CutInfo cut)
    {
        try
        {
            if (cut.CutFaces.Count != 3 || !AllPlanar(cut) || !IsLongSide(cut.Position) || !TouchesEnd(beam, cut))
                return false;
            var groups = CutInfo.GroupCutFacesByNormal(cut);
            return groups.Count == 2 && groups.Any(g => g.Count == 2 && g[0].N.IsAlmostEqualTo(g[1].N.Negate()))
                && CutInfo.CheckIfCutGoesThrough(cut);
        }
        catch { }
        return false;
    }

    /// <summary>
    /// A rectangular cutout on an end: two to four planar faces meeting square, each lying along a
    /// bounding plane of the beam, touching an end.
    /// </summary>
    public static bool IsPosibleCutoutOnEndWup(IParsedElement beam, CutInfo cut)
    {
        try
        {
            return cut.CutFaces.Count >= 2 && cut.CutFaces.Count <= 4 && AllPlanar(cut)
                && cut.CutFaces.All(f => IsAlongBoundingPlane(beam, f))
                && FaceInfo.CheckIfConnectedFacesArePerpendicular(cut.CutFaces) && TouchesEnd(beam, cut);
        }
        catch { }
        return false;
    }

    #endregion

    #region profiles and nailing

    /// <summary>
    /// A profile cut through the whole height of the member, as ProfileContourCutParser reads it
    /// between the table side and the top side: faces standing square to the table side, with edges
    /// on both planes.
    /// </summary>
    public static bool IsPosibleProfileForFullLength(IParsedElement beam, CutInfo cut)
    {
        try
        {
            Plane table = beam.BP.TableSide, top = beam.BP.TopSide;
            var edges = cut.CutFaces.SelectMany(f => f.EdgesAllAsCurves).ToList();
            return cut.CutFaces.Count > 0 && IsLongSide(cut.Position)
                && CutParsingHelperUtils.CheckIfFacesArePerpendicularToPositionPlane(cut.CutFaces, table)
                && edges.Any(c => PlaneUtils.IsCurveOnPlane(table, c, 0.001)) && edges.Any(c => PlaneUtils.IsCurveOnPlane(top, c, 0.001));
        }
        catch { }
        return false;
    }

    /// <summary>A nailing line cut made by nail details.</summary>
    public static bool IsPossibleNailingLine(IParsedElement beam, CutInfo cut)
    {
        return cut?.Type == CutType.NailingLine && cut.GeneratingElements != null && cut.GeneratingElements.Any(NailContourCutByDetailParser.IsNail);
    }

    #endregion

    #region left and right

    /// <summary>
    /// Tells which of two joined faces is the left and which the right one by the vectors on them
    /// (from their common edge into each face), vOnFirst and vOnSecond, which go with their faces:
    /// turning about the angle plane's normal, the left face's vector reaches the right face's one
    /// in less than a half turn. True when the faces had to change places.
    /// </summary>
    public static bool GetAndDefineLeftRightSides(XYZ positionNormal, XYZ angleNormal, FaceInfo first, FaceInfo second, XYZ vOnFirst, XYZ vOnSecond,
        out FaceInfo fL, out FaceInfo fR, out XYZ vOnFL, out XYZ vOnFR)
    {
        bool swap = vOnFirst.AngleOnPlaneTo(vOnSecond, angleNormal) > Math.PI;
        fL = swap ? second : first;
        fR = swap ? first : second;
        vOnFL = swap ? vOnSecond : vOnFirst;
        vOnFR = swap ? vOnFirst : vOnSecond;
        return swap;
    }

    /// <summary>
    /// Puts two vectors on the angle plane in turning order about its normal, so that the turn from
    /// the first to the second is below a half turn (the smaller angle between them).
    /// </summary>
    public static void GetAndDefineLeftRightVectors(XYZ positionNormal, XYZ angleNormal, ref XYZ first, ref XYZ second)
    {
        if (first.AngleOnPlaneTo(second, angleNormal) > Math.PI)
            (first, second) = (second, first);
    }

    #endregion

    #region privates

    private static CutType OpeningType(CutInfo cut) => cut == null ? CutType.Undifiend : CutInfo.DefinePosibleOpeningCutTypeByFaces(cut);

    private static bool IsLongSide(CutPosition p) => p is CutPosition.FenceOpSide or CutPosition.FenceSide or CutPosition.TableSide or CutPosition.TopSide;

    private static bool AllPlanar(CutInfo cut) => cut.CutFaces.All(f => f.F is PlanarFace);

    private static bool IsAlongBoundingPlane(IParsedElement beam, FaceInfo f) => beam.BP.AllPlanes.Any(p => p.Normal.IsVectorsEqualAnySideByPointCompare(f.N));

    private static bool ReachesPlane(FaceInfo f, Plane p) => p != null && f.EdgesAllAsCurves.Any(c => c.GetEndPoint(0).IsPointOnPlane(p) || c.GetEndPoint(1).IsPointOnPlane(p));

    /// <summary>The cut meets an end face of the beam, or reaches an end plane (when it took the whole end face).</summary>
    private static bool TouchesEnd(IParsedElement beam, CutInfo cut) =>
        beam.BF.ContainsLeftOrRight(cut) || cut.CutFaces.Any(f => ReachesPlane(f, beam.BP.Left) || ReachesPlane(f, beam.BP.Right));

    /// <summary>The line's two ends lie on two opposite side planes.</summary>
    private static bool SpansOppositeSidePlanes(IParsedElement beam, Line line)
    {
        var at0 = beam.BP.SidePlanes.FindAll(p => line.GetEndPoint(0).IsPointOnPlane(p));
        var at1 = beam.BP.SidePlanes.FindAll(p => line.GetEndPoint(1).IsPointOnPlane(p));
        return at0.Any(a => at1.Any(b => a.Normal.IsAlmostEqualTo(b.Normal.Negate())));
    }

    private static bool IsPossibleBirdCuts(IParsedElement beam, CutInfo cut)
    {
        try
        {
            return cut.CutFaces.Count % 2 == 0 && AllPlanar(cut) && IsLongSide(cut.Position) && CutInfo.CheckIfCutGoesThrough(cut)
                && !CutInfo.IsAnyCutFaceParallelToCutPosition(beam, cut)
                && cut.CutFaces.All(f => cut.CutFaces.Any(o => FaceInfo.GetConnectionEdge(f, o) != null));
        }
        catch { }
        return false;
    }

    #endregion
}
