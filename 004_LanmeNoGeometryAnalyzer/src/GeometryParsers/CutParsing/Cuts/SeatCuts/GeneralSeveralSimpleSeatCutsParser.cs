using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

/// <summary>
/// Every simple seat in one cutout: each cut face lying parallel to a long side and open towards it,
/// with the cut faces joined to it and turned towards the beam's ends as its heels. Each seat gets a cut info
/// of its own. A face without heels is left to the by-one-face parser.
/// </summary>
public class GeneralSeveralSimpleSeatCutsParser : ICutParser
{
    public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
    {
        var result = new List<ICut>();

        try
        {
            foreach (var seatFace in cut.CutFaces.FindAll(f => SeatCutCalculator.IsSeatFace(beamM, f, true)))
            {
                var heels = cut.CutFaces.FindAll(f => f.GUID != seatFace.GUID
                    && SeatCutCalculator.IsAcrossBeam(f, beamM.BP.Right.Normal)
                    && FaceInfo.IsConnectedToFace(seatFace, f));
                if (heels.Count == 0)
                    continue;

                var seat = SeatCutCalculator.Calculate(beamM, SeatCutCalculator.SeatCutInfo(cut, new List<FaceInfo> { seatFace }.Concat(heels).ToList()), seatFace, heels);
                if (seat != null)
                    result.Add(seat);
            }
        }
        catch
        {
        }

        return result;
    }
}
