/*
 * Groups a wall frame's beams into named frame modules for export. Export collects modules for
 * frame ends, T-joins, additional vertical blocks and openings, in that order, and drops null
 * entries. Most groups pass through CustomJoinFmModuleManager, which picks the preassembled subset
 * of a segment's beams for a custom connection; the same connection gives the module type. Marks
 * are built by mark writers from the wall mark taken once in the constructor. Openings follow
 * separate paths for joined or single and preassembled or per-part, and their left and right
 * modules are then merged. Empty catch blocks mean a failing part yields fewer modules rather than
 * an exception.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameModules
{
    /// <summary>
    /// Holds one frame and its document, and builds all of that frame's modules on demand through
    /// Export; nothing is cached between calls.
    /// </summary>
    public class FrameModulesExporter
    {
        /// <summary>
        /// The frame whose segments, openings, joins and blocks are exported; every collector reads
        /// from it.
        /// </summary>
        public readonly TotalFrame _frame;
        private readonly Document _doc;
        /// <summary>
        /// Mark configuration chosen by the frame's configuration type; opening marks are built
        /// from it.
        /// </summary>
        private readonly LanmeNo.Revit.FramingExtensions4D.Classes.Mark.MarkConfig _markConfig;
        /// <summary>
        /// Wall mark of the frame host, computed once and used as a part of every module mark built
        /// here.
        /// </summary>
        private string _wallMark;



        /// <summary>
        /// Resolves the mark configuration and the wall mark up front so each collector can reuse
        /// them. The null-conditional on the frame host means a missing host passes null to GetMark
        /// instead of failing at that access.
        /// </summary>
        public FrameModulesExporter(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
            _markConfig = LanmeNo.Revit.FramingExtensions4D.Classes.Mark.MarkConfig.GetConfig(frame.GetConfigurationType());
            _wallMark = ParameterUtilsAc.GetMark(frame.CommonWallFrameInfo.GetFrameHost(doc)?.DirectFrameHost);
        }


        /// <summary>
        /// Concatenates the four collectors in a fixed order, so frame-end modules come first and
        /// opening modules last in the result. The first three are iterators; their bodies run only
        /// when AddRange enumerates them.
        /// </summary>
        public List<FrameModule> Export()
        {
            List<FrameModule> frameModules = new List<FrameModule>();

            frameModules.AddRange(GetFrameEndsModules());

            frameModules.AddRange(GetTJoinModules());

            frameModules.AddRange(GetVerticalBlockModules());

            frameModules.AddRange(GetOpeningModules());

            // GetOpeningModules can return null entries if its loop is cut short by an exception;
            // this filter drops any that reach here.
            return frameModules.Where(module => module != null).ToList();
        }

        /// <summary>
        /// Forwards the instance state (openings, document, left-to-right direction, frame, mark
        /// config, wall mark) to the public overload that does the work.
        /// </summary>
        private IEnumerable<FrameModule> GetOpeningModules()
        {
            return GetOpeningModules(_frame.FrameOpenings, _doc, _frame.CommonWallFrameInfo.FrameV.LeftToRight, _frame, _markConfig, _wallMark);
        }

        /// <summary>
        /// Yields one module per T-join whose centre segment has at least one preassembled beam for
        /// the join's custom connection. T-joins without a centre segment are skipped, and nothing
        /// is yielded when the manager or its list is null.
        /// </summary>
        private IEnumerable<FrameModule> GetTJoinModules()
        {
            if (_frame.TJoinsManger?.TJoins != null)
                foreach (TJoinInfo tJoin in _frame.TJoinsManger?.TJoins)
                {
                    if (tJoin.CenterSegment == null)
                        continue;

                    // Filters all beams of the centre segment down to those preassembled for this
                    // T-join's connection; only they form the module.
                    var wallToWallElements = new CustomJoinFmModuleManager(tJoin.ConnectionConfig.CustomConnection)
                        .GetPreassembledElements<FamilyInstance>(tJoin.CenterSegment.GetAllBeams(_doc));
                    if (wallToWallElements.Any())
                    {
                        // Module side is Undefined, so these modules are never folded together by
                        // side.
                        yield return new FrameModule(
                        wallToWallElements,
                        Mark.FmModuleWriter.GetTJoinFmModuleMark(_wallMark),
                        CustomJoinFmModuleManager.GetCustomJoinFmModuleType(tJoin.ConnectionConfig.CustomConnection),
                        side: FrameModuleSide.Undefined);
                    }
                }
        }

        /// <summary>
        /// Yields one module per frame side segment that has preassembled beams for its connection.
        /// The mark depends on the segment and the wall mark, and the type comes from the segment's
        /// custom connection.
        /// </summary>
        private IEnumerable<FrameModule> GetFrameEndsModules()
        {
            foreach (EndFrameSegment endSegment in _frame.SideSegments)
            {
                var endSegmentBeams = new CustomJoinFmModuleManager(endSegment.ConnectionConfig.CustomConnection)
                    .GetPreassembledElements<FamilyInstance>(endSegment.GetAllBeams(_doc));

                if (endSegmentBeams.Any())
                {
                    // Nogging bays attached to this frame side are added only when every beam the
                    // connection definition counts is preassembled. Example: a definition
                    // totalling 4 beams with 4 preassembled gets the noggings added; with 3
                    // preassembled the module holds just those 3 beams.
                    if (endSegmentBeams.Count == endSegment.ConnectionConfig.CustomConnection.Definition.GetTotalBeamCount())
                    {
                        List<FamilyInstance> attachedNoggings = FrameEndsFMModuleWriter.GetAttachedNoggingBaysToFrameSide(endSegment.Side, _frame, _doc);
                        endSegmentBeams.AddRange(attachedNoggings);
                    }
                    yield return new FrameModule(
                    endSegmentBeams,
                    Mark.FmModuleWriter.GetFrameEndSegmentFmModuleMark(endSegment, _wallMark),
                    CustomJoinFmModuleManager.GetCustomJoinFmModuleType(endSegment.ConnectionConfig.CustomConnection),
                    side: FrameModuleSide.Undefined);
                }
            }
        }

        /// <summary>
        /// Yields one module per additional vertical block whose created segment has preassembled
        /// beams for the block's settings. The null-conditional chain compared with true skips the
        /// loop when any manager or the block list is missing or empty.
        /// </summary>
        private IEnumerable<FrameModule> GetVerticalBlockModules()
        {
            if (_frame.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks?.Any() == true)
                foreach (AdditionalVerticalBlock additionalVerticalBlock in _frame.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks)
                {
                    var beams = new CustomJoinFmModuleManager(additionalVerticalBlock.Settings.Block)
                        .GetPreassembledElements<FamilyInstance>(additionalVerticalBlock.CreatedSegment.GetAllBeams(_doc));

                    // Blocks with no preassembled beams produce no module at all, not an empty
                    // one.
                    if (!beams.Any())
                        continue;

                    yield return new FrameModule(
                    beams,
                    Mark.FmModuleWriter.GetVerticalBlockFmModuleMark(_wallMark),
                    CustomJoinFmModuleManager.GetCustomJoinFmModuleType(additionalVerticalBlock.Settings.Block),
                    side: FrameModuleSide.Undefined);
                }
        }


        /// <summary>
        /// Builds one module from the preassembled subset of allBeams for the given connection.
        /// Returns null when the connection is null or none of the beams are preassembled. Callers
        /// add these nulls to their lists, and they are removed later in GetOpeningModules.
        /// </summary>
        private FrameModule GetFmModule(CustomConnectionBase customConnection,
            List<FamilyInstance> allBeams,
            string fmModuleMark, FrameModuleSide side = FrameModuleSide.Undefined)
        {
            if (customConnection != null)
            {
                var beams = new CustomJoinFmModuleManager(customConnection)
                                     .GetPreassembledElements<FamilyInstance>(allBeams);
                if (beams.Any())
                {
                    return new FrameModule(
                      beams,
                      fmModuleMark,
                      CustomJoinFmModuleManager.GetCustomJoinFmModuleType(customConnection), side);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns up to two entries, left then right, each possibly null from GetFmModule. They
        /// carry Left and Right sides, so JoinLeftsAndRights can later merge them with other
        /// same-side modules of the opening. The empty catch keeps any entry already added before
        /// an exception.
        /// </summary>
        private List<FrameModule> GetFmModules(SingleTrimmerStudManager trimmersManager,
            CustomTrimmerType customTrimmerType,
            Document doc, string fmModuleMarkLeft, string fmModuleMarkRight)
        {
            List<FrameModule> result = new();
            try
            {
                result.Add(GetFmModule(customTrimmerType.CustomTypeLeft, trimmersManager.GetLeftBeams(doc), fmModuleMarkLeft, FrameModuleSide.Left));
                result.Add(GetFmModule(customTrimmerType.CustomTypeRight, trimmersManager.GetRightBeams(doc), fmModuleMarkRight, FrameModuleSide.Right));
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        /// Unlike GetFmModule, this does not filter beams through a custom connection. When the
        /// manager is flagged preassembled, all its left beams and all its right beams each become
        /// a whole module. Otherwise the list is empty. Side is Undefined, so these modules stay
        /// separate from the side merge.
        /// </summary>
        private List<FrameModule> GetFmModulesInBetween(SingleTrimmerStudManager trimmersManager,
          CustomTrimmerType customTypes,
          Document doc, string fmModuleMarkLeft, string fmModuleMarkRight)
        {
            List<FrameModule> result = new();
            try
            {
                if (trimmersManager.IsPreassembled)
                {
                    result.Add(new FrameModule(trimmersManager.GetLeftBeams(doc),
                        fmModuleMarkLeft,
                        CustomJoinFmModuleManager.GetCustomJoinFmModuleType(customTypes.CustomTypeLeft),
                        FrameModuleSide.Undefined));
                    result.Add(new FrameModule(trimmersManager.GetRightBeams(doc),
                        fmModuleMarkRight,
                        CustomJoinFmModuleManager.GetCustomJoinFmModuleType(customTypes.CustomTypeRight),
                        FrameModuleSide.Undefined));
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Same left-then-right pattern as the single-trimmer overload, for the main trimmer
        /// manager; entries may be null and an exception keeps what was added before it.
        /// </summary>
        private List<FrameModule> GetFmModules(MainTrimmerStudManager trimmersManager,
            CustomTrimmerType customTrimmerType,
            Document doc, string fmModuleMarkLeft, string fmModuleMarkRight)
        {
            List<FrameModule> result = new();
            try
            {
                result.Add(GetFmModule(customTrimmerType.CustomTypeLeft, trimmersManager.GetLeftBeams(doc), fmModuleMarkLeft, FrameModuleSide.Left));
                result.Add(GetFmModule(customTrimmerType.CustomTypeRight, trimmersManager.GetRightBeams(doc), fmModuleMarkRight, FrameModuleSide.Right));
            }
            catch
            {
            }
            return result;
        }


        /// <summary>
        /// Builds the left and right king stud modules from the custom king types, with Left and
        /// Right sides. A null king type on one side yields a null entry for that side only.
        /// </summary>
        private List<FrameModule> GetFmModules(KingStudManager kingsManager,
            CustomKingType customKingType,
            Document doc, string fmModuleMarkLeft, string fmModuleMarkRight)
        {
            List<FrameModule> result = new();
            try
            {
                result.Add(GetFmModule(customKingType.CustomKingTypeLeft, kingsManager.GetLeftBeams(doc), fmModuleMarkLeft, FrameModuleSide.Left));
                result.Add(GetFmModule(customKingType.CustomKingTypeRight, kingsManager.GetRightBeams(doc), fmModuleMarkRight, FrameModuleSide.Right));
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        /// For each opening, builds a local module list, adds the additional and attached element
        /// modules for the left side and then the right side, and merges same-side modules. It then
        /// appends the list to the result. Null and empty modules are removed at the end. If an
        /// exception escapes the loop, that removal is skipped and the list collected so far is
        /// returned.
        /// </summary>
        public List<FrameModule> GetOpeningModules(List<FrameOpening> frameOpenings,
            Document doc, XYZ frameLeftToRightDirection, TotalFrame frame, MarkConfig markConfig, string wallMark)
        {
            List<FrameModule> resultList = new List<FrameModule>();
            try
            {
                string separator = " ";

                // One numberer for the whole frame, so each opening gets its number from the same
                // frame-wide sequence.
                FrameOpeningsNumberer frameOpeningsNumberer = FrameOpeningsNumberer.Get(frame);

                foreach (FrameOpening frameOpening in frameOpenings)
                {
                    List<FrameModule> modules = new List<FrameModule>();

                    // Type and mark are overwritten only by the whole-opening branches below. The
                    // type is then passed on to the additional-element modules of the same
                    // opening.
                    string fmModuleType = "";
                    string fmModuleMark = "";

                    string openingNumber = frameOpeningsNumberer.GetOpeningNumber(frameOpening).ToString();
                    string openingMark = "";

                    // A joined opening is handled through its JoinedOpening pools and managers; a
                    // single opening is handled through its own header, sill, studs and settings.
                    if (frameOpening.IsJoinedOpening())
                    {

                        // Resolves every member opening in the document, drops those that no
                        // longer resolve, and joins their marks. Example: members marked W1 and W2
                        // give the opening mark "W1, W2".
                        var openings = frameOpening.JoinedOpening.OpeningsInJoin.Select(x => x.OpeningInfo.GetOpening(doc)).Where(x => x != null).ToList();
                        openingMark = string.Join(", ", openings.Select(x => x.GetMark()));

                        // The preassembled check runs first, but the separate-modules setting
                        // below takes precedence over it.
                        bool wallToWallOpening = OpeningsFmModuleWriter.IsJoineOpeningPreassembled(frameOpening);
                        if (_frame.CommonWallFrameInfo.ToolsSettings.SeparateJoinedOpeningsFmModules)
                        {
                            // Delegates to the writer that splits the joined opening into
                            // per-opening modules. It gets an updater built from the frame host,
                            // FrameV and the current layer width, plus the numberer and the shared
                            // mark parts.
                            var resultOpenings = JoinedOpeningSeparateOpeningsFmModuleWriter.GetSeparateFmModules(frameOpening.JoinedOpening, doc, frame, wallMark,
                                new JoinedOpeningUpdater(frame.CommonWallFrameInfo.GetFrameHost(doc), frame, frame.CommonWallFrameInfo.FrameV, frame.GetCurrentLayerWidth()),
                                fmModuleType, fmModuleMark, openingMark, openingNumber, frameOpeningsNumberer);

                            modules.AddRange(resultOpenings);

                        }
                        else if (wallToWallOpening)
                        {
                            // The whole joined opening becomes one module. Passing false twice to
                            // GetAllBeams selects which beams the opening contributes.
                            List<FamilyInstance> elemsInJoinedOpening = frameOpening.JoinedOpening.GetAllBeams(doc, false, false);
                            fmModuleType = "JoinedOpening";
                            // Mark layout is type, wall mark, opening marks and number, separated
                            // by spaces. Example: wall mark W-01, openings "W1, W2", number 3 give
                            // "JoinedOpening W-01 W1, W2 3".
                            fmModuleMark = fmModuleType + separator + wallMark + separator + openingMark + separator + openingNumber;
                            modules.Add(new FrameModule(elemsInJoinedOpening, fmModuleMark, fmModuleType, FrameModuleSide.Undefined));
                        }
                        else
                        {
                            // Per-part export: each shared header, top support and sill segment
                            // becomes a module filtered by its own custom connection. Each can be
                            // null when nothing is preassembled.
                            foreach (var header in frameOpening.JoinedOpening.HeaderPool.SharedSegments)
                            {
                                modules.Add(GetFmModule(header.HeaderSettings.CustomConnection,
                                                                    header.Header.GetAllBeams(doc),
                                                                    OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.HeaderStud, wallMark, openingMark, true), FrameModuleSide.Undefined));
                            }
                            foreach (var topSupport in frameOpening.JoinedOpening.TopSupportPool.SharedSegments)
                            {
                                modules.Add(GetFmModule(topSupport.HeaderSettings.CustomConnection,
                                                                    topSupport.Header.GetAllBeams(doc),
                                                                    OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TopSupportHeaderStud, wallMark, openingMark, true), FrameModuleSide.Undefined));
                            }
                            foreach (var sill in frameOpening.JoinedOpening.SillPool.SharedSegments)
                            {
                                modules.Add(GetFmModule(sill.SillSettings.CustomConnection,
                                                                    sill.Sill.GetAllBeams(doc),
                                                                    OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.SillStud, wallMark, openingMark, true), FrameModuleSide.Undefined));
                            }
                            // Each group of in-between trimmers has left, right, middle and
                            // rotated-centre managers. Only the right one uses the mark built with
                            // the left flag false. One try covers the whole group, so a failure in
                            // one manager skips the rest of that group, and the next group still
                            // runs.
                            foreach (var inBetweenTrimmer in frameOpening.JoinedOpening.OtherTrimmerManagers)
                            {
                                try
                                {
                                    modules.AddRange(GetFmModulesInBetween(inBetweenTrimmer.Left, inBetweenTrimmer.Left.CustomTrimmerType,
                                      doc,
                                      OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, true), OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, true)));
                                    modules.AddRange(GetFmModulesInBetween(inBetweenTrimmer.Right, inBetweenTrimmer.Right.CustomTrimmerType,
                                        doc,
                                        OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, false), OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, false)));
                                    modules.AddRange(GetFmModulesInBetween(inBetweenTrimmer.Middle, inBetweenTrimmer.Middle.CustomTrimmerType,
                                       doc,
                                       OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, true), OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, true)));
                                    modules.AddRange(GetFmModulesInBetween(inBetweenTrimmer.RotatedCenter, inBetweenTrimmer.RotatedCenter.CustomTrimmerType,
                                       doc,
                                       OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, true), OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, true)));

                                }
                                catch
                                {
                                }
                            }
                            // Left king manager uses marks built with the left flag true, the
                            // right king manager with false. Both go through the king overload,
                            // which assigns Left and Right sides.
                            modules.AddRange(GetFmModules(frameOpening.JoinedOpening.LeftKingManager, frameOpening.JoinedOpening.LeftKingManager.CustomKingType,
                               doc,
                               OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.KingStud, wallMark, openingMark, true), OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.KingStud, wallMark, openingMark, true)));

                            modules.AddRange(GetFmModules(frameOpening.JoinedOpening.RightKingManager, frameOpening.JoinedOpening.RightKingManager.CustomKingType,
                               doc,
                               OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.KingStud, wallMark, openingMark, false), OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.KingStud, wallMark, openingMark, false)));

                            // Left and right trimmer managers follow the same true/false mark rule
                            // as the kings.
                            modules.AddRange(GetFmModules(frameOpening.JoinedOpening.LeftTrimmerManager, frameOpening.JoinedOpening.LeftTrimmerManager.CustomTrimmerType,
                               doc,
                               OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, true), OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, true)));

                            modules.AddRange(GetFmModules(frameOpening.JoinedOpening.RightTrimmerManager, frameOpening.JoinedOpening.RightTrimmerManager.CustomTrimmerType,
                               doc,
                               OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, false), OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, false)));


                            try
                            {
                                // Each bottom trimmer manager flagged preassembled becomes one
                                // module with all its beams. The inner try isolates failures per
                                // manager; the outer try also covers a failure of the list access
                                // itself.
                                frameOpening.JoinedOpening.BottomTrimmerManagers.ForEach(delegate (BottomTrimmerStudManagerWithCustomBlock bottomTrimmerManager)
                                {
                                    try
                                    {
                                        if (bottomTrimmerManager.IsPreassembled)
                                        {
                                            FrameModule module = new FrameModule(bottomTrimmerManager.GetAllBeams(doc),
                                                OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, true),
                                                openingMark, FrameModuleSide.Undefined);
                                            modules.Add(module);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                });
                            }
                            catch
                            { }
                            try
                            {
                                // Same per-manager handling as the bottom trimmers, applied to the
                                // top trimmer managers.
                                frameOpening.JoinedOpening.TopTrimmerManagers.ForEach(delegate (TopTrimmerStudManagerWithCustomBlock topTrimmerManager)
                                {
                                    try
                                    {
                                        if (topTrimmerManager.IsPreassembled)
                                        {
                                            FrameModule module = new FrameModule(topTrimmerManager.GetAllBeams(doc),
                                                OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, true),
                                                openingMark, FrameModuleSide.Undefined);
                                            modules.Add(module);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                });
                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {
                        // Single opening: the opening element is resolved once to read its mark,
                        // then the settings decide between one whole module and per-part modules.
                        Element opening = frameOpening.OpeningInfo.GetOpening(doc);

                        openingMark = opening.GetMark();
                        bool isPreassembledOpening = frameOpening.OpeningSettings.IsPreassembled;
                        if (isPreassembledOpening)
                        {
                            // deep false and includeShared false limit the module to this
                            // opening's own beams before they are packed into one module.
                            List<FamilyInstance> elemsInOpening = frameOpening.GetAllBeams(doc, deep: false, includeShared: false);
                            fmModuleType = OpeningsFmModuleWriter.GetSingleOpeningFmModuleType(frameOpening, doc);
                            // Same space-separated layout as the joined opening, with the type
                            // chosen by the writer for this opening.
                            fmModuleMark = fmModuleType + separator + wallMark + separator + openingMark + separator + openingNumber;
                            modules.Add(new FrameModule(elemsInOpening.ToList(), fmModuleMark, fmModuleType, FrameModuleSide.Undefined));
                        }
                        else
                        {
                            // Header, top-support header and sill are each filtered by their own
                            // custom type. Kings and trimmers then add Left- and Right-sided
                            // entries, which JoinLeftsAndRights combines below.
                            modules.Add(GetFmModule(frameOpening.OpeningSettings.CustommHeaderType,
                                frameOpening.OpeningHeader.GetAllBeams(doc),
                                OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.HeaderStud, wallMark, openingMark, true), FrameModuleSide.Undefined));
                            modules.Add(GetFmModule(frameOpening.OpeningSettings.CustommTopSupportHeaderType,
                                frameOpening.TopSupportHeader.GetAllBeams(doc),
                                OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TopSupportHeaderStud, wallMark, openingMark, true), FrameModuleSide.Undefined));
                            modules.Add(GetFmModule(frameOpening.OpeningSettings.CustomSillType,
                                frameOpening.OpeningSill.GetAllBeams(doc),
                                OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.SillStud, wallMark, openingMark, true), FrameModuleSide.Undefined));
                            modules.AddRange(GetFmModules(frameOpening.KingStudsManager, frameOpening.OpeningSettings.CustomKingType,
                                doc,
                                OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.KingStud, wallMark, openingMark, true), OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.KingStud, wallMark, openingMark, false)));
                            modules.AddRange(GetFmModules(frameOpening.TrimmerStudsManager, frameOpening.OpeningSettings.CustomTrimmerType,
                                doc,
                                OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, true), OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, false)));

                            // Bottom and top trimmer beams are exported whole, without connection
                            // filtering, only when the settings mark them preassembled.
                            if (frameOpening.OpeningSettings.TopBottomTrimmerIsPreassembled)
                            {
                                modules.Add(new FrameModule(frameOpening.GetBottomTrimerBeams(doc),
                            OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.BottomTrimmerStud, wallMark, openingMark, true),
                            fmModuleType, FrameModuleSide.Undefined));

                                modules.Add(new FrameModule(frameOpening.GetTopTrimerBeams(doc),
                                  OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TopTrimmerStud, wallMark, openingMark, true),
                                 fmModuleType, FrameModuleSide.Undefined));
                            }

                        }
                    }

                    // Called once per side. The helper looks up both sides each time but returns
                    // only the requested one, so the left modules come before the right.
                    modules.AddRange(GetFmModulesForAddtitionalAndAttachedElementsOfOpening(frame, frameOpening, doc,
                        fmModuleType, markConfig, wallMark, openingMark, true));

                    modules.AddRange(GetFmModulesForAddtitionalAndAttachedElementsOfOpening(frame, frameOpening, doc,
                        fmModuleType, markConfig, wallMark, openingMark, false));

                    // Merging runs per opening, so sided modules of different openings are never
                    // combined.
                    modules = JoinLeftsAndRights(modules);

                    resultList.AddRange(modules);
                }

                // Drops the nulls produced by GetFmModule and any module without elements, so only
                // modules with beams are returned.
                resultList.RemoveAll(module => module == null || module.Elements == null || module.Elements.Count == 0);
            }
            catch
            { }
            return resultList;

        }

        /// <summary>
        /// When more than one module has the Left side, all Left modules are removed and the others
        /// are added into the first. That first module is then appended at the end of the list; the
        /// same happens for Right. Example: king Left plus trimmer Left become one Left module
        /// placed after the Undefined ones. A single Left module stays where it was. Null entries
        /// are ignored by the side checks.
        /// </summary>
        private List<FrameModule> JoinLeftsAndRights(List<FrameModule> modules)
        {
            try
            {
                // Both side lists are taken before any removal, so the later RemoveAll calls do
                // not affect the modules being merged.
                List<FrameModule> leftModules = modules.FindAll(module => module?.ModuleSide == FrameModuleSide.Left);
                List<FrameModule> rightModules = modules.FindAll(module => module?.ModuleSide == FrameModuleSide.Right);
                if (leftModules.Count > 1)
                {
                    modules.RemoveAll(module => module?.ModuleSide == FrameModuleSide.Left);
                    FrameModule firstLeft = leftModules.First();
                    // Every other left module is passed to Add on the first one, so the merged
                    // result lives in that first module object.
                    leftModules.Skip(1).ForEachExt(left =>
                    {
                        firstLeft.Add(left);
                    });
                    modules.Add(firstLeft);
                }

                if (rightModules.Count > 1)
                {
                    modules.RemoveAll(module => module?.ModuleSide == FrameModuleSide.Right);
                    FrameModule firstRight = rightModules.First();
                    rightModules.Skip(1).ForEachExt(right =>
                    {
                        firstRight.Add(right);
                    });
                    modules.Add(firstRight);
                }
            }
            catch
            {
            }
            return modules;
        }
        /// <summary>
        /// Returns the modules for one side of an opening: its additional stud segment and then its
        /// supporting stud segment, each only when that segment exists. Both use the trimmer stud
        /// mark for that side and the caller's module type. Their side is Undefined, so they are
        /// not merged by side.
        /// </summary>
        private static List<FrameModule> GetFmModulesForAddtitionalAndAttachedElementsOfOpening(TotalFrame frame, FrameOpening fOpening, Document doc,
            string fmModuleType, MarkConfig markConfig, string wallMark,
            string openingMark, bool left)
        {
            List<FrameModule> result = new List<FrameModule>();
            try
            {
                // Both sides are fetched on every call, even though only one side is used below.
                ExtendOpeningUtils.GetOpeningAdditionalStuds(frame, fOpening,
                    out AdditionalVerticalCreateData additionalStudDataLeft,
                    out AdditionalVerticalCreateData additionalStudDataRight);

                // Both marks are built up front; the left flag then picks which one the modules
                // use.
                string mark = OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, true);
                string markRight = OpeningsFmModuleWriter.GetFmModuleMark(markConfig, StudType.TrimmerStud, wallMark, openingMark, false);

                ExtendOpeningUtils.GetOpeningSupportStuds(frame, fOpening,
                  out AdditionalVerticalAdditionalStudCreateData supportingStudDataLeft,
                  out AdditionalVerticalAdditionalStudCreateData supportingStudDataRight);

                // The left flag chooses which pair of out values is exported; the other pair is
                // discarded.
                if (left)
                {
                    if (additionalStudDataLeft?.CreatedSegment != null)
                    {
                        result.Add(new FrameModule(
                        additionalStudDataLeft.CreatedSegment.GetAllBeams(doc),
                        mark,
                        fmModuleType,
                        side: FrameModuleSide.Undefined));
                    }
                    if (supportingStudDataLeft?.CreatedSegment != null)
                    {
                        result.Add(new FrameModule(
                        supportingStudDataLeft.CreatedSegment.GetAllBeams(doc),
                        mark,
                        fmModuleType,
                        side: FrameModuleSide.Undefined));
                    }
                }
                else
                {
                    // Right side mirrors the left block with markRight. An exception in any lookup
                    // or beam query leaves the result empty or partly filled.
                    if (additionalStudDataRight?.CreatedSegment != null)
                    {

                        result.Add(new FrameModule(
                        additionalStudDataRight.CreatedSegment.GetAllBeams(doc),
                        markRight,
                        fmModuleType,
                        side: FrameModuleSide.Undefined));

                    }
                    if (supportingStudDataRight?.CreatedSegment != null)
                    {
                        result.Add(new FrameModule(
                        supportingStudDataRight.CreatedSegment.GetAllBeams(doc),
                        markRight,
                        fmModuleType,
                        side: FrameModuleSide.Undefined));
                    }
                }

            }
            catch
            {
            }
            return result;
        }
    }
}
