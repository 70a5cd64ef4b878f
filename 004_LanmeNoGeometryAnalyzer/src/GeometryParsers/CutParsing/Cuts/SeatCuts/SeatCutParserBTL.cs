/*
 * The laps of a general seat cut parser, measured the BTL way (RCS and WUP chains use it too). The
 * general parsers already measure from BTL's reference point, the lap's corner on the reference side
 * nearest the start, so the laps keep their measures.
 * With profileContourForNotFlatSeat set, a lap whose seat face does not lie flat on its side goes to
 * ProfileContourParser instead, when that finds a cut.
 */
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts
{
    public class SeatCutParserBTL : ICutParser
    {
        private ICutParser _generalSeatCutParser;
        private bool _profileContourForNotFlatSeat;

        public SeatCutParserBTL(ICutParser generalSeatCutParser, bool profileContourForNotFlatSeat = false)
        {
            _generalSeatCutParser = generalSeatCutParser;
            _profileContourForNotFlatSeat = profileContourForNotFlatSeat;
        }

        public ICutParser ProfileContourParser { get; set; }

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                return GeneralSeatCutHundeggerParser.Convert(beamM, cut, _generalSeatCutParser.Calculate(beamM, cut),
                    _profileContourForNotFlatSeat, ProfileContourParser, (b, l) => { });
            }
            catch { }

            return new List<ICut>();
        }
    }
}
