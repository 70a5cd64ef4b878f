using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

/// <summary>
/// One seat (lap) from a whole cutout: the given strategy picks the seat face, the cut faces joined
/// to it are its heels.
/// </summary>
public class GeneralSeatCutParser : ICutParser
{
    private readonly Func<IParsedElement, CutInfo, FaceInfo> _findCenterFace;

    public GeneralSeatCutParser(Func<IParsedElement, CutInfo, FaceInfo> findCenterFace)
    {
        _findCenterFace = findCenterFace;
    }

    public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
    {
        try
        {
            FaceInfo centerFace = _findCenterFace(beamM, cut);
            if (centerFace != null)
            {
                var heels = cut.CutFaces.FindAll(f => f.GUID != centerFace.GUID && FaceInfo.IsConnectedToFace(centerFace, f));
                var seat = SeatCutCalculator.Calculate(beamM, cut, centerFace, heels);
                if (seat != null)
                    return new List<ICut> { seat };
            }
        }
        catch
        {
        }

        return new List<ICut>();
    }

    /// <summary>
    /// The seat face is the one whose normal no other cut face shares either way (the heels pair up
    /// as parallel faces, so a tilted seat between square heels is found too). Where several faces
    /// stand alone, as a seat with one heel, the one turned most towards a long side wins.
    /// </summary>
    public static FaceInfo CenterFaceByGrouping(IParsedElement beamM, CutInfo cut)
    {
        var planar = cut.CutFaces.FindAll(f => f.F is PlanarFace);
        var single = CutInfo.GroupCutFacesByNormal(planar).Where(g => g.Count == 1).Select(g => g[0]).ToList();
        return (single.Count > 0 ? single : planar)
            .OrderByDescending(f => beamM.BP.SidePlanes.Max(p => f.N.DotProduct(p.Normal)))
            .FirstOrDefault();
    }

    /// <summary>
    /// The seat face is the one that every cut face joined to it meets at a right angle, with the
    /// most such faces; a tie goes to the face turned most towards the cut's side.
    /// </summary>
    public static FaceInfo CenterFaceByPerpendcularFace(IParsedElement beamM, CutInfo cut)
    {
        var planar = cut.CutFaces.FindAll(f => f.F is PlanarFace);
        XYZ sideNormal = beamM.BP.GetBoundingPlaneByPosition(cut.Position)?.Normal;
        return planar
            .Select(f => (Face: f, Joined: planar.FindAll(o => o.GUID != f.GUID && FaceInfo.IsConnectedToFace(f, o))))
            .Where(x => x.Joined.Count > 0 && x.Joined.All(o => o.N.DotProduct(x.Face.N).IsDoublesEqual(0d)))
            .OrderByDescending(x => x.Joined.Count)
            .ThenByDescending(x => sideNormal != null ? x.Face.N.DotProduct(sideNormal) : beamM.BP.SidePlanes.Max(p => x.Face.N.DotProduct(p.Normal)))
            .Select(x => x.Face)
            .FirstOrDefault();
    }
}
