/*
 * Builds the cut-recognition pipeline for Hundegger machines as one linked list of ChainedParser
 * nodes. Each node pairs a Predicate over an IParsedElement and a CutInfo with the ICutParser
 * meant for that kind of cut, and points to the following node through Next. The list is attached
 * to a new ChainedCutsParser through ParserRules and returned, so callers get a finished
 * IChainedCutsParser without handling the nodes themselves. The machine type only chooses the
 * parser of the first node, the one for start and end cuts, and the document container is handed
 * to every parser constructed with it. Along Next the predicates go from tests on the cutting
 * FamilyInstance and the cut type, through face-based recognizers in CutsRecognizeUtils, to broad
 * tests on face count and a VoidParser at the end.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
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
	/// <summary>
	/// Holds no fields, so its single method builds a completely new chain of nodes and parser
	/// instances on every call; two chains returned by separate calls share no node or parser
	/// object, only the docH argument each was given.
	/// </summary>
	public static class HundeggerCutsParser
	{
		/// <summary>
		/// docH is passed to SlotCutParserByDetail, DovetailMortiseAlongSideByDetailCutParser,
		/// DovetailMortiseOnSideByDetailCutParser, DovtailMortiseByDetailCutParser,
		/// FrontSlotHundeggerParser and the SlotBoundingProvider given to it, so those parsers all
		/// read one container; the other parsers receive nothing from it. bvxMachine is compared
		/// only against CncType.BvxClt, so any other value, including other CNC types, yields the
		/// Hundegger clean-cut parser for start and end cuts.
		/// </summary>
		public static IChainedCutsParser CreateHundeggerCutsParser(DocumentContainer docH, CncType bvxMachine)
		{
			// Typed as the interface, which is also the return type; ParserRules is the only
			// member set on it in this method, so everything it does here comes from the node list
			// built below.
			IChainedCutsParser hundeggerCutsParser = new ChainedCutsParser();
			// Default parser for the first node; it is created before the machine check and simply
			// replaced when the check matches, so in the BvxClt case this instance is never used.
			ICutParser firstChainedParser = new CleanCutParserHundegger();
			// Example: bvxMachine == CncType.BvxClt gives CleanCutParserBvxClt for StartCut and
			// EndCut, while any other value keeps CleanCutParserHundegger; every other node of the
			// chain is identical for both machine types.
			if (bvxMachine == CncType.BvxClt)
				firstChainedParser = new CleanCutParserBvxClt();

			// Nodes are linked in the order written, so a walk along Next meets the
			// StartCut/EndCut test first and VoidParser last, and moving a node changes which
			// predicate is met first. Most FamilyInstance tests use cutInfo?.CuttingElement with
			// an is pattern, which is false for a null cutInfo or element. Some tests repeat:
			// RoundedTenonMortise is checked twice with different element tests, and
			// IsPosibleLapOrBirdCutTypeByFaces appears first with BirdMouthCutHundegger and later
			// with RotatedSeatCutParserHundegger. Tenon and mortise parsers each get their own new
			// DrillCutByDetailParser, and the on-edge bird mouth sets CorrectPosition to false.
			hundeggerCutsParser.ParserRules = 
				new ChainedParser
				{
					Predicate = (IParsedElement x, CutInfo y) => y.Type == CutType.StartCut || y.Type == CutType.EndCut,
					CutParser = firstChainedParser,
					Next = 
					new ChainedParser
					{
						Predicate = (IParsedElement beamM, CutInfo cutInfo) => cutInfo?.CuttingElement is FamilyInstance familyInstance
						&& BraceShoulderByDetailHundeger.IsBraceShoulderByDetail(familyInstance),
						CutParser = new BraceShoulderByDetailHundeger(),
						Next =
						new ChainedParser
						{
							Predicate = (IParsedElement beamM, CutInfo cutInfo) => cutInfo?.CuttingElement is FamilyInstance familyInstance
							&& HousingCutByDetailParser.IsHousingElement(familyInstance),
							CutParser = new HousingCutByDetailParser(),
							Next =
							new ChainedParser
							{
								Predicate = (IParsedElement beamM, CutInfo cutInfo) => cutInfo?.CuttingElement is FamilyInstance familyInstance
								&& SeatCutByDetailParser.IsLapElement(familyInstance),
								CutParser = new SeatCutByDetailParser(),
								Next =
								new ChainedParser
								{
									Predicate = (IParsedElement beamM, CutInfo cutInfo) => cutInfo?.CuttingElement is FamilyInstance familyInstance
									&& ShoulderSeatCutByDetailParser.IsShoulderLapElement(familyInstance),
									CutParser = new ShoulderSeatCutByDetailParser(),
									Next =
									new ChainedParser
									{
										Predicate = (IParsedElement beamM, CutInfo cutInfo) => cutInfo?.CuttingElement is FamilyInstance familyInstance
										&& MortiseShoulderCutByDetailParser.IsMortiseShoulderElement(familyInstance),
										CutParser = new MortiseShoulderCutByDetailParser(),
										Next =
										new ChainedParser
										{
											Predicate = (IParsedElement beamM, CutInfo cutInfo) => cutInfo?.CuttingElement is FamilyInstance familyInstance
											&& ProfileContourByDetailCutParserHundeger.IsProfileContourByDetail(familyInstance),
											CutParser = new ProfileContourByDetailCutParserHundeger(),
											Next =
											new ChainedParser
											{
												Predicate = ArcCutByDetailParser.IsPossibleArcCutByDetail,
												CutParser = new ArcCutByDetailParser(),
												Next =
												new ChainedParser
												{
													Predicate = (IParsedElement beamM, CutInfo cutInfo) => 
													cutInfo?.CuttingElement is FamilyInstance familyInstance 
													&& cutInfo.Type == CutType.DrillByDetail 
													&& DrillCutByDetailParser.IsDrillElement(familyInstance),
													CutParser = new DrillCutByDetailParser(),
													Next =
													new ChainedParser
													{
														Predicate = (IParsedElement part, CutInfo cutInfo) => 
														cutInfo?.CuttingElement is FamilyInstance familyInstance 
														&& cutInfo.Type == CutType.SlotByDetail
														&& SlotCutParserByDetail.IsSlotCutElement(cutInfo?.CuttingElement),
														CutParser = new SlotCutParserByDetail(docH, true),
														Next =
														new ChainedParser
														{
															Predicate = (IParsedElement beamM, CutInfo cutInfo) => cutInfo?.CuttingElement is FamilyInstance familyInstance && cutInfo.Type == CutType.RoundedTenonMortise 
															&& TenonByDetailCutParser.IsRoundedTenon(familyInstance),
															CutParser = new MortiseByTenonDetailCutParser(new DrillCutByDetailParser()),
															Next =
															new ChainedParser
															{
																Predicate = (IParsedElement beamM, CutInfo cutInfo) => cutInfo?.CuttingElement is FamilyInstance familyInstance && cutInfo.Type == CutType.RoundedTenonMortise 
																&& MortiseByMortiseDetailCutParser.IsMortiseElement(familyInstance),
																CutParser = new MortiseByMortiseDetailCutParser(new DrillCutByDetailParser()),
																Next =
																new ChainedParser
																{
																	Predicate = (IParsedElement beamM, CutInfo cutInfo) => cutInfo?.CuttingElement is FamilyInstance familyInstance && cutInfo.Type == CutType.DovetailRectangleMortise 
																	&& DovtailRectangleMortiseByDetailCutParser.IsDovtailRectangleMortiseElement(familyInstance),
																	CutParser = new DovtailRectangleMortiseByDetailCutParser()
																	{
																	},
																	Next =
																	new ChainedParser
																	{
																		Predicate = (IParsedElement beamM, CutInfo cutInfo) => cutInfo?.CuttingElement is FamilyInstance familyInstance && cutInfo.Type == CutType.DovetailRectangleTenon 
																		&& DovtailRectangleMortiseByDetailCutParser.IsDovtailRectangleMortiseElement(familyInstance),
																		CutParser = new DovtailRectangleTenonByDetailCutParser(),
																		Next =
																		new ChainedParser
																		{
																			Predicate = (IParsedElement part, CutInfo cutInfo) =>
																			cutInfo?.CuttingElement is FamilyInstance familyInstance
																			&& cutInfo.Type == CutType.DovetailMortiseAlongSideByDetail
																			&& DovetailMortiseAlongSideByDetailCutParser.IsDovetailMortiseAlongSideCutElement(cutInfo?.CuttingElement),
																			CutParser = new DovetailMortiseAlongSideByDetailCutParser(docH),
																			Next =
																			new ChainedParser
																			{
																				Predicate = (IParsedElement part, CutInfo cutInfo) =>
																				cutInfo?.CuttingElement is FamilyInstance familyInstance
																				&& cutInfo.Type == CutType.DovetailMortiseOnSideByDetail
																				&& DovetailMortiseOnSideByDetailCutParser.IsDovetailMortiseOnSideCutElement(cutInfo?.CuttingElement),
																				CutParser = new DovetailMortiseOnSideByDetailCutParser(docH),
																				Next = 
																				new ChainedParser
																				{
																					Predicate = (IParsedElement beamM, CutInfo cutInfo) => cutInfo?.CuttingElement is FamilyInstance familyInstance && cutInfo.Type == CutType.RoundedTenonByTenonMortise 
																					&& MortiseByMortiseDetailCutParser.IsMortiseElement(familyInstance),
																					CutParser = new TenonByMortiseDetailCutParser(new DrillCutByDetailParser()),
																					Next =
																					new ChainedParser
																					{
																						Predicate = TenonByDetailCutParser.IsPossibleRoundedTenonCuts,
																						CutParser = new TenonByDetailCutParser(new DrillCutByDetailParser()),
																						Next =
																						new ChainedParser
																						{
																							Predicate = DovtailTenonByDovtailDetailCutParser.IsPossibleDovtailTenonCuts,
																							CutParser = new DovtailTenonByDovtailDetailCutParser(),
																							Next =
																							new ChainedParser
																							{
																								Predicate = TenonFromDovetailMortiseDetailParser.IsPossibleDovtailMortiseTenonCuts,
																								CutParser = new TenonFromDovetailMortiseDetailParser(),
																								Next =
																								new ChainedParser
																								{
																									Predicate = DovtailMortiseByDetailCutParser.IsPossibleDovtailMortiseCuts,
																									CutParser = new DovtailMortiseByDetailCutParser(docH),
																									Next =
																									new ChainedParser
																									{
																										Predicate = (IParsedElement x, CutInfo y) => y.Type == CutType.AlongSideCut,
																										CutParser = new AlongSideCutParser(),
																										Next =
																										new ChainedParser
																										{
																											Predicate = (IParsedElement x, CutInfo y) => y.Type == CutType.RoundHole,
																											CutParser = new DrillCutByCylindricalFacesInfoParser(),
																											Next =
																											new ChainedParser
																											{
																												Predicate = CutsRecognizeUtils.IsPosibleRoundOpening,
																												CutParser = new RoundCutParserHundeggerWithLeftRight(),
																												Next =
																												new ChainedParser
																												{
																													Predicate = CutsRecognizeUtils.IsPosibleRectangularOpening,
																													CutParser = new RectHoleCutParserHundeggerWithAngle(),
																													Next =
																													new ChainedParser
																													{
																														Predicate = CutsRecognizeUtils.IsPosibleHousingCutTypeByFaces,
																														CutParser = new HousingCutParserHundegger(),
																														Next =
																														new ChainedParser
																														{
																															Predicate = CutsRecognizeUtils.IsPosibleRotatedAndBeveldFrontSlotOnEndCutTypeByFaces,
																															CutParser = new FrontSlotHundeggerParser(docH, new SlotBoundingProvider(docH)),
																															Next =
																															new ChainedParser
																															{
																																Predicate = CutsRecognizeUtils.IsPosibleMortise,
																																CutParser = new MortiseCutParserHundegger(),
																																Next =
																																new ChainedParser
																																{
																																	Predicate = CutsRecognizeUtils.IsPossibleVEndCut,
																																	CutParser = new VCutParserFrontBackHundegger(),
																																	Next =
																																	new ChainedParser
																																	{
																																		Predicate = CutsRecognizeUtils.IsPossibleOneSidedBirdMouthHipValleyCut,
																																		CutParser = new HipValleyOneSideBirdMouthCutHundegger(),
																																		Next =
																																		new ChainedParser
																																		{
																																			Predicate = HipValleyBirdMouthCutHundegger.BirdMouthHipValleyPossible,
																																			CutParser = new HipValleyBirdMouthCutHundegger(),
																																			Next =
																																			new ChainedParser
																																			{
																																				Predicate = CutsRecognizeUtils.IsPosibleRotatedSeatCut,
																																				CutParser = new RotatedSeatCutParserHundegger(),
																																				Next =
																																				new ChainedParser
																																				{
																																					Predicate = CutsRecognizeUtils.IsPosibleLapOrBirdCutTypeByFaces,
																																					CutParser = new BirdMouthCutHundegger(),
																																					Next =
																																					new ChainedParser
																																					{
																																						Predicate = CutsRecognizeUtils.IsPossibleBirdMouthOnEdge,
																																						CutParser = new BirdMouthCutHundegger() { CorrectPosition = false },
																																						Next =
																																						new ChainedParser
																																						{
																																							Predicate = CutsRecognizeUtils.IsPosibleLapOrBirdCutTypeByFaces,
																																							CutParser = new RotatedSeatCutParserHundegger(),
																																							Next =
																																							new ChainedParser
																																							{
																																								Predicate = CutsRecognizeUtils.IsPossibleTwoBirdCuts,
																																								CutParser = new BirdMouthCutHundegger(),
																																								Next =
																																								new ChainedParser
																																								{
																																									Predicate = CutsRecognizeUtils.IsPossibleSeveralBirdCuts,
																																									CutParser = new BirdMouthCutHundegger(),
																																									Next =
																																									new ChainedParser
																																									{
																																										Predicate = (beamM, cutInfo) =>
																																										{
																																											// This node's predicate has a block body, so it
																																											// checks for null explicitly; a null cutInfo makes
																																											// it return false before CutFaces is read, whereas
																																											// many predicates above get the same effect from ?.
																																											// combined with an is pattern.
																																											if (cutInfo == null)
																																												return false;
																																											// Lifted comparison: a null CutFaces gives null > 2,
																																											// which is false, so a cut with no face list does
																																											// not match here. Example: three cut faces give true
																																											// and select GeneralSeatCutHundeggerParser built
																																											// with GeneralSeveralSimpleSeatCutsParser and false;
																																											// two faces give false, and the next node along Next
																																											// tests seat cuts by one face with
																																											// GeneralSeatCutByOneFaceParser, whose parser also
																																											// carries a ProfileContourCutParser built on an
																																											// AlongSideCutParser.
																																											return cutInfo.CutFaces?.Count > 2;
																																										},
																																										CutParser = new GeneralSeatCutHundeggerParser(new GeneralSeveralSimpleSeatCutsParser(), false),
																																										Next =
																																										new ChainedParser
																																										{
																																											Predicate = GeneralSeatCutByOneFaceParser.IsPossibleSeatCutsByOneFace,
																																											CutParser = new GeneralSeatCutHundeggerParser(new GeneralSeatCutByOneFaceParser(), true)
																																											{
																																												ProfileContourParser =
																																												new ProfileContourCutParser(new AlongSideCutParser())
																																											},
																																											Next =
																																											new ChainedParser
																																											{
																																												Predicate = CutsRecognizeUtils.IsPossibleCombinedHousingByOneFace,
																																												CutParser = new HousingCutByOneFaceParserHundeger(),
																																												Next =
																																												new ChainedParser
																																												{
																																													Predicate = CutsRecognizeUtils.IsPosibleProfileForFullLength,
																																													CutParser = new ProfileContourCutParser(new AlongSideCutParser()),
																																													Next =
																																													new ChainedParser
																																													{
																																														Predicate = CutsRecognizeUtils.IsPosibleProfileOpening,
																																														CutParser = new ProfileOpeningCutParserHundeger(),
																																														Next =
																																														new VoidParser()
																																													}
																																												}
																																											}
																																										}
																																									}
																																								}
																																							}
																																						}
																																					}
																																				}
																																			}
																																		}
																																	}
																																}
																															}
																														}
																													}
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				};

            // Returned with ParserRules filled in; the last node's Next holds a VoidParser rather
            // than being left unset, so the chain has an explicit end after the profile-opening
            // test.
            return hundeggerCutsParser;
		}
	}
}
