/*
 * Laps for WUP: the seat face found as the one its heels stand square on, measured the BTL way
 * (the exporter mills from DistanceFromStart1 over CutLenght), with the outline as a rectangle on
 * the seat face, which the exporter follows where the lap is turned on its side.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts
{
    public class SeatCutParserWup : ICutParser
    {
        private ICutParser _seatCutParser = new SeatCutParserBTL(new GeneralSeatCutParser(GeneralSeatCutParser.CenterFaceByPerpendcularFace));

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                var cuts = _seatCutParser.Calculate(beamM, cut);
                cuts.OfType<SeatCut>().Where(x => x.CenterFace != null).ToList().ForEach(SeatCutByOneFaceAsRectParser.SetRectangle);
                return cuts;
            }
            catch { }

            return new List<ICut>();
        }
    }
}
