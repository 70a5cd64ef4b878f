/*
 * Builds the RCS cut-recognition chain from a fixed, ordered list of ChainedParser entries. Each
 * entry pairs a predicate over a beam and its cut info with the parser to use for that cut. Every
 * entry is first created with Next set to one shared VoidParser. The entries are then linked in
 * list order, and the head is stored as ParserRules of a new ChainedCutsParser, so only the final
 * entry keeps the VoidParser as its Next. The DocumentContainer goes only to the dovetail mortise
 * and rectangular hole parsers.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.AlongSideCutParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BirdMouths;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BirdMouths.HipValleyBirdMouth;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CleanCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.DovtailCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.HousingCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.Marking;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.ProfileCutParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.MachineCutsParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.MachineCutsParsers
{
    public static class RCSCutsParserNew
    {
        /// <summary>
        /// Each call builds fresh parser objects and fresh links; nothing is cached between calls.
        /// </summary>
        public static IChainedCutsParser CreateRCSCutsParser(
            DocumentContainer docH)
        {
            var cutParsers = new List<ChainedParser>();
            // One VoidParser instance is shared by all entries as a placeholder Next. The linking
            // loop below overwrites it on every entry except the last.
            var voidParser = new VoidParser();
            // Start and end cuts are recognized by their CutType alone, with no geometric test.
            cutParsers.Add(new ChainedParser
            {
                Predicate = (x, y) => y.Type == CutType.StartCut || y.Type == CutType.EndCut,
                CutParser = new CleanCutParserRCS(),
                Next = voidParser,
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = TenonFromDovetailMortiseDetailParser.IsPossibleDovtailMortiseTenonCuts,
                CutParser = new TenonFromDovetailMortiseDetailParser(),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = DovtailMortiseByDetailCutParser.IsPossibleDovtailMortiseCuts,
                CutParser = new DovtailMortiseByDetailCutParser(docH),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = (x, y) => y.Type == CutType.AlongSideCut,
                CutParser = new AlongSideCutParser(),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = Cuts.CutsRecognizeUtils.IsPosibleRoundOpening,
                CutParser = new RoundCutParserGeneral(),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = Cuts.CutsRecognizeUtils.IsPosibleRectangularOpening,
                CutParser = new RectHoleCutParserBTL(docH),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = Cuts.CutsRecognizeUtils.IsPosibleHousingCutTypeByFaces,
                CutParser = new HousingCutParserBTL(),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = Cuts.CutsRecognizeUtils.IsPosibleMortise,
                CutParser = new MortiseCutParserBTL(new GeneralMortiseCutParser()),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = Cuts.CutsRecognizeUtils.IsPossibleVEndCut,
                CutParser = new VCutParserFrontBackBTLX(),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = Cuts.CutsRecognizeUtils.IsPossibleOneSidedBirdMouthHipValleyCut,
                CutParser = new HipValleyOneSideBirdMouthCutHundegger(),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = HipValleyBirdMouthCutHundegger.BirdMouthHipValleyPossible,
                CutParser = new HipValleyBirdMouthCutHundegger(),
                Next = voidParser
            });
            // This seat-cut entry finds the center face by grouping; a later entry uses the
            // perpendicular-face strategy instead.
            cutParsers.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPosibleRotatedSeatCut,
                CutParser = new SeatCutParserBTL(new GeneralSeatCutParser(GeneralSeatCutParser.CenterFaceByGrouping), false),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser
            {
                Predicate = CutsRecognizeUtils.IsPosibleLapOrBirdCutTypeByFaces,
                CutParser = new BirdMouthCutBTLx(),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPossibleBirdMouthOnEdge,
                CutParser = new BirdMouthCutBTLx { CorrectPosition = false },
                Next = voidParser
            });
            // This entry uses the same predicate as the BirdMouthCutBTLx entry two positions
            // earlier, but sends the cut to a seat-cut parser that picks the center face by a
            // perpendicular face.
            cutParsers.Add(new ChainedParser
            {
                Predicate = CutsRecognizeUtils.IsPosibleLapOrBirdCutTypeByFaces,
                CutParser = new SeatCutParserBTL(new GeneralSeatCutParser(GeneralSeatCutParser.CenterFaceByPerpendcularFace), false),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPossibleTwoBirdCuts,
                CutParser = new BirdMouthCutBTLx(),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser
            {
                Predicate = CutsRecognizeUtils.IsPossibleSeveralBirdCuts,
                CutParser = new BirdMouthCutBTLx(),
                Next = voidParser
            });
            // The predicate accepts any beam and cut. As the last entry, this is the tail of the
            // chain and keeps VoidParser as its Next.
            cutParsers.Add(new ChainedParser
            {
                Predicate = (beamM, cutInfo) => true,
                CutParser = new SeatCutParserBTL(new GeneralSeveralSimpleSeatCutsParser(), false),
                Next = voidParser
            });
            // The head is taken aside and removed from the local list so the loop links only the
            // remaining entries. The held reference in firstParser is unaffected by the removal.
            var firstParser = cutParsers[0];
            cutParsers.RemoveAt(0);
            var chainedParser = new ChainedCutsParser();
            chainedParser.ParserRules = firstParser;
            // The loop walks the rest in order, pointing the previous entry at the current one.
            // Example with entries A, B, C: ParserRules = A, then A.Next = B, B.Next = C, and
            // C.Next stays VoidParser.
            foreach (var parser in cutParsers)
            {
                firstParser.Next = parser;
                firstParser = parser;
            }
            return chainedParser;
        }
    }
}
