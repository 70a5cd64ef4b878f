/*
 * Implements IParsedBeamCutsFactory. Create puts a parsed beam and its cuts into a new
 * ParsedBeamWithCuts, so callers can get that pairing through the interface.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using System.Collections.Generic;

namespace LanmeNo.CncWood.Service.DataService
{
    public class ParsedBeamCutsFactory: IParsedBeamCutsFactory
    {

        /// <summary>
        /// Returns a new object on every call and passes both inputs on without checking them.
        /// </summary>
        public IParsedBeamWithCuts Create(IParsedBeam beamM, List<ICut> cuts)
        {

            return new ParsedBeamWithCuts()
            {
                ParsedBeam = beamM,
                Cuts = cuts
            };
        }


    }
}
