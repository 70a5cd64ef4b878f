/*
 * Supplies ordered ChainedParser entry lists for WUP output and links such a list into a
 * ChainedCutsParser. Both list builders create entries whose Next is a VoidParser shared within
 * that call, and they return the entries unlinked. CreateWupCutsParser makes the first entry the
 * chain head and sets each entry's Next to the one after it, so list order becomes link order.
 * GetDefaultCutParsers covers end, slot, opening, housing, mortise, bird-mouth and seat cuts.
 * GetMob2OptimizationPanelCutParsers is a four-entry list ending in a catch-all contour parser.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.AlongSideCutParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BirdMouths;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CleanCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.FrontSlotCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.HousingCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.Marking;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.ProfileCutParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.MachineCutsParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.MachineCutsParsers
{
    public static class WupCutsParserNew
    {
        /// <summary>
        /// Links the given entries in place by changing their Next fields; the list itself is left
        /// untouched. An empty list throws ArgumentOutOfRangeException at the index access. With
        /// one entry, the head keeps the Next it already had, which for lists from this class is
        /// the VoidParser.
        /// </summary>
        public static IChainedCutsParser CreateWupCutsParser(
            List<ChainedParser> cutParsers)
        {
            var firstParser = cutParsers[0];
            var chainedParser = new ChainedCutsParser();
            chainedParser.ParserRules = firstParser;
            if (cutParsers.Count > 1)
            {
                // Example with entries A, B, C: ParserRules = A, then A.Next = B, B.Next = C, and
                // C.Next keeps its earlier value.
                for (int i = 1; i < cutParsers.Count; i++)
                {
                    firstParser.Next = cutParsers[i];
                    firstParser = cutParsers[i];
                }
            }
            return chainedParser;
        }

        /// <summary>
        /// Builds the panel list: round and rectangular openings, housings, and a final always-true
        /// entry that sends any other cut to ContoursOnBoundaryFacesCutParser. That parser is the
        /// only one here given the DocumentContainer.
        /// </summary>
        public static List<ChainedParser> GetMob2OptimizationPanelCutParsers(DocumentContainer docH)
        {
            var cutParsers = new List<ChainedParser>();
            var voidParser = new VoidParser();
            cutParsers.Add(new ChainedParser()
            {
                Predicate = Cuts.CutsRecognizeUtils.IsPosibleRoundOpening,
                CutParser = new RoundCutParserGeneral(),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = Cuts.CutsRecognizeUtils.IsPosibleRectangularOpening,
                CutParser = new RectHoleCutParserWUP(),
                Next = voidParser
            });
            // The housing side is chosen through the DefineHousingCutPositionWup delegate passed
            // as defineSide.
            cutParsers.Add(new ChainedParser()
            {
                Predicate = Cuts.CutsRecognizeUtils.IsPosibleHousingCutTypeByFaces,
                CutParser = new HousingCutParserBTL(
                    defineSide: HousingCutParserBTL.DefineHousingCutPositionWup),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = (beamM, cutInfo) => true,
                CutParser = new ContoursOnBoundaryFacesCutParser(docH),
                Next = voidParser
            });
            return cutParsers;
        }

        /// <summary>
        /// Builds the standard WUP list of 16 entries. A new VoidParser and new parser objects are
        /// created per call, so lists from separate calls share no ChainedParser or VoidParser
        /// instance.
        /// </summary>
        public static List<ChainedParser> GetDefaultCutParsers(
            DocumentContainer docH)
        {
            var cutParsers = new List<ChainedParser>();
            var voidParser = new VoidParser();
            cutParsers.Add(new ChainedParser
            {
                Predicate = (x, y) => y.Type == CutType.StartCut || y.Type == CutType.EndCut,
                CutParser = new CleanCutParserWUP(),
                Next = voidParser,
            });
            // CuttingElement is null-checked first. A cutting element that is not a FamilyInstance
            // reaches CanConstruct as null through the as-cast.
            cutParsers.Add(new ChainedParser()
            {
                Predicate = (beamM, cutInfo) =>
                    cutInfo?.CuttingElement != null && PositionLayoutMark.CanConstruct(cutInfo?.CuttingElement as FamilyInstance),
                CutParser = new PositionLayoutMark(),
                Next = voidParser
            });
            // FrontSlotWupParser and its SlotBoundingProvider receive the same DocumentContainer.
            cutParsers.Add(new ChainedParser
            {
                Predicate = Cuts.CutsRecognizeUtils.IsPosibleRotatedAndBeveldFrontSlotOnEndCutTypeByFaces,
                CutParser = new FrontSlotWupParser(docH, new SlotBoundingProvider(docH)),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPosibleCutoutOnEndWup,
                CutParser = new RectCutoutOnEndParserWup(),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = Cuts.CutsRecognizeUtils.IsPossibleVEndCut,
                CutParser = new VCutParserFrontBackWup(),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = (x, y) => y.Type == CutType.AlongSideCut,
                CutParser = new AlongSideCutParserWUP(),
                Next = voidParser
            });
            // Round openings, rectangular holes and housings use the same predicates as in the
            // panel list. Here they come after the end, slot and along-side entries in link order.
            cutParsers.Add(new ChainedParser()
            {
                Predicate = Cuts.CutsRecognizeUtils.IsPosibleRoundOpening,
                CutParser = new RoundCutParserGeneral(),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = Cuts.CutsRecognizeUtils.IsPosibleRectangularOpening,
                CutParser = new RectHoleCutParserWUP(),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = Cuts.CutsRecognizeUtils.IsPosibleHousingCutTypeByFaces,
                CutParser = new HousingCutParserBTL(
                    defineSide: HousingCutParserBTL.DefineHousingCutPositionWup),
                Next = voidParser
            });
            //separate branch for housing detail case
            cutParsers.Add(new ChainedParser
            {
                Predicate = CutsRecognizeUtils.IsPosibleHousingCutTypeByFacesOnLeftRight,
                CutParser = new HousingCutParserBTL(
                    defineSide: HousingCutParserBTL.DefineHousingCutPositionWup),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = Cuts.CutsRecognizeUtils.IsPosibleMortise,
                CutParser = new MortiseCutParserBTL(new GeneralMortiseCutParser()),
                Next = voidParser
            });

            // Two consecutive entries use this predicate: BirdMouthCutWUP here and
            // SeatCutParserWup next.
            cutParsers.Add(new ChainedParser()
            {
                Predicate = Cuts.CutsRecognizeUtils.IsPosibleLapOrBirdCutTypeByFaces,
                CutParser = new BirdMouthCutWUP(),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = Cuts.CutsRecognizeUtils.IsPosibleLapOrBirdCutTypeByFaces,
                CutParser = new SeatCutParserWup(),
                Next = voidParser
            });
            cutParsers.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPossibleTwoBirdCuts,
                CutParser = new BirdMouthCutWUP(),
                Next = voidParser
            });
            // The predicate accepts every beam and cut, yet one entry still follows it. In link
            // order, its Next is therefore the one-face seat entry rather than the VoidParser.
            cutParsers.Add(new ChainedParser
            {
                Predicate = (beamM, cutInfo) => true,
                CutParser = new SeatCutParserBTL(new GeneralSeveralSimpleSeatCutsParser(), false),
                Next = voidParser
            });
            // As the last entry of the default list, this one keeps the VoidParser as its Next
            // after CreateWupCutsParser links the list.
            cutParsers.Add(new ChainedParser()
            {
                Predicate = GeneralSeatCutByOneFaceParser.IsPossibleSeatCutsByOneFace,
                CutParser = new SeatCutByOneFaceAsRectParser(),
                Next = voidParser
            });

            return cutParsers;
        }
    }
}
