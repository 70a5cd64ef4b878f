using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

/// <summary>
/// Seats measured from single faces: each cut face open towards a long side (flat or tilted, as a
/// flat longitudinal cut) becomes a seat of its own, with no heels: its length runs along the beam.
/// </summary>
public class GeneralSeatCutByOneFaceParser : ICutParser
{
    public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
    {
        var result = new List<ICut>();

        try
        {
            foreach (var face in cut.CutFaces.FindAll(f => SeatCutCalculator.IsSeatFace(beamM, f, false)))
            {
                var seat = SeatCutCalculator.Calculate(beamM, SeatCutCalculator.SeatCutInfo(cut, new List<FaceInfo> { face }), face, null);
                if (seat != null)
                    result.Add(seat);
            }
        }
        catch
        {
        }

        return result;
    }

    /// <summary>Some cut face is one a seat can be measured from on its own.</summary>
    public static bool IsPossibleSeatCutsByOneFace(IParsedElement element, CutInfo cutInfo)
    {
        try
        {
            return cutInfo?.CutFaces != null && cutInfo.CutFaces.Any(f => SeatCutCalculator.IsSeatFace(element, f, false));
        }
        catch
        {
        }

        return false;
    }
}
