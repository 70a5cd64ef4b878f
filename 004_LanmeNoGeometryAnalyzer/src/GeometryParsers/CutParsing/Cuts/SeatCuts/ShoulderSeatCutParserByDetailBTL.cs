/*
 * The shoulder lap of ShoulderSeatCutByDetailParser, measured the BTL way (see
 * SeatCutParserByDetailBTL).
 */
using System.Collections.Generic;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts
{
    public class ShoulderSeatCutParserByDetailBTL : ICutParser
    {
        private DocumentContainer _docH;

        public ShoulderSeatCutParserByDetailBTL(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Builds a new chain on every call. ToBtl moves the insertion point back half the lap
        /// length along AngleDir: a lap 200 long whose centre lies 1000 from the start, running
        /// along the beam, gets DistanceFromStart1 900.
        /// </summary>
        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut) =>
            new SeatCutParserByDetailBTL(new ShoulderSeatCutByDetailParser()).Calculate(beamM, cut);
    }
}
