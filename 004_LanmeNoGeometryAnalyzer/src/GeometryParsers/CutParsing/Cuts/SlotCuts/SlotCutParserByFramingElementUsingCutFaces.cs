/*
 * A slot a framing member (a plate, a fin) cuts into a member's end, read from the faces it left
 * rather than from the slot detail: measured as a BTL front slot.
 */
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.FrontSlotCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.SlotCuts
{
    public class SlotCutParserByFramingElementUsingCutFaces : ICutParser
    {
        // The front slot parsers keep the document but measure from the faces alone.
        private readonly ICutParser _frontSlotParser = new FrontSlotBTLCutParser(null, new SlotBoundingProvider(null));

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                return _frontSlotParser.Calculate(beamM, cut);
            }
            catch
            {
            }
            return new List<ICut>();
        }
    }
}
