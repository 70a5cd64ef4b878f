/*
 * A longitudinal rip cut for Hundegger: the cut faces that run along the beam go to the given seat
 * cut parser, which machines them as laps.
 */
using System.Collections.Generic;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts
{
    public class LongitudinalRipCutHundegerParser : ICutParser
    {
        private DocumentContainer _docH;
        private ICutParser _seatCutParser;

        public LongitudinalRipCutHundegerParser(DocumentContainer docH, ICutParser seatCutParser)
        {
            _docH = docH;
            _seatCutParser = seatCutParser;
        }

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                var ripCut = LongitudinalRipCutBtlParser.RipCutInfo(beamM, cut);
                if (ripCut != null)
                {
                    return _seatCutParser.Calculate(beamM, ripCut);
                }
            }
            catch { }

            return new List<ICut>();
        }
    }
}
