/*
 * Assembles the ordered rule chain that turns each recognized cut on a timber member into a
 * machining record, choosing the parser for a cut by a predicate on the member and its cut info.
 * CreateBTLXCutsParser first builds the parser objects, many of them wrapping inner detail-based
 * or face-based parsers. It then appends one ChainedParser per rule to a list, and the order of
 * the Add calls is the order of the chain. A final loop links every rule to the next one and hands
 * the head to a new ChainedCutsParser. Every call builds fresh objects, so two returned chains
 * share no parser instances, and the sheet variant returns the same rule set.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.AlongSideCutParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.ArcCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BirdMouths;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BirdMouths.HipValleyBirdMouth;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CleanCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.DovtailCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.FrontSlotCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.HousingCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.Marking;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts.CltPanelsConnectionDovetailMortises;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseShoulderCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.Nailing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.ProfileCutParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.SlotCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.MachineCutsParsers
{
   /// <summary>
   /// Holds no fields, so every call below starts from nothing and returns an independent chain.
   /// </summary>
   public static class BTLXCutsParserNew
    {
        /// <summary>
        /// docH goes to the parsers that need the model document. cncMachine selects the clean-cut
        /// parser and is passed to the end-detail front slot parser; every other rule is the same
        /// for all machines.
        /// </summary>
        public static IChainedCutsParser CreateBTLXCutsParser(DocumentContainer docH, CncType cncMachine)
        {
            // Collects the 44 rules in chain order. They are linked to each other only after the
            // whole list is filled.
            List<ChainedParser> parserList = new List<ChainedParser>();
            // One VoidParser instance is the provisional Next of every rule. The linking loop at
            // the end overwrites it on every rule except the last, so this object is what ends the
            // chain.
            var cutParser = new VoidParser();

            // Typed as ICutParser rather than the concrete class so that the Spida branch can
            // assign a different implementation. Every other CncType keeps the BTL clean-cut
            // parser.
            var cleanCutParser = new CleanCutParserBTL() as ICutParser;
            if (cncMachine == CncType.Spida)
            {
                cleanCutParser = new CleanCutParserSpida();
            }

            var roundHolesCutParser = new RoundCutParserGeneral();
            var rectangularHolesCutParser = new RectHoleCutParserBTL(docH);

            var positionLayoutMark = new PositionLayoutMark();

            var longitudinalRipCutByDetailParser = new LongitudinalRipCutBtlParser(docH);

            var simpleScarfCutsParser = new SimpleScarfByDetailBtl();

            var blockHouseCutByDetail = new BlockHouseHalfLapBTLByDetailParser();

            var arcCutByDetail = new ArcCutByDetailParser();

            // The detail-based housing parser is composed with an end-detail front slot parser,
            // which also receives the machine type. The housing-element rule further down uses it.
            var housingCutByDetailParser = new HousingCutParserBTL(new HousingCutByDetailParser(), new FrontSlotCutParserByHousingOnEndDetail(docH, cncMachine));

            var seatCutByDetailParser = new SeatCutParserByDetailBTL(new SeatCutByDetailParser());

            var shoulderSeatCutByDetailParser = new ShoulderSeatCutParserByDetailBTL(docH);

            var mortiseShoulderCutByDetailParser = new MortiseShoulderCutByDetailParserBTL(docH);

            var profileContourByDetailParser = new ProfileContourByDetailCutParserHundeger();

            // Each nesting level of the rounded tenon parsers gets its own new
            // DrillCutByDetailParser instead of sharing drillCutByDetail.
            var roundedTenonMortiseCutByDetailParser = new MortiseCutParserBTL(new
                MortiseByTenonDetailCutParser(new DrillCutByDetailParser())
                );

            // The outer BTL layer and the inner detail tenon layer both receive docH. A separate
            // drill parser is passed as the third argument.
            var roundedTenonCutByMortiseDetailParser = new TenonByMortiseDetailCutParserBTL(docH, new TenonByDetailCutParserBTL(docH,
                new TenonByMortiseDetailCutParser(new DrillCutByDetailParser())),
                new DrillCutByDetailParser());

            var roundedTenonCutByDetailParser = new TenonByDetailCutParserBTL(docH, new TenonByDetailCutParser(new DrillCutByDetailParser()));
            // Same BTL mortise wrapper as above, but around a parser that reads a mortise detail
            // rather than a tenon detail.
            var mortiseCutByTenonDetailParser = new MortiseCutParserBTL(new MortiseByMortiseDetailCutParser(new DrillCutByDetailParser()));


            // Used only by the DrillByDetail rule. It is a different object from the drill parsers
            // nested in the tenon and mortise parsers above.
            var drillCutByDetail = new DrillCutByDetailParser();
            var frontSlotCutByDetailParser = new SlotCutParserByDetail(docH);


            var maleDovetailMortiseByDetail = new DovetailMortiseOnSideByDetailCutParser(docH);
            var dovetailMortiseAlongSideByDetail = new DovetailMortiseAlongSideByDetailCutParser(docH);
            var tenonFromDovetailMortiseDetailParser = new TenonFromDovetailMortiseDetailParser();
            // This and the next line create two separate instances of the same BTL dovetail class.
            // The first serves the rule guarded by IsPossibleDovtailMortiseCuts, the second the
            // DovetailRectangleMortise rule.
            var dovetailMortiseByDetailParser = new DovtailMortiseByDetailCutParserBTL(docH);
            var dovetailRectangleMortiseByDetailParser = new DovtailMortiseByDetailCutParserBTL(docH);

            // Used by the full-length profile rule near the end. The seat-cut-by-one-face rule
            // builds its own ProfileContourCutParser rather than reusing this one.
            var profileCutParser = new ProfileContourCutParser(new AlongSideCutParser());


            #region DovetailsMortisesAndTenons

            // Head of the chain: start and end cuts are matched by cut type alone, without looking
            // at the cutting element. The linking code later removes this rule from the list and
            // makes it the ParserRules of the returned parser.
            parserList.Add(new ChainedParser()
            {
                Predicate = (x, y) => y.Type == CutType.StartCut || y.Type == CutType.EndCut,
                CutParser = cleanCutParser,
                Next = cutParser
            });

            // Accepts any cutting element that PositionLayoutMark.CanConstruct accepts, whatever
            // the cut type. It sits ahead of all the detail-based joinery rules.
            parserList.Add(new ChainedParser()
            {
                Predicate = (beamM, cutInfo) => cutInfo?.CuttingElement != null && PositionLayoutMark.CanConstruct(cutInfo?.CuttingElement as FamilyInstance),
                CutParser = positionLayoutMark,
                Next = cutParser
            });

            // The same IsSlotCutElement check guards the later SlotByDetail rule. Here the cut
            // type SlotByStructuralFramingDetail routes the cut to a new face-based parser
            // instead, so the cut type alone tells the two rules apart.
            parserList.Add(new ChainedParser()
            {
                Predicate = (beamM, cutInfo) => cutInfo?.CuttingElement != null &&
              cutInfo.Type == CutType.SlotByStructuralFramingDetail
              && SlotCutParserByDetail.IsSlotCutElement(cutInfo?.CuttingElement),
                CutParser = new SlotCutParserByFramingElementUsingCutFaces(),
                Next = cutParser
            });

            // The detail-based rules share one pattern: a non-null cutting element, the required
            // cut type, then the parser class's own element check. Because && short-circuits, the
            // element check runs only when the earlier conditions hold.
            parserList.Add(new ChainedParser()
            {
                Predicate = (beamM, cutInfo) => cutInfo?.CuttingElement != null &&
                cutInfo.Type == CutType.LongitudinalRipCut &&
                LongitudinalRipCutBtlParser.IsLongitudinalRipCutElement(cutInfo?.CuttingElement),
                CutParser = longitudinalRipCutByDetailParser,
                Next = cutParser
            });

            parserList.Add(new ChainedParser()
            {
                Predicate = (beamM, cutInfo) => cutInfo?.CuttingElement != null &&
                cutInfo.Type == CutType.SimpleScarf &&
                SimpleScarfByDetailBtl.IsSimpleScarfByDetail(cutInfo?.CuttingElement as FamilyInstance),
                CutParser = simpleScarfCutsParser,
                Next = cutParser
            });

            parserList.Add(new ChainedParser()
            {
                Predicate = (beamM, cutInfo) => cutInfo?.CuttingElement != null &&
                cutInfo.Type == CutType.BlockHouseHalfLapBTLByDetail &&
                BlockHouseHalfLapBTL.IsBlockHouseHalfLapElement(cutInfo?.CuttingElement),
                CutParser = blockHouseCutByDetail,
                Next = cutParser
            });

            // A method group used as the predicate receives the member and the cut info exactly as
            // the lambdas do.
            parserList.Add(new ChainedParser()
            {
                Predicate = ArcCutByDetailParser.IsPossibleArcCutByDetail,
                CutParser = arcCutByDetail,
                Next = cutParser
            });

            // This rule and the four after it (lap, shoulder lap, mortise shoulder and profile
            // contour) test only the element and not the cut type. A detail element of one of
            // these kinds is therefore matched whatever its CutType is.
            parserList.Add(new ChainedParser()
            {
                Predicate = (beamM, cutInfo) => cutInfo?.CuttingElement != null &&
                HousingCutByDetailParser.IsHousingElement(cutInfo?.CuttingElement as FamilyInstance),
                CutParser = housingCutByDetailParser,
                Next = cutParser
            });

            parserList.Add(new ChainedParser()
            {
                Predicate = (beamM, cutInfo) => cutInfo?.CuttingElement != null &&
                SeatCutByDetailParser.IsLapElement(cutInfo?.CuttingElement as FamilyInstance),
                CutParser = seatCutByDetailParser,
                Next = cutParser
            });

            parserList.Add(new ChainedParser()
            {
                Predicate = (beamM, cutInfo) => cutInfo?.CuttingElement != null &&
                ShoulderSeatCutByDetailParser.IsShoulderLapElement(cutInfo?.CuttingElement as FamilyInstance),
                CutParser = shoulderSeatCutByDetailParser,
                Next = cutParser
            });

            parserList.Add(new ChainedParser()
            {
                Predicate = (beamM, cutInfo) => cutInfo?.CuttingElement != null &&
                MortiseShoulderCutByDetailParser.IsMortiseShoulderElement(cutInfo?.CuttingElement as FamilyInstance),
                CutParser = mortiseShoulderCutByDetailParser,
                Next = cutParser
            });

            parserList.Add(new ChainedParser()
            {
                Predicate = (beamM, cutInfo) => cutInfo?.CuttingElement != null &&
                ProfileContourByDetailCutParserHundeger.IsProfileContourByDetail(cutInfo?.CuttingElement as FamilyInstance),
                CutParser = profileContourByDetailParser,
                Next = cutParser
            });

            // CutType.RoundedTenonMortise is tested again in the mortiseCutByTenonDetailParser
            // rule further down. This rule requires an element accepted by IsRoundedTenon, the
            // later one an element accepted by IsMortiseElement, and this one comes first in the
            // chain.
            parserList.Add(new ChainedParser()
            {
                Predicate = (beamM, cutInfo) => cutInfo?.CuttingElement != null &&
                cutInfo.Type == CutType.RoundedTenonMortise &&
                TenonByDetailCutParser.IsRoundedTenon(cutInfo?.CuttingElement as FamilyInstance),
                CutParser = roundedTenonMortiseCutByDetailParser,
                Next = cutParser
            });

            // The cut type is the tenon one but the element check is the mortise one. The tenon is
            // therefore derived from the mortise detail through
            // roundedTenonCutByMortiseDetailParser.
            parserList.Add(new ChainedParser()
            {
                Predicate = (beamM, cutInfo) => cutInfo?.CuttingElement != null &&
                cutInfo.Type == CutType.RoundedTenonByTenonMortise &&
                MortiseByMortiseDetailCutParser.IsMortiseElement(cutInfo?.CuttingElement as FamilyInstance),
                CutParser = roundedTenonCutByMortiseDetailParser,
                Next = cutParser
            });

            // Placed after the two rounded tenon and mortise rules that match on the cut type and
            // element.
            parserList.Add(new ChainedParser()
            {
                Predicate = TenonByDetailCutParser.IsPossibleRoundedTenonCuts,
                CutParser = roundedTenonCutByDetailParser,
                Next = cutParser
            });

            parserList.Add(new ChainedParser()
            {
                Predicate = (beamM, cutInfo) => cutInfo?.CuttingElement != null &&
                cutInfo.Type == CutType.RoundedTenonMortise &&
                MortiseByMortiseDetailCutParser.IsMortiseElement(cutInfo?.CuttingElement as FamilyInstance),
                CutParser = mortiseCutByTenonDetailParser,
                Next = cutParser
            });

            // Only drill cuts whose detail element passes IsDrillElement reach drillCutByDetail.
            // RoundHole cuts have their own rule further down.
            parserList.Add(new ChainedParser()
            {
                Predicate = (beamM, cutInfo) => cutInfo?.CuttingElement != null &&
                cutInfo.Type == CutType.DrillByDetail &&
                DrillCutByDetailParser.IsDrillElement(cutInfo?.CuttingElement as FamilyInstance),
                CutParser = drillCutByDetail,
                Next = cutParser
            });

            parserList.Add(new ChainedParser()
            {
                Predicate = (part, cutInfo) => cutInfo?.CuttingElement != null &&
                cutInfo.Type == CutType.SlotByDetail &&
                SlotCutParserByDetail.IsSlotCutElement(cutInfo?.CuttingElement),
                CutParser = frontSlotCutByDetailParser,
                Next = cutParser
            });

            // This rule and the next separate dovetail mortises on a side from those along a side,
            // by both the cut type and each class's element check.
            parserList.Add(new ChainedParser()
            {
                Predicate = (part, cutInfo) => cutInfo?.CuttingElement != null &&
                cutInfo.Type == CutType.DovetailMortiseOnSideByDetail &&
                DovetailMortiseOnSideByDetailCutParser.IsDovetailMortiseOnSideCutElement(cutInfo?.CuttingElement),
                CutParser = maleDovetailMortiseByDetail,
                Next = cutParser
            });

            parserList.Add(new ChainedParser()
            {
                Predicate = (part, cutInfo) => cutInfo?.CuttingElement != null &&
                cutInfo.Type == CutType.DovetailMortiseAlongSideByDetail &&
                DovetailMortiseAlongSideByDetailCutParser.IsDovetailMortiseAlongSideCutElement(cutInfo?.CuttingElement),
                CutParser = dovetailMortiseAlongSideByDetail,
                Next = cutParser
            });

            // The tenon-from-dovetail rule is placed before the general dovetail mortise rule.
            parserList.Add(new ChainedParser()
            {
                Predicate = TenonFromDovetailMortiseDetailParser.IsPossibleDovtailMortiseTenonCuts,
                CutParser = tenonFromDovetailMortiseDetailParser,
                Next = cutParser
            });

            parserList.Add(new ChainedParser()
            {
                Predicate = DovtailMortiseByDetailCutParser.IsPossibleDovtailMortiseCuts,
                CutParser = dovetailMortiseByDetailParser,
                Next = cutParser
            });

            // Requires the DovetailRectangleMortise cut type and the rectangle-mortise element
            // check before dovetailRectangleMortiseByDetailParser runs.
            parserList.Add(new ChainedParser()
            {
                Predicate = (beamM, cutInfo) => cutInfo?.CuttingElement != null &&
                cutInfo.Type == CutType.DovetailRectangleMortise &&
                DovtailRectangleMortiseByDetailCutParser.IsDovtailRectangleMortiseElement(cutInfo?.CuttingElement as FamilyInstance),
                CutParser = dovetailRectangleMortiseByDetailParser,
                Next = cutParser
            });

            // From here on the rules match by cut type alone or by geometric predicates, mostly
            // from CutsRecognizeUtils, instead of by a detail element.
            parserList.Add(new ChainedParser()
            {
                Predicate = (x, y) => y.Type == CutType.AlongSideCut,
                CutParser = new AlongSideCutParser(),
                Next = cutParser
            });

            // RoundHole cuts go to the parser built on cylindrical faces. The general
            // round-opening predicate follows as the next rule.
            parserList.Add(new ChainedParser()
            {
                Predicate = (x, y) => y.Type == CutType.RoundHole,
                CutParser = new DrillCutByCylindricalFacesInfoParser(),
                Next = cutParser
            });

            // This rule and the next reuse the hole parsers created at the top. The rectangular
            // one received docH.
            parserList.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPosibleRoundOpening,
                CutParser = roundHolesCutParser,
                Next = cutParser
            });

            parserList.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPosibleRectangularOpening,
                CutParser = rectangularHolesCutParser,
                Next = cutParser
            });

            // A face-based housing rule built with the default HousingCutParserBTL constructor, so
            // it has no front slot parser, unlike the detail housing rule.
            parserList.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPosibleHousingCutTypeByFacesIfNotLog,
                CutParser = new HousingCutParserBTL(),
                Next = cutParser
            });


            // The front slot parser and its SlotBoundingProvider both receive the same docH.
            parserList.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPosibleRotatedAndBeveldFrontSlotOnEndCutTypeByFaces,
                CutParser = new FrontSlotBTLCutParser(docH, new SlotBoundingProvider(docH)),
                Next = cutParser
            });

            // General face-based mortises use the same BTL mortise wrapper as the detail rules,
            // around GeneralMortiseCutParser.
            parserList.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPosibleMortise,
                CutParser = new MortiseCutParserBTL(new GeneralMortiseCutParser()),
                Next = cutParser
            });

            parserList.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPossibleVEndCut,
                CutParser = new VCutParserFrontBackBTLX(),
                Next = cutParser
            });

            // The one-sided hip/valley bird mouth rule is placed before the two-sided hip/valley
            // rule.
            parserList.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPossibleOneSidedBirdMouthHipValleyCut,
                CutParser = new HipValleyOneSideBirdMouthCutHundegger(),
                Next = cutParser
            });

            parserList.Add(new ChainedParser()
            {
                Predicate = HipValleyBirdMouthCutHundegger.BirdMouthHipValleyPossible,
                CutParser = new HipValleyBirdMouthCutHundegger(),
                Next = cutParser
            });


            // The rotated seat cut uses the CenterFaceByGrouping strategy. The lap-or-bird rule
            // below passes CenterFaceByPerpendcularFace to the same seat parser type.
            parserList.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPosibleRotatedSeatCut,
                CutParser = new SeatCutParserBTL(new GeneralSeatCutParser(GeneralSeatCutParser.CenterFaceByGrouping)),
                Next = cutParser
            });


            // IsPosibleLapOrBirdCutTypeByFaces guards two rules: this bird mouth parser and, two
            // rules later, a seat cut parser. Swapping them changes which parser comes first for
            // the same cuts.
            parserList.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPosibleLapOrBirdCutTypeByFaces,
                CutParser = new BirdMouthCutBTLx(),
                Next = cutParser
            });

            // Bird mouths on an edge get a parser with CorrectPosition set to false. The other
            // BirdMouthCutBTLx rules keep the default value.
            parserList.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPossibleBirdMouthOnEdge,
                CutParser = new BirdMouthCutBTLx()
                {
                    CorrectPosition = false
                },
                Next = cutParser
            });

            parserList.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPosibleLapOrBirdCutTypeByFaces,
                CutParser = new SeatCutParserBTL(new GeneralSeatCutParser(GeneralSeatCutParser.CenterFaceByPerpendcularFace)),
                Next = cutParser
            });

            // This rule and the next use new BirdMouthCutBTLx instances. Only the predicate
            // separates two bird cuts from several.
            parserList.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPossibleTwoBirdCuts,
                CutParser = new BirdMouthCutBTLx(),
                Next = cutParser
            });

            parserList.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPossibleSeveralBirdCuts,
                CutParser = new BirdMouthCutBTLx(),
                Next = cutParser
            });

            // The predicate ignores both arguments and returns true, so this rule matches every
            // cut, even one whose cut info is null.
            parserList.Add(new ChainedParser()
            {
                Predicate = (beamM, cutInfo) => true,
                CutParser = new SeatCutParserBTL(new GeneralSeveralSimpleSeatCutsParser()),
                Next = cutParser
            });

            // The seat parser here receives true as its second argument and its own
            // ProfileContourCutParser through ProfileContourParser.
            parserList.Add(new ChainedParser()
            {
                Predicate = GeneralSeatCutByOneFaceParser.IsPossibleSeatCutsByOneFace,
                CutParser = new SeatCutParserBTL(new GeneralSeatCutByOneFaceParser(), true)
                {
                    ProfileContourParser = new ProfileContourCutParser(new AlongSideCutParser())
                },
                Next = cutParser
            });

            // The combined housing parser built on one face receives docH, unlike the face-based
            // housing rule earlier.
            parserList.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPossibleCombinedHousingByOneFace,
                CutParser = new HousingCutByOneFaceParserBTL(docH),
                Next = cutParser
            });

            parserList.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPosibleProfileForFullLength,
                CutParser = profileCutParser,
                Next =cutParser
            });

            // Last rule: its Next is never overwritten, so the VoidParser stays after it.
            parserList.Add(new ChainedParser()
            {
                Predicate = CutsRecognizeUtils.IsPossibleNailingLine,
                CutParser = new NailContourCutByDetailParser(),
                Next = cutParser
            });

            #endregion DovetailsMortisesAndTenons
            // With 44 rules R0 to R43, removing R0 leaves 43, and the loop sets R0.Next=R1,
            // R1.Next=R2 up to R42.Next=R43, while R43 keeps the VoidParser. Taking the head out
            // first stops the loop from pointing R0.Next at R0 itself.
            ChainedParser startParserRule = parserList[0];
            parserList.RemoveAt(0);

            IChainedCutsParser startingParser = new ChainedCutsParser();
            // ParserRules keeps a reference to the head rule. The loop mutates that same object
            // and its successors, so the chain is complete when it is returned.
            startingParser.ParserRules = startParserRule;
            foreach (var rule in parserList)
            {
                // Replaces the VoidParser placeholder on the current rule with the following rule.
                startParserRule.Next = rule;
                // Moves the cursor forward. From here on startParserRule no longer refers to the
                // head.
                startParserRule = rule;
            }
            return startingParser;
        }





        /// <summary>
        /// Sheets get exactly the same rules, machine handling included, as a newly built chain on
        /// every call.
        /// </summary>
        public static IChainedCutsParser CreateBTLXCutsParserForSheats(DocumentContainer docH, CncType cncMachine)
        {
            return CreateBTLXCutsParser(docH, cncMachine);
        }





    }
}
