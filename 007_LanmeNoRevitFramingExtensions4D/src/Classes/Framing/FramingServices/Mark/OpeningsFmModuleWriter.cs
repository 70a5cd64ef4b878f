/*
 * Assigns a fabrication-module type, a mark and a preassembled flag to the framing members around
 * each opening of a wall frame. The public SetFmModuleParameters goes through the frame's openings
 * in list order and handles joined and single openings separately. A preassembled opening puts all
 * its beams in one module, whose mark joins the module type, wall mark, opening mark and opening
 * number. A non-preassembled opening gives each member group its own mark from GetFmModuleMark,
 * through private overloads that pass custom connections to CustomJoinFmModuleManager. Each
 * opening then passes its type and preassembled flag on to the additional and support studs that
 * ExtendOpeningUtils finds for it.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using DefaultConfig = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using OpeningModel = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    /// <summary>
    /// Has no fields, so every method depends only on its arguments and the Revit document.
    /// </summary>
    public static class OpeningsFmModuleWriter
    {
        /// <summary>
        /// Openings are handled one at a time, in list order. The numberer is fetched once per
        /// frame and supplies the number text used in combined marks. frameLeftToRightDirection is
        /// not read in this method.
        /// </summary>
        public static void SetFmModuleParameters(List<FrameOpening> frameOpenings, Document doc, XYZ frameLeftToRightDirection, TotalFrame frame, MarkConfig markConfig, string wallMark, FramingHost frameHost)
        {
            // The try covers the whole loop, so an uncaught exception ends the current opening and
            // all later ones without any report.
            try
            {
                // Opening elements only get module values in a wood configuration; both blocks
                // marked as opening elements check this flag.
                var isWoodConfig = frame.GetConfigurationType() == DefaultConfig.Config.ConfigurationType.Wood;
                
                // Separator for combined marks. For example, type "Window", wall mark "W1",
                // opening mark "A" and number "2" give "Window W1 A 2".
                var spacer = " ";
                var framedOpeningsNumberer = FrameOpeningsNumberer.Get(frame);
                foreach (var fOpening in frameOpenings)
                {

                    // Reset for each opening. fmModuleMark is only filled on the preassembled
                    // paths. fmModuleType is also set on the non-preassembled paths, except when
                    // joined openings get separate modules. Both values are later handed to the
                    // opening elements and to the extra studs.
                    string fmModuleType = "";
                    string fmModuleMark = "";
                    var openingNumberText = framedOpeningsNumberer.GetOpeningNumber(fOpening).ToString();
                    string openingMark = "";
                    bool isPreassembled;
                    // A joined opening is marked as one unit, so its mark lists every opening in
                    // the join.
                    if (fOpening.IsJoinedOpening())
                    {
                        // Openings that GetOpening returns null for are dropped, so the mark lists
                        // only the elements that were found. For example, marks "A" and "B" give
                        // "A, B".
                        var openingElements = fOpening.JoinedOpening.OpeningsInJoin.Select(x => x.OpeningInfo.GetOpening(doc)).Where(x => x != null).ToList();
                        openingMark = string.Join(", ", openingElements.Select(ParameterUtilsAc.GetMark));

                        isPreassembled = IsJoineOpeningPreassembled(fOpening);

                        // The separate-modules writer handles the whole join. The type and mark
                        // are passed without ref, so they stay empty here, and the opening
                        // elements and extra studs below receive empty values.
                        if (frame.CommonWallFrameInfo.ToolsSettings.SeparateJoinedOpeningsFmModules)
                        {
                            JoinedOpeningSeparateOpeningsFmModuleWriter.SetFmModuleParameters(fOpening.JoinedOpening, doc, frame, wallMark, new JoinedOpeningUpdater(frameHost, frame, frame.CommonWallFrameInfo.FrameV, frame.GetCurrentLayerWidth()), fmModuleType, fmModuleMark, openingMark, openingNumberText, framedOpeningsNumberer);
                        }
                        else
                        {
                            if (isPreassembled)
                            {
                                // Beams of the whole join and nogging passing through the opening
                                // are gathered so that they all share one module.
                                var beams = fOpening.JoinedOpening.GetAllBeams(doc);
                                beams.AddRange(NoggingsThroughOpeningShouldBeInOpeningFmModule.GetAttachedNoggingThroughOpening(fOpening, frame, doc));
                                beams.ForEach(beam => CustomJoinFmModuleManager.SetPreassembledParameter(beam, isPreassembled));

                                fmModuleType = "JoinedOpening";
                                // For example, wall "W1", openings "A, B" and number "3" give
                                // "JoinedOpening W1 A, B 3".
                                fmModuleMark = $"{fmModuleType}{spacer}{wallMark}{spacer}{openingMark}{spacer}{openingNumberText}";
                                beams.SetFmModuleParameters(fmModuleType, fmModuleMark);
                            }
                            else
                            {
                                // Not preassembled: each shared header, top-support and sill
                                // segment is marked with the custom connection from its own
                                // segment settings, not from the opening settings.
                                foreach (var sharedHeaderSegment in fOpening.JoinedOpening.HeaderPool.SharedSegments)
                                {
                                    SetFmModuleParameters(sharedHeaderSegment.Header, sharedHeaderSegment.HeaderSettings.CustomConnection, doc, 
                                        GetFmModuleMark(markConfig, StudType.HeaderStud, wallMark, openingMark)
                                        );
                                }
                                foreach (var sharedHeaderSegment in fOpening.JoinedOpening.TopSupportPool.SharedSegments)
                                {
                                    SetFmModuleParameters(sharedHeaderSegment.Header, sharedHeaderSegment.HeaderSettings.CustomConnection, doc, 
                                        GetFmModuleMark(markConfig, StudType.TopSupportHeaderStud, wallMark, openingMark)
                                        );
                                }
                                foreach (var sharedSillSegment in fOpening.JoinedOpening.SillPool.SharedSegments)
                                {
                                    SetFmModuleParameters(sharedSillSegment.Sill, sharedSillSegment.SillSettings.CustomConnection, doc, 
                                        GetFmModuleMark(markConfig, StudType.SillStud, wallMark, openingMark));
                                }
                                // The Left, Middle and RotatedCenter trimmers get left (L) marks
                                // and Right gets right (R) marks. An exception skips the rest of
                                // that manager only, and the loop moves on to the next one.
                                foreach (var otherTrimmerManager in fOpening.JoinedOpening.OtherTrimmerManagers)
                                {
                                    try
                                    {
                                        SetFmModuleParameters(otherTrimmerManager.Left, otherTrimmerManager.Left.CustomTrimmerType, doc, 
                                            GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark),
                                            GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark)
                                            );

                                        SetFmModuleParameters(otherTrimmerManager.Right, otherTrimmerManager.Right.CustomTrimmerType, doc, 
                                            GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, false),
                                            GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, false)
                                            );

                                        SetFmModuleParameters(otherTrimmerManager.Middle, otherTrimmerManager.Middle.CustomTrimmerType, doc, 
                                            GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark),
                                            GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark)
                                            );

                                        SetFmModuleParameters(otherTrimmerManager.RotatedCenter, otherTrimmerManager.RotatedCenter.CustomTrimmerType, doc, 
                                            GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark),
                                            GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark)
                                            );
                                    }
                                    catch { }
                                }
                                // The outer kings and trimmers of the join receive the same mark
                                // for both arguments, so the left managers carry L marks
                                // throughout and the right managers carry R marks.
                                SetFmModuleParameters(fOpening.JoinedOpening.LeftKingManager, fOpening.OpeningSettings.CustomKingType, doc, 
                                    GetFmModuleMark(markConfig, StudType.KingStud, wallMark, openingMark),
                                    GetFmModuleMark(markConfig, StudType.KingStud, wallMark, openingMark)
                                    );
                                SetFmModuleParameters(fOpening.JoinedOpening.RightKingManager, fOpening.OpeningSettings.CustomKingType, doc, 
                                    GetFmModuleMark(markConfig, StudType.KingStud, wallMark, openingMark, false), GetFmModuleMark(markConfig, StudType.KingStud, wallMark, openingMark, false));
                                SetFmModuleParameters(fOpening.JoinedOpening.LeftTrimmerManager, fOpening.OpeningSettings.CustomTrimmerType, doc, 
                                    GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark),
                                    GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark)
                                    );
                                SetFmModuleParameters(fOpening.JoinedOpening.RightTrimmerManager, fOpening.OpeningSettings.CustomTrimmerType, doc, 
                                    GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, false), GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, false));
                                // Cripples in a join get an empty type and the bare opening mark.
                                // The single-opening path gives them the module type instead.
                                fOpening.JoinedOpening.GetTopCrippleBeams(doc).SetFmModuleParameters("", openingMark);
                                fOpening.JoinedOpening.GetBottomCrippleBeams(doc).SetFmModuleParameters("", openingMark);



                                // Set even without a shared mark, so that the top and bottom
                                // trimmers, the opening elements and the extra studs carry the
                                // joined type.
                                fmModuleType = "JoinedOpening";
                                // The inner catch skips only a failing manager. The outer catch
                                // covers a failure of the list itself, such as a null list on
                                // which ForEach throws.
                                try
                                {
                                    fOpening.JoinedOpening.BottomTrimmerManagers.ForEach(bottomTrimmerManager =>
                                    {
                                        try
                                        {
                                            var bottomTrimmerStudsByRuns = bottomTrimmerManager.GetAllBeams(doc);
                                            bottomTrimmerStudsByRuns.SetFmModuleParameters(fmModuleType, GetFmModuleMark(markConfig, StudType.BottomTrimmerStud, wallMark, openingMark));
                                            // The preassembled flag comes from each manager, not
                                            // from the join.
                                            CustomJoinFmModuleManager.SetPreassembledParameter(bottomTrimmerStudsByRuns, bottomTrimmerManager.IsPreassembled);
                                        }
                                        catch { }
                                    });
                                }
                                catch { }
                                try
                                {
                                    fOpening.JoinedOpening.TopTrimmerManagers.ForEach(topTrimmerManager =>
                                    {
                                        try
                                        {
                                            var topTrimmerStudsByRuns = topTrimmerManager.GetAllBeams(doc);
                                            topTrimmerStudsByRuns.SetFmModuleParameters(fmModuleType, GetFmModuleMark(markConfig, StudType.TopTrimmerStud, wallMark, openingMark));
                                            CustomJoinFmModuleManager.SetPreassembledParameter(topTrimmerStudsByRuns, topTrimmerManager.IsPreassembled);
                                        }
                                        catch { }
                                        
                                    });
                                }
                                catch { }
                            }
                        }

                        //Opening Elements
                        if (openingElements.Any() && isWoodConfig)
                        {
                            // Opening elements take the opening's type and mark only when some
                            // in-between config flags them as preassembled. Otherwise both values
                            // are written as empty. On a non-preassembled join the mark is already
                            // empty.
                            var isOpeningElementsPreassembled = IsJoineOpeningElementsPreassembled(fOpening);
                            var elementsFmModuleType = fmModuleType;
                            var elementsFmModuleMark = fmModuleMark;
                            if (!isOpeningElementsPreassembled)
                            {
                                elementsFmModuleType = elementsFmModuleMark = "";
                            }
                            openingElements.SetFmModuleParameters(elementsFmModuleType, elementsFmModuleMark);
                            openingElements.ForEach(openingElement => CustomJoinFmModuleManager.SetPreassembledParameter(openingElement, isOpeningElementsPreassembled));
                        }
                        


                    }
                    else
                    {
                        // Single opening: one hosted element gives the mark.
                        Element opening = fOpening.OpeningInfo.GetOpening(doc);
                        openingMark = opening.GetMark();

                        // The flag comes straight from the opening settings, with no in-between
                        // lookup.
                        isPreassembled = fOpening.OpeningSettings.IsPreassembled;
                        if (isPreassembled)
                        {
                            // Gathers every beam of the opening plus attached nogging so that they
                            // share one module.
                            var beams = fOpening.GetAllBeams(doc);
                            beams.AddRange(NoggingsThroughOpeningShouldBeInOpeningFmModule.GetAttachedNoggingThroughOpening(fOpening, frame, doc));
                            beams.ForEachExt(beam => CustomJoinFmModuleManager.SetPreassembledParameter(beam, true));

                            // The type follows the opening's category. For example, a window
                            // marked "A" in wall "W1" with number "1" gets "Window W1 A 1".
                            fmModuleType = GetSingleOpeningFmModuleType(fOpening, doc);
                            fmModuleMark = $"{fmModuleType}{spacer}{wallMark}{spacer}{openingMark}{spacer}{openingNumberText}";
                            beams.SetFmModuleParameters(fmModuleType, fmModuleMark);
                        }
                        else
                        {
                            //Headers
                            SetFmModuleParameters(fOpening.OpeningHeader, fOpening.OpeningSettings.CustommHeaderType, doc, 
                                GetFmModuleMark(markConfig, StudType.HeaderStud, wallMark, openingMark)
                                );

                            // The top support header has its own custom type setting and its own
                            // mark prefix, separate from the main header.
                            SetFmModuleParameters(fOpening.TopSupportHeader, fOpening.OpeningSettings.CustommTopSupportHeaderType, doc, 
                                GetFmModuleMark(markConfig, StudType.TopSupportHeaderStud, wallMark, openingMark)
                                );


                            //Sills
                            SetFmModuleParameters(fOpening.OpeningSill, fOpening.OpeningSettings.CustomSillType, doc, 
                                GetFmModuleMark(markConfig, StudType.SillStud, wallMark, openingMark));

                            //Kings
                            SetFmModuleParameters(fOpening.KingStudsManager, fOpening.OpeningSettings.CustomKingType, doc, 
                                GetFmModuleMark(markConfig, StudType.KingStud, wallMark, openingMark), GetFmModuleMark(markConfig, StudType.KingStud, wallMark, openingMark, false));

                            //Trimmers
                            SetFmModuleParameters(fOpening.TrimmerStudsManager, fOpening.OpeningSettings.CustomTrimmerType, doc, 
                                GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark), GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, false));

                            //Cripples

                            fmModuleType = GetSingleOpeningFmModuleType(fOpening, doc);

                            // Unlike in a join, cripples carry the category type, but still only
                            // the opening mark.
                            fOpening.GetTopCrippleBeams(doc).SetFmModuleParameters(fmModuleType, openingMark);
                            fOpening.GetBottomCrippleBeams(doc).SetFmModuleParameters(fmModuleType, openingMark);

                            //Top and Bottom trimmers
                            var topTrimmerStuds = fOpening.GetTopTrimerBeams(doc);
                            // Top and bottom trimmers are marked as whole groups, with no left or
                            // right letter, and share one preassembled setting.
                            var bottomTrimmerStuds = fOpening.GetBottomTrimerBeams(doc);
                            topTrimmerStuds.SetFmModuleParameters(fmModuleType, GetFmModuleMark(markConfig, StudType.TopTrimmerStud, wallMark, openingMark));
                            bottomTrimmerStuds.SetFmModuleParameters(fmModuleType, GetFmModuleMark(markConfig, StudType.BottomTrimmerStud, wallMark, openingMark));
                            // Both groups take the flag from TopBottomTrimmerIsPreassembled,
                            // regardless of isPreassembled.
                            CustomJoinFmModuleManager.SetPreassembledParameter(topTrimmerStuds, fOpening.OpeningSettings.TopBottomTrimmerIsPreassembled);
                            CustomJoinFmModuleManager.SetPreassembledParameter(bottomTrimmerStuds, fOpening.OpeningSettings.TopBottomTrimmerIsPreassembled);
                        }

                        //Opening Element
                        if (opening != null && isWoodConfig)
                        {
                            // Same clearing rule as for joined openings, but driven by the
                            // opening's own setting.
                            var isOpeningElementPreassembled = fOpening.OpeningSettings.IsOpeningElementPreassembled;
                            var elementFmModuleType = fmModuleType;
                            var elementFmModuleMark = fmModuleMark;
                            if (!isOpeningElementPreassembled)
                            {
                                elementFmModuleType = elementFmModuleMark = "";
                            }
                            // The element is wrapped in a list so the list extension used for
                            // beams can be reused.
                            new List<Element>() { opening }.SetFmModuleParameters(elementFmModuleType, elementFmModuleMark);
                            CustomJoinFmModuleManager.SetPreassembledParameter(opening, isOpeningElementPreassembled);
                        }
                    }

                    // Runs on every path, with the type, mark and flag settled above. In the
                    // separate-modules path the type and mark are empty.
                    SetFmModuleForAddtitionalAndAttachedElementsOfOpening(frame, fOpening, doc, fmModuleType, fmModuleMark, isPreassembled, markConfig, wallMark, openingMark);

                }
            }
            catch { }
        }

        /// <summary>
        /// Builds a member mark from the framing-member prefix, an optional side letter, the wall
        /// mark and the opening mark, separated by spaces. For example, prefix "K", right side,
        /// wall "W1" and opening "A" give "K R W1 A".
        /// </summary>
        public static string GetFmModuleMark(MarkConfig markConfig, StudType studType, string wallMark, string openingMark, bool isLeft = true)
        {
            string mark = "";
            // Trimmer studs are looked up as king studs, so they share the king prefix and also
            // get a side letter.
            if (studType == StudType.TrimmerStud)
            {
                studType = StudType.KingStud;
            }
            var parameters = markConfig.GetMarkParameters(studType);
            // Without configured parameters the prefix stays empty and the result starts with a
            // space, for example " L W1 A".
            if (parameters != null)
            {
                mark = parameters.FramingMemberMark;
            }
            if (studType == StudType.KingStud || studType == StudType.TrimmerStud)
            {
                if (isLeft)
                {
                    mark += " L";
                }
                else
                {
                    mark += " R";
                }
            }
            mark += $" {wallMark}";
            mark += $" {openingMark}";
            return mark;
        }

        /// <summary>
        /// A null opening counts as not preassembled. A joined opening uses its in-between configs,
        /// and a single opening uses its settings.
        /// </summary>
        public static bool IsOpeningPreassembled(FrameOpening fOpening)
        {
            if (fOpening != null)
            {
                if (fOpening.IsJoinedOpening())
                {
                    return IsJoineOpeningPreassembled(fOpening);
                }
                return fOpening.OpeningSettings.IsPreassembled;
            }
            return false;
        }

        /// <summary>
        /// True when at least one in-between has a non-null config flagged as preassembled; an
        /// empty list gives false. JoinedOpening and InBetweens are read without null checks.
        /// </summary>
        public static bool IsJoineOpeningPreassembled(FrameOpening fOpening)
        {
            return fOpening.JoinedOpening.InBetweens.InBetweens.Any(x => x.Config != null && x.Config.IsPreassembled);
        }

        /// <summary>
        /// Same rule as IsJoineOpeningPreassembled, but for the flag on the opening elements.
        /// </summary>
        private static bool IsJoineOpeningElementsPreassembled(FrameOpening fOpening)
        {
            return fOpening.JoinedOpening.InBetweens.InBetweens.Any(x => x.Config != null && x.Config.IsOpeningElementsPreassembled);
        }

        /// <summary>
        /// Doors map to "Door" and windows to "Window". Any other category, including openings that
        /// are not doors or windows, gives "Opening".
        /// </summary>
        public static string GetSingleOpeningFmModuleType(FrameOpening fOpening, Document doc)
        {
            var getCategoryBuilInType = fOpening.GetOpeningCategory(doc);
            if (getCategoryBuilInType == BuiltInCategory.OST_Doors)
            {
                return "Door";
            }
            else if (getCategoryBuilInType == BuiltInCategory.OST_Windows)
            {
                return "Window";
            }
            return "Opening";
        }

        //Private methods
        private static void SetFmModuleParameters(OpeningSill sill, CustomConnectionBase custom, Document doc, string fmModuleMark)
        {
            // Custom sills go through a manager built from the connection. Standard sills get an
            // empty type and the given mark.
            if (sill.SillType.IsCustomSill())
            {
                new CustomJoinFmModuleManager(custom).SetFmModuleParameters(sill.GetAllBeams(doc, true), fmModuleMark);
            }
            else
            {
                sill.GetAllBeams(doc, true).ToList().SetFmModuleParameters("", fmModuleMark);
            }
        }
        /// <summary>
        /// Same split as for sills: the header type decides between the custom connection and a
        /// plain mark.
        /// </summary>
        private static void SetFmModuleParameters(OpeningHeader header, CustomConnectionBase custom, Document doc, string fmModuleMark)
        {
            if (header.HeaderType.IsCustomHeader())
            {
                new CustomJoinFmModuleManager(custom).SetFmModuleParameters(header.GetAllBeams(doc, true), fmModuleMark);
            }
            else
            {
                header.GetAllBeams(doc, true).ToList().SetFmModuleParameters("", fmModuleMark);
            }
        }
        /// <summary>
        /// Left and right beams each get a manager built from their own side's custom type. An
        /// exception on the left side skips the right side too.
        /// </summary>
        private static void SetFmModuleParameters(KingStudManager kingsManager, OpeningModel.Configurations.CustomKingType customKingType, Document doc, string fmModuleMarkLeft, string fmModuleMarkRight)
        {
            try
            {
                new CustomJoinFmModuleManager(customKingType.CustomKingTypeLeft).SetFmModuleParameters(kingsManager.GetLeftBeams(doc), fmModuleMarkLeft);
                new CustomJoinFmModuleManager(customKingType.CustomKingTypeRight).SetFmModuleParameters(kingsManager.GetRightBeams(doc), fmModuleMarkRight);
            }
            catch { }
        }
        /// <summary>
        /// Same pattern as the king overload, using the left and right custom trimmer types.
        /// </summary>
        private static void SetFmModuleParameters(MainTrimmerStudManager trimmersManager, OpeningModel.Configurations.CustomTrimmerType customTrimmerType, Document doc, string fmModuleMarkLeft, string fmModuleMarkRight)
        {
            try
            {
                new CustomJoinFmModuleManager(customTrimmerType.CustomTypeLeft).SetFmModuleParameters(trimmersManager.GetLeftBeams(doc), fmModuleMarkLeft);
                new CustomJoinFmModuleManager(customTrimmerType.CustomTypeRight).SetFmModuleParameters(trimmersManager.GetRightBeams(doc), fmModuleMarkRight);
            }
            catch { }
        }
        /// <summary>
        /// Unlike the main trimmer overload, this one also writes the manager's preassembled flag
        /// to both sides. Both beam sets are fetched before anything is written.
        /// </summary>
        private static void SetFmModuleParameters(SingleTrimmerStudManager trimmersManager, OpeningModel.Configurations.CustomTrimmerType customTrimmerType, Document doc, string fmModuleMarkLeft, string fmModuleMarkRight)
        {
            try
            {
                var beamsLeft = trimmersManager.GetLeftBeams(doc);
                var beamsRight = trimmersManager.GetRightBeams(doc);

                new CustomJoinFmModuleManager(customTrimmerType.CustomTypeLeft).SetFmModuleParameters(beamsLeft, fmModuleMarkLeft);
                new CustomJoinFmModuleManager(customTrimmerType.CustomTypeRight).SetFmModuleParameters(beamsRight, fmModuleMarkRight);

                CustomJoinFmModuleManager.SetPreassembledParameter(beamsRight, trimmersManager.IsPreassembled);
                CustomJoinFmModuleManager.SetPreassembledParameter(beamsLeft, trimmersManager.IsPreassembled);
            }
            catch { }
        }

        /// <summary>
        /// The additional and support studs take the opening's module type and preassembled flag,
        /// but a trimmer-style mark: L for studs from the left and R for studs from the right. For
        /// example, "K L W1 A" and "K R W1 A".
        /// </summary>
        private static void SetFmModuleForAddtitionalAndAttachedElementsOfOpening(TotalFrame frame, FrameOpening fOpening, Document doc, string fmModuleType, string fmModuleMark, bool isPreassembled, MarkConfig markConfig, string wallMark, string openingMark)
        {
            // Either side may come back null; SetFmModule skips null data.
            ExtendOpeningUtils.GetOpeningAdditionalStuds(frame, fOpening, out var studsFromLeft, out var studsFromRight);

            var leftFmModuleMark = GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark);
            var rightFmModuleMark = GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, false);
            SetFmModule(studsFromLeft, doc, fmModuleType, leftFmModuleMark, isPreassembled);
            SetFmModule(studsFromRight, doc, fmModuleType, rightFmModuleMark, isPreassembled);


            ExtendOpeningUtils.GetOpeningSupportStuds(frame, fOpening, out var studsFromLeftSupport, out var studsFromRightSupport);

            
            SetFmModule(studsFromLeftSupport, doc, fmModuleType, leftFmModuleMark, isPreassembled);
            SetFmModule(studsFromRightSupport, doc, fmModuleType, rightFmModuleMark, isPreassembled);
        }

        /// <summary>
        /// Does nothing when there is no data or no created segment. Otherwise every beam of the
        /// segment gets the type, the mark and the flag.
        /// </summary>
        private static void SetFmModule(AdditionalVerticalCreateData fromLeft, Document doc, string fmModuleType, string fmModuleMark, bool isPreassembled)
        {

            if (fromLeft != null && fromLeft.CreatedSegment != null)
            {
                var beams = fromLeft.CreatedSegment.GetAllBeams(doc);
                beams.SetFmModuleParameters(fmModuleType, fmModuleMark);
                beams.ForEach(beam => CustomJoinFmModuleManager.SetPreassembledParameter(beam, isPreassembled));

            }
        }
        /// <summary>
        /// Same steps as the other SetFmModule overload, but for additional-stud data.
        /// </summary>
        private static void SetFmModule(AdditionalVerticalAdditionalStudCreateData fromLeft, Document doc, string fmModuleType, string fmModuleMark, bool isPreassembled)
        {

            if (fromLeft != null && fromLeft.CreatedSegment != null)
            {
                var beams = fromLeft.CreatedSegment.GetAllBeams(doc);
                beams.SetFmModuleParameters(fmModuleType, fmModuleMark);
                beams.ForEach(beam => CustomJoinFmModuleManager.SetPreassembledParameter(beam, isPreassembled));

            }
        }
    }
}
