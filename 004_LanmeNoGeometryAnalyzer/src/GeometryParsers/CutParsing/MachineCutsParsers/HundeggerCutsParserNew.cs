/*
 * Builds the rule chain that a ChainedCutsParser uses to recognise the cuts on a timber part and
 * turn them into Hundegger machining data. Each rule pairs a predicate over a part and a cut-info
 * object with the cut parser to use for it. Rules are gathered in a list in a fixed order: start
 * and end cuts first, then detail-marked cuts recognised from their cutting family instance, then
 * cuts recognised from face geometry, and finally profile and opening parsers. The list is then
 * linked into a single chain whose head becomes the returned parser's ParserRules. The document
 * container given to the factory is shared by every parser here that takes one.
 */
using System.Collections.Generic;
using LanmeNo.BimCore;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.AlongSideCutParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.ArcCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BirdMouths;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BirdMouths.HipValleyBirdMouth;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BraceShoulderCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CleanCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.DovtailCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.FrontSlotCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.HousingCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.Marking;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts.CltPanelsConnectionDovetailMortises;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseShoulderCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.ProfileCutParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.SlotCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.MachineCutsParsers
{
	public static class HundeggerCutsParserNew
    {
        /// <summary>
        /// The optional cleanCutParserSpecified only replaces the parser of the first rule, for
        /// start and end cuts; every other rule keeps its fixed parser. docH is handed to the slot,
        /// dovetail, rip-cut and front-slot parsers, so they all share one document container.
        /// </summary>
        public static IChainedCutsParser CreateHundeggerCutsParser(DocumentContainer docH, ICutParser cleanCutParserSpecified = null)
        {
			// Rules are added in the order they should sit in the chain, because the linking loop
			// at the end follows list order exactly; moving an Add call moves that rule to a new
			// position in the chain.
			List<ChainedParser> parsers= new List<ChainedParser>();
	        // One VoidParser instance is set as Next on every rule. The linking loop overwrites
	        // Next on every rule except the last, so after construction only the final
	        // profile-opening rule still points at it.
	        var startVoid = new VoidParser();
	        // Defaults to the Hundegger clean-cut parser; the null check below swaps in the
	        // caller's parser when one is given.
	        ICutParser clearCutsParser = new CleanCutParserHundegger();
            if (cleanCutParserSpecified != null)
                clearCutsParser = cleanCutParserSpecified;
	        
            // Head of the chain: matches on the cut type alone, StartCut or EndCut. It is taken
            // out of the list later and becomes ParserRules.
            parsers.Add(new ChainedParser()
            {
	            Predicate = (x,y) => y.Type == CutType.StartCut || y.Type == CutType.EndCut,
                CutParser = clearCutsParser,
                Next = startVoid
            });

            // Position layout marks are recognised only from the cutting element, when it is a
            // FamilyInstance that PositionLayoutMark.CanConstruct accepts. The as-cast yields null
            // for other element types, and that null reaches CanConstruct.
            parsers.Add(new ChainedParser
            {
                Predicate = (beamM, cutInfo) => cutInfo?.CuttingElement != null && PositionLayoutMark.CanConstruct(cutInfo?.CuttingElement as FamilyInstance),
                CutParser = new PositionLayoutMark(),
                Next = startVoid
            });

	        #region MarkedCuts
	        // Rules in this region share a pattern: the cut info must carry a cutting element, and
	        // a static check on that element, usually cast to FamilyInstance, decides whether the
	        // matching by-detail parser applies.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (beamM, cutInfo) =>
			        cutInfo?.CuttingElement != null &&
			        BraceShoulderByDetailHundeger.IsBraceShoulderByDetail(cutInfo?.CuttingElement as FamilyInstance),
		        CutParser = new BraceShoulderByDetailHundeger(),
		        Next = startVoid,
	        });

	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (beamM, cutInfo) =>
			        cutInfo?.CuttingElement != null &&
			        HousingCutByDetailParser.IsHousingElement(cutInfo?.CuttingElement as FamilyInstance),
		        CutParser = new HousingCutByDetailParser(),
		        Next = startVoid,
	        });

	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (beamM, cutInfo) =>
			        cutInfo?.CuttingElement != null &&
			        SeatCutByDetailParser.IsLapElement(cutInfo?.CuttingElement as FamilyInstance),
		        CutParser = new SeatCutByDetailParser(),
		        Next = startVoid,
	        });
	
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (beamM, cutInfo) =>
			        cutInfo?.CuttingElement != null &&
			        ShoulderSeatCutByDetailParser.IsShoulderLapElement(cutInfo?.CuttingElement as FamilyInstance),
		        CutParser = new ShoulderSeatCutByDetailParser(),
		        Next = startVoid,
	        });
	        
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (beamM, cutInfo) =>
			        cutInfo?.CuttingElement != null &&
			        MortiseShoulderCutByDetailParser.IsMortiseShoulderElement(cutInfo?.CuttingElement as FamilyInstance),
		        CutParser = new MortiseShoulderCutByDetailParser(),
		        Next = startVoid,
	        });

	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (beamM, cutInfo) =>
			        cutInfo?.CuttingElement != null &&
			        ProfileContourByDetailCutParserHundeger.IsProfileContourByDetail(
				        cutInfo?.CuttingElement as FamilyInstance),
		        CutParser = new ProfileContourByDetailCutParserHundeger(),
		        Next = startVoid,
	        });

	        // The predicate is the parser's own static method, so it gets the part and the cut
	        // info directly and does its own null checks.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = ArcCutByDetailParser.IsPossibleArcCutByDetail,
		        CutParser = new ArcCutByDetailParser(),
		        Next = startVoid,
	        });

	        // From here on several detail rules also require a specific CutType, so one family
	        // check can be split by cut type among different parsers.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (beamM, cutInfo) =>
			        cutInfo?.CuttingElement != null &&
			        cutInfo.Type == CutType.DrillByDetail &&
			        DrillCutByDetailParser.IsDrillElement(cutInfo?.CuttingElement as FamilyInstance),
		        CutParser = new DrillCutByDetailParser(),
		        Next = startVoid,
	        });

	        // Slot details are tested on the raw cutting element rather than a FamilyInstance
	        // cast.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (part, cutInfo) =>
			        cutInfo?.CuttingElement != null &&
			        cutInfo.Type == CutType.SlotByDetail &&
			        SlotCutParserByDetail.IsSlotCutElement(cutInfo?.CuttingElement),
		        CutParser = new SlotCutParserByDetail(docH,true),
		        Next = startVoid, 
	        });

	        // Rounded tenon-mortise cuts are split by the cutting element: a tenon family goes to
	        // MortiseByTenonDetailCutParser, while a mortise family goes to the next rule. Both
	        // get their own DrillCutByDetailParser.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (beamM, cutInfo) =>
			        cutInfo?.CuttingElement != null &&
			        cutInfo.Type == CutType.RoundedTenonMortise &&
			        TenonByDetailCutParser.IsRoundedTenon(cutInfo?.CuttingElement as FamilyInstance),
		        CutParser = new MortiseByTenonDetailCutParser(new DrillCutByDetailParser()),
		        Next = startVoid,
	        });
	        
	        // Same cut type as the previous rule; this one takes mortise families for that cut
	        // type.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (beamM, cutInfo) =>
			        cutInfo?.CuttingElement != null &&
			        cutInfo.Type == CutType.RoundedTenonMortise &&
			        MortiseByMortiseDetailCutParser.IsMortiseElement(cutInfo?.CuttingElement as FamilyInstance),
		        CutParser = new MortiseByMortiseDetailCutParser(new DrillCutByDetailParser()),
		        Next = startVoid,
	        });

	        // Dovetail rectangle mortise and tenon cut types are told apart by CutType; both rules
	        // test the element with the same mortise-element check and differ only in the parser
	        // used.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (beamM, cutInfo) =>
			        cutInfo?.CuttingElement != null &&
			        cutInfo.Type == CutType.DovetailRectangleMortise &&
			        DovtailRectangleMortiseByDetailCutParser.IsDovtailRectangleMortiseElement(cutInfo?.CuttingElement as FamilyInstance),
		        CutParser = new DovtailRectangleMortiseByDetailCutParser(),
		        Next = startVoid,
	        });

	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (beamM, cutInfo) =>
			        cutInfo?.CuttingElement != null &&
			        cutInfo.Type == CutType.DovetailRectangleTenon &&
			        DovtailRectangleMortiseByDetailCutParser.IsDovtailRectangleMortiseElement(cutInfo?.CuttingElement as FamilyInstance),
		        CutParser = new DovtailRectangleTenonByDetailCutParser(),
		        Next = startVoid,
	        });
	        
	        // The along-side and on-side dovetail mortise rules each test the raw element and pass
	        // docH to their parser.
	        parsers.Add(new ChainedParser()
	        {
                Predicate = (part, cutInfo) =>
		            cutInfo?.CuttingElement != null &&
		            cutInfo.Type == CutType.DovetailMortiseAlongSideByDetail &&
		            DovetailMortiseAlongSideByDetailCutParser.IsDovetailMortiseAlongSideCutElement(cutInfo?.CuttingElement),
	            CutParser = new DovetailMortiseAlongSideByDetailCutParser(docH),
	            Next = startVoid, 
            });
	        
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (part, cutInfo) =>
			        cutInfo?.CuttingElement != null &&
			        cutInfo.Type == CutType.DovetailMortiseOnSideByDetail &&
			        DovetailMortiseOnSideByDetailCutParser.IsDovetailMortiseOnSideCutElement(cutInfo?.CuttingElement),
		        CutParser = new DovetailMortiseOnSideByDetailCutParser(docH),
		        Next = startVoid, 
	        });

	        // The rounded tenon cut type uses the mortise-element check and yields a tenon parser,
	        // mirroring the mortise-by-tenon rule above.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (beamM, cutInfo) =>
			        cutInfo?.CuttingElement != null &&
			        cutInfo.Type == CutType.RoundedTenonByTenonMortise &&
			        MortiseByMortiseDetailCutParser.IsMortiseElement(cutInfo?.CuttingElement as FamilyInstance),
		        CutParser = new TenonByMortiseDetailCutParser(new DrillCutByDetailParser()),
		        Next = startVoid,
	        });

	        // The tenon, dovetail tenon and dovetail mortise rules below use static predicates of
	        // their parsers as method groups.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = TenonByDetailCutParser.IsPossibleRoundedTenonCuts,
		        CutParser = new TenonByDetailCutParser(new DrillCutByDetailParser()),
		        Next = startVoid,
	        });
	        
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = DovtailTenonByDovtailDetailCutParser.IsPossibleDovtailTenonCuts,
		        CutParser = new DovtailTenonByDovtailDetailCutParser(),
		        Next = startVoid,
	        });

	        parsers.Add(new ChainedParser()
	        {
		        Predicate = TenonFromDovetailMortiseDetailParser.IsPossibleDovtailMortiseTenonCuts,
		        CutParser = new TenonFromDovetailMortiseDetailParser(),
		        Next = startVoid,
	        });

	        parsers.Add(new ChainedParser()
	        {
		        Predicate = DovtailMortiseByDetailCutParser.IsPossibleDovtailMortiseCuts,
		        CutParser = new DovtailMortiseByDetailCutParser(docH),
		        Next = startVoid,
	        });
	        
            // Along-side cuts are matched by cut type alone and close the detail-marked region.
            parsers.Add(new ChainedParser()
	        {
                Predicate = (x,y)=>y.Type == CutType.AlongSideCut,
                CutParser = new AlongSideCutParser(),
                Next = startVoid
	        });
            #endregion

	        // Longitudinal rip cuts go to a parser that wraps a general seat-cut parser built on
	        // the one-face seat-cut parser.
	        parsers.Add(new ChainedParser()
	        {
	            Predicate = (beamM, cutInfo) => cutInfo.Type == CutType.LongitudinalRipCut,
                CutParser = new LongitudinalRipCutHundegerParser(docH, new GeneralSeatCutHundeggerParser(new GeneralSeatCutByOneFaceParser(), false)),
	            Next = startVoid
	        });

	        // Round holes already typed as RoundHole are handled by the cylindrical-face drill
	        // parser. This rule comes before the geometric round-opening check that follows it in
	        // the chain.
	        parsers.Add(new ChainedParser()
            {
	            Predicate = (x, y) => y.Type == CutType.RoundHole,
				CutParser = new DrillCutByCylindricalFacesInfoParser(),
				Next = startVoid
	        });
	        // From here the predicates come from CutsRecognizeUtils and judge the cut from the
	        // part and its faces rather than from a detail family.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (beamM, cutInfo) => CutsRecognizeUtils.IsPosibleRoundOpening(beamM, cutInfo),
                CutParser = new  RoundCutParserHundeggerWithLeftRight(),
		        Next = startVoid
	        });

	        // Rectangular openings are matched before the housing, front-slot and mortise face
	        // tests that follow it in the chain.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (part, cutInfo) => CutsRecognizeUtils.IsPosibleRectangularOpening(part, cutInfo),
                CutParser = new RectHoleCutParserHundeggerWithAngle(),
				Next = startVoid
            });
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (part, cutInfo) => CutsRecognizeUtils.IsPosibleHousingCutTypeByFaces(part, cutInfo),
		        CutParser = new HousingCutParserHundegger(),
		        Next = startVoid
	        });

	        parsers.Add(new ChainedParser()
	        {
                Predicate = (part, cutInfo) => CutsRecognizeUtils.IsPosibleRotatedAndBeveldFrontSlotOnEndCutTypeByFaces(part, cutInfo),
		        CutParser = new FrontSlotHundeggerParser(docH, new SlotBoundingProvider(docH)),
		        Next = startVoid
	        });


	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (part, cutInfo) => CutsRecognizeUtils.IsPosibleMortise(part, cutInfo),
		        CutParser = new MortiseCutParserHundegger(),
		        Next = startVoid
	        });

	        // The predicate is passed as a method group with the same (part, cut info) signature
	        // as the lambdas.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate =  CutsRecognizeUtils.IsPossibleVEndCut,
		        CutParser = new VCutParserFrontBackHundegger(),
		        Next = startVoid
	        });

	        //bird mouths
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = CutsRecognizeUtils.IsPossibleOneSidedBirdMouthHipValleyCut,
		        CutParser = new HipValleyOneSideBirdMouthCutHundegger(),
		        Next = startVoid
	        });

	        // The two hip-valley bird-mouth rules, one-sided first and then two-sided, precede the
	        // general bird-mouth and seat rules.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = HipValleyBirdMouthCutHundegger.BirdMouthHipValleyPossible,
		        CutParser = new HipValleyBirdMouthCutHundegger(),
		        Next = startVoid
	        });

	        parsers.Add(new ChainedParser()
	        {
		        Predicate = CutsRecognizeUtils.IsPosibleRotatedSeatCut,
		        CutParser = new RotatedSeatCutParserHundegger(),
		        Next = startVoid
	        });

	        // This predicate is used twice: here with BirdMouthCutHundegger and again further down
	        // with RotatedSeatCutParserHundegger.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = CutsRecognizeUtils.IsPosibleLapOrBirdCutTypeByFaces,
		        CutParser = new BirdMouthCutHundegger(),
		        Next = startVoid
	        });

	        // Bird mouths on an edge reuse the bird-mouth parser with CorrectPosition turned off.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = CutsRecognizeUtils.IsPossibleBirdMouthOnEdge,
		        CutParser = new BirdMouthCutHundegger{CorrectPosition = false},
		        Next = startVoid
	        });

	        // Second use of the lap-or-bird predicate, this time with the rotated seat-cut parser.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = CutsRecognizeUtils.IsPosibleLapOrBirdCutTypeByFaces,
		        CutParser = new RotatedSeatCutParserHundegger(),
		        Next = startVoid
	        });

	        // The two-cut and several-cut bird-mouth rules use the same parser and differ only in
	        // their predicate.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = CutsRecognizeUtils.IsPossibleTwoBirdCuts,
		        CutParser = new BirdMouthCutHundegger(),
		        Next = startVoid
	        });

	        parsers.Add(new ChainedParser()
	        {
		        Predicate = CutsRecognizeUtils.IsPossibleSeveralBirdCuts,
		        CutParser = new BirdMouthCutHundegger(),
		        Next = startVoid
	        });

	        // A null cutInfo gives false. A null CutFaces makes the lifted comparison null > 2,
	        // which is false. Example: 3 faces gives true, 2 faces gives false, so only cuts with
	        // more than two faces reach the several-simple-seat-cuts parser.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (beamM, cutInfo) => cutInfo== null?false: cutInfo.CutFaces?.Count > 2,
				CutParser = new GeneralSeatCutHundeggerParser(new GeneralSeveralSimpleSeatCutsParser(),false) ,
				Next = startVoid
	        });

	        // The one-face seat-cut rule passes true as the second constructor argument, where the
	        // other GeneralSeatCutHundeggerParser instances here pass false. It also attaches a
	        // profile-contour parser built around an AlongSideCutParser.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = GeneralSeatCutByOneFaceParser.IsPossibleSeatCutsByOneFace,
                CutParser = new GeneralSeatCutHundeggerParser(new GeneralSeatCutByOneFaceParser(), true) { ProfileContourParser = new ProfileContourCutParser(new AlongSideCutParser())},
		        Next = startVoid
	        });


	        // Combined housing cuts recognised from one face come after the seat-cut rules in the
	        // chain.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (part, cutInfo) => CutsRecognizeUtils.IsPossibleCombinedHousingByOneFace(part, cutInfo),
		        CutParser = new HousingCutByOneFaceParserHundeger(),
		        Next = startVoid
	        });

	        //profile parsers, holes

	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (part, cutInfo) => CutsRecognizeUtils.IsPosibleProfileForFullLength(part, cutInfo),
		        CutParser = new ProfileContourCutParser(new AlongSideCutParser()),
		        Next = startVoid
	        });

	        // Profile openings form the last rule. Its Next stays startVoid, since the linking
	        // loop never reassigns the final element.
	        parsers.Add(new ChainedParser()
	        {
		        Predicate = (part, cutInfo) => CutsRecognizeUtils.IsPosibleProfileOpening(part, cutInfo),
                CutParser = new ProfileOpeningCutParserHundeger(),
		        Next = startVoid
	        });
				
	        // The list is never empty at this point, so index 0 always exists; that element, the
	        // start/end cut rule, becomes the chain head.
	        var startChain = parsers[0];

            // The head is removed before linking. Otherwise the first loop pass would set its Next
            // to itself and form a self-loop.
            parsers.RemoveAt(0);
            IChainedCutsParser cutsParser = new ChainedCutsParser();
            cutsParser.ParserRules = startChain;
            // Each pass links the current tail to the next rule and moves the tail forward.
            // Example: head→PositionLayoutMark, then PositionLayoutMark→BraceShoulder, and so on
            // down to the profile-opening rule. This gives one chain in list order.
            foreach (var parser in parsers)
            {
                startChain.Next = parser;
                startChain = parser;
            }

            // The returned parser holds only the head; every other rule is reachable through the
            // Next links set above.
            return cutsParser;
        }
    }
}
