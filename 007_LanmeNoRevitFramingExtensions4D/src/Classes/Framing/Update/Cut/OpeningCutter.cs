/*
 * Trims and copes the framing beams around each wall opening of a frame inside a Revit document.
 * UpdateOpeningCoping is the entry point. For wood tools with beam cutting off and formulas
 * enabled, it first copes each opening's top support headers against the opening's other beams. It
 * then hands the frame to one of three strategies, chosen by a static switch and the tool
 * settings. The older strategy, OldCutAlgorithm, goes through the openings one by one, builds
 * lists of header, sill, plate and top support beams, and passes them in stages to the frame's
 * CopeBeamsNEW: opening beams first, then king studs, then trimmers, with joined openings'
 * trimmers handled per trimmer type by CutTrimmerManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using LanmeNo.Revit.SortAndCope.Utilities;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.ElementUtils;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public class OpeningCutter
    {
        /// <summary>
        /// Global switch read by UpdateOpeningCoping. When true it wins over both settings-driven
        /// branches, so frames go to OpeningOnlyEndsCutter whatever CutBeams says. Being static, it
        /// applies to every frame processed in the process.
        /// </summary>
        public static bool NewCuttingSystemForSteel = false;

        private DataClasses.TotalFrame _frame;
        private Document _doc;
        private bool _cutCommand;
        private double _copingDistance;

        public OpeningCutter(DataClasses.TotalFrame frame,
            Document doc, bool cutCommand = false)
        {
            _cutCommand = cutCommand;
            _doc = doc;
            _frame = frame;
            _copingDistance = _frame.CommonWallFrameInfo.ToolsSettings.CopingDistance;
        }

        /// <summary>
        /// Runs in two independent phases: an optional wood pre-pass on top support headers, then
        /// at most one cutting strategy. With the switch off, CutBeams off and formulas off, no
        /// strategy runs. Any exception from either phase is swallowed, and this method does not
        /// undo cuts already made before the failure.
        /// </summary>
        public static void UpdateOpeningCoping(DataClasses.TotalFrame frame, Document doc)
        {
            try
            {
                var cutBeams = frame.CommonWallFrameInfo.ToolsSettings.CutBeams;
                // The pre-pass runs only for wood tools with CutBeams off and formulas enabled. It
                // runs before and apart from the strategy chosen below, including when
                // NewCuttingSystemForSteel is set.
                if (!cutBeams && GLOBAL_STATE.IsWoodTool())
                {
                    if (!cutBeams && frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements)
                    {
                        var isSteelFrame = GLOBAL_STATE.IsSteelTool();

                        foreach (var opening in frame.FrameOpenings)
                        {
                            var topSupportBeams = opening
                                .GetTopSupportHeaderBeams(doc,true);
                            // Openings without top support headers are skipped, since they have
                            // nothing to cope.
                            if(topSupportBeams.Any())
                            {
                                var transferBeams = opening
                                    .GetAllBeams(doc, false, false)
                                    .ToList();

                                // Top support beams are removed by element Id, so each one is
                                // coped only against the opening's remaining beams, never against
                                // itself or another top support.
                                transferBeams
                                    .RemoveAll(x => topSupportBeams.Any(y => y.Id == x.Id));

                                // transferBeams goes in by ref, so any change the coping call
                                // makes to the list carries into the next top support beam's call.
                                foreach (var topSupportBeam in topSupportBeams)
                                {
                                    LanmeNo.Revit.SortAndCope
                                        .Utilities.NewCopingUtilities
                                        .MakeCoping4SelectedAutomatic(doc, topSupportBeam, 
                                            isSteelFrame, 0d, ref transferBeams, 
                                            true, false, false, true);
                                }
                            }
                        }
                    }
                }
                // Order of checks matters: static switch first, then the wood formula route, then
                // the cut route. Example: CutBeams true with the switch off goes to
                // OldCutAlgorithm; CutBeams false with formulas off matches no branch, and only
                // the pre-pass (if any) has run.
                if (NewCuttingSystemForSteel)
                {
                    new OpeningOnlyEndsCutter(frame, doc).Cut();
                }
                else if (!cutBeams && frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements)
                {
                    new CustomJoinOpeningHorizontalCutter(frame, doc).Cut();
                }
                else if (cutBeams)
                {
                    OldCutAlgorithm(frame, doc, cutBeams);
                }
            }
            catch { }
        }

        /// <summary>
        /// Finishes each opening before starting the next, in list order. Several lists are
        /// replaced or extended as the method goes on, so what a list holds at a given CopeBeamsNEW
        /// call depends on every step above it. cutBeams selects cutting mode and copeBeams is its
        /// inverse.
        /// </summary>
        private static void OldCutAlgorithm(DataClasses.TotalFrame frame, Document doc, bool cutBeams)
        {
            var copeBeams = !cutBeams;
            var emptyList = new List<FamilyInstance>();
            var isSteelFrame = GLOBAL_STATE.IsSteelTool();
            foreach (var opening in frame.FrameOpenings)
            {
                var ruleBasedOpening = opening.IsJoinedOpening() && 
                    ConfigurationTypeUtils.IsSidingConfiguration(frame.GetConfigurationType());
                // In coping mode a joined opening in a siding configuration returns from the whole
                // method, not just this iteration, so later openings in the list are not
                // processed.
                if (ruleBasedOpening && copeBeams)
                {
                    //enhanced coping only for timber
                    //when openings are linked and custom frames are applied
                    return;
                }
                var topSupportBeams = opening
                   .GetTopSupportHeaderBeams(doc, true);

                // In coping mode an opening without top support headers likewise returns, ending
                // the work for all remaining openings.
                if (copeBeams && !topSupportBeams.Any())
                {
                    return;
                }
               
                //for now studs in this opening will use default coping if required by inverse stud cut
                var topOpeningBeams = opening
                        .GetBeamsForCopingTopBottomTimmerAndCripple(doc, false,
                        frame.GetAllRidgeBeams(doc, frame));

                var topFrameAndSupports = new List<FamilyInstance>();
                var bottomStuds = new List<FamilyInstance>();
                var sillBeams = new List<FamilyInstance>();
                var topSupportHeaders = new List<FamilyInstance>();
                // In cutting mode the target lists are filled: plates, then header beams plus top
                // supports (left out for rule based openings), header frame beams, and sill plus
                // sill frame beams. Top supports also go into topSupportHeaders, which trimmers
                // later cope against.
                if (!copeBeams)
                {
                    topFrameAndSupports = frame
                        .GetTopBottomPlateBeamsForCoping(doc, true, true);
                    if (!ruleBasedOpening)
                    {
                        bottomStuds = opening.GetHeaderBeams(doc, true);
                        bottomStuds.AddRange(topSupportBeams);
                        topSupportHeaders.AddRange(topSupportBeams);
                    }
                    bottomStuds
                        .AddRange(opening
                        .GetHeaderFrameBeams(doc));
                    sillBeams = opening
                        .GetSillBeams(doc, true);
                    sillBeams.AddRange(opening
                        .GetSillFrameBeams(doc));

                    // For steel, the start and end extensions of header and sill beams are set to
                    // zero. The document is regenerated once, after all four passes, so the coping
                    // below works from the shortened geometry.
                    if(isSteelFrame)
                    {
                        //to increase accuracy 
                        bottomStuds.ForEach(x => SortCopeUtilities.SetStartExtension(x, 0));
                        bottomStuds.ForEach(x => SortCopeUtilities.SetEndExtension(x, 0));
                        sillBeams.ForEach(x => SortCopeUtilities.SetStartExtension(x, 0));
                        sillBeams.ForEach(x => SortCopeUtilities.SetEndExtension(x, 0));
                        doc.RegenerateDocument();
                    }
                }
                else
                {
                    bottomStuds.AddRange(topSupportBeams);
                    topSupportHeaders.AddRange(topSupportBeams);
                }

                // Joins this opening's plates, header side beams and sills into one target list.
                // In coping mode only the top supports end up here, since the plate and sill lists
                // stay empty.
                var objectsToCopeAgainst = new List<FamilyInstance>();
                objectsToCopeAgainst.AddRange(topFrameAndSupports);
                objectsToCopeAgainst.AddRange(bottomStuds);
                objectsToCopeAgainst.AddRange(sillBeams);
               
                var topFrameDoubleStud = new List<FamilyInstance>();

                // Collects beams from every opening of the frame, not only the current one, so the
                // second CopeBeamsNEW call below targets headers and sills of all openings. The
                // list is rebuilt for each outer opening, and ruleBasedOpening still refers to the
                // outer opening.
                foreach (var op in frame.FrameOpenings)
                {
                    if (!copeBeams)
                    {
                        if (!ruleBasedOpening)
                        {
                            topFrameDoubleStud.AddRange(op.GetHeaderBeams(doc, true));
                            topFrameDoubleStud.AddRange(op.GetTopSupportHeaderBeams(doc, true));
                        }

                        topFrameDoubleStud
                            .AddRange(op
                            .GetHeaderFrameBeams(doc));
                        topFrameDoubleStud.AddRange(op.GetSillBeams(doc, true));
                        topFrameDoubleStud.AddRange(op
                                .GetSillFrameBeams(doc));

                    }
                    else
                    {
                        topFrameDoubleStud.AddRange(op
                            .GetTopSupportHeaderBeams(doc, true));
                    }

                }

                var boundingBoxFormPassedBeams = true;

                var inverseEndCut = frame.CommonWallFrameInfo.ToolsSettings.InverseTopBottomPlateCut;
                //to cope base layers sheathing beams
                //adding inverse bottom end cut for opening only
                if (inverseEndCut && !frame.CommonWallFrameInfo.ToolsSettings.CutTopBottomPlates)
                {
                    // With inverse end cut and plates not cut, the plates are dropped from the
                    // later king stud targets. The opening beams are fetched again with the first
                    // flag set to true.
                    topFrameAndSupports = new List<FamilyInstance>();

                    topOpeningBeams = opening.GetBeamsForCopingTopBottomTimmerAndCripple(doc, true,
                        frame.GetAllRidgeBeams(doc, frame));
                }

                if (!copeBeams)
                {
                    topOpeningBeams.AddRange(opening
                        .GetHeaderFrameBeams(doc));

                    // When a header frame exists, bottomStuds is replaced by the header beams
                    // alone, dropping the top supports and header frame beams added earlier. Each
                    // header frame's studs are then coped against their own frame's beams and
                    // against those header beams.
                    if (opening.HeaderFrame != null)
                    {
                        bottomStuds = opening.GetHeaderBeams(doc, true);
                        foreach (var headerFrame in opening.HeaderFrame.GetSingleHeaderFrames())
                        {
                            var transferBeams = headerFrame.GetAllBeams(doc, false);
                            var studBeams = headerFrame.GetHeaderFrameStudBeams(doc);
                            foreach (var studBeam in studBeams)
                            {
                                LanmeNo.Revit.SortAndCope
                                   .Utilities.NewCopingUtilities
                                   .MakeCoping4SelectedAutomatic(doc, studBeam, isSteelFrame,
                                   0, ref transferBeams, true, false, false);
                                LanmeNo.Revit.SortAndCope
                                   .Utilities.NewCopingUtilities
                                   .MakeCoping4SelectedAutomatic(doc, studBeam, isSteelFrame,
                                   0, ref bottomStuds, true, false, false); 
                            }
                        } 
                    }
                    topOpeningBeams.AddRange(opening
                        .GetSillFrameBeams(doc));
                    // Same as the header frame step: sillBeams is replaced by the sill beams
                    // alone, without sill frame beams. Each sill frame's studs are coped against
                    // their own frame and those sills.
                    if (opening.SillFrame != null)
                    {
                        sillBeams = opening
                           .GetSillBeams(doc, true);
                        foreach (var sillFrame in opening.SillFrame.GetSingleHeaderFrames())
                        {
                            var transferBeams = sillFrame.GetAllBeams(doc, false);
                            var studBeams = sillFrame.GetHeaderFrameStudBeams(doc);
                            foreach (var studBeam in studBeams)
                            {
                                LanmeNo.Revit.SortAndCope
                                   .Utilities.NewCopingUtilities
                                   .MakeCoping4SelectedAutomatic(doc, studBeam, isSteelFrame,
                                   0, ref transferBeams, true, false, false);
                                LanmeNo.Revit.SortAndCope
                                   .Utilities.NewCopingUtilities
                                   .MakeCoping4SelectedAutomatic(doc, studBeam, isSteelFrame,
                                   0, ref sillBeams, true, false, false); 
                            }
                        } 
                    }
                }

                var copingDistance = frame.CommonWallFrameInfo.ToolsSettings.CopingDistance;
                // The first pass copes the opening beams against this opening's own targets; the
                // next call copes them against headers and sills from all openings. The two calls
                // differ only in the twelfth argument (inverseEndCut versus copeBeams) and the
                // fourteenth (false versus true).
                frame.CopeBeamsNEW(doc, topOpeningBeams, copingDistance, cutBeams,
                    objectsToCopeAgainst, false, true, emptyList,
                    true, false, boundingBoxFormPassedBeams, inverseEndCut, isSteelFrame, false, true);

                frame.CopeBeamsNEW(doc, topOpeningBeams, copingDistance, cutBeams,
                    topFrameDoubleStud, false, true, emptyList,
                    true, false, boundingBoxFormPassedBeams, copeBeams, isSteelFrame, true, true);

                // From here the targets widen for king studs. topFrameAndSupports becomes the
                // plates (unless cleared above) plus everything coped against so far, including
                // all openings' headers and sills.
                objectsToCopeAgainst.AddRange(topFrameDoubleStud);
                topOpeningBeams = opening.GetKingBeams(doc);
                topFrameAndSupports.AddRange(objectsToCopeAgainst);

                // With inverse end cut, header side beams (except for rule based openings) and
                // sills are added to the king stud targets. They can already be in the list
                // through objectsToCopeAgainst, so the list may hold duplicates.
                if (inverseEndCut)
                {
                    objectsToCopeAgainst = new List<FamilyInstance>();

                    //for now studs will only refer to bounding box for which beams will be cut
                    boundingBoxFormPassedBeams = true;
                    //if it is a rule based opening we don't want to cut cripple beams
                    //for top bottom
                    if (!ruleBasedOpening)
                    {
                        topFrameAndSupports.AddRange(bottomStuds);
                    }
                    topFrameAndSupports.AddRange(sillBeams);

                }

                // Kings are cut only in cutting mode. The single & evaluates both operands, which
                // are plain values here.
                if (topOpeningBeams != null & cutBeams)
                {
                    frame.CopeBeamsNEW(doc, topOpeningBeams, copingDistance, cutBeams,
                        topFrameAndSupports, false, false,
                        emptyList, true, false, boundingBoxFormPassedBeams, inverseEndCut, isSteelFrame, false, true);

                }

                if (cutBeams)
                {
                    var copeTrimerBeams = new List<FamilyInstance>();

                    // Each trimmer manager of a joined opening is cut on its own. Header targets
                    // come from bottomStuds, or an empty list for rule based openings. Plates are
                    // fetched again from the frame rather than taken from the modified
                    // topFrameAndSupports.
                    if (opening.IsJoinedOpening())
                    {
                        var cutAgainstBeamsForTimmer = bottomStuds
                            .ToList();

                        if (ruleBasedOpening)
                        {
                            //for rule based opening we want to cut cripple beams vertically and against 
                            //header beams studs in every layout
                            //because we don't know element configurations.
                            cutAgainstBeamsForTimmer = new List<FamilyInstance>();
                        }

                        var topFrameBottomLocations = frame
                            .GetTopBottomPlateBeamsForCoping(doc, true, true);

                        // The lambda captures all the shared lists, so the same targets apply to
                        // the left and right managers and to each extra manager's left, middle,
                        // right and rotated centre trimmers.
                        var cutTrimmerManager = new Action<SingleTrimmerStudManager>
                            (trimmerManager => {
                            CutTrimmerManager(trimmerManager, cutAgainstBeamsForTimmer,
                                sillBeams, topFrameBottomLocations, 
                                emptyList, topSupportHeaders,
                                doc, frame, inverseEndCut, cutBeams,
                                boundingBoxFormPassedBeams, isSteelFrame);
                            });

                        cutTrimmerManager(opening.JoinedOpening.LeftTrimmerManager);
                        cutTrimmerManager(opening.JoinedOpening.RightTrimmerManager);
                        opening.JoinedOpening.OtherTrimmerManagers.ForEach(
                            x => {
                                cutTrimmerManager(x.Left);
                                cutTrimmerManager(x.Middle);
                                cutTrimmerManager(x.Right);
                                cutTrimmerManager(x.RotatedCenter);
                            });
                    }
                    else
                    {
                        //this is used when new trimmers are present
                        topOpeningBeams = opening
                            .GetTrimerBeams(doc);
                        // A non joined opening copes all its trimmer beams in one call against
                        // header side beams and sills, adding plates and supports only with a
                        // normal end cut.
                        copeTrimerBeams.AddRange(bottomStuds);
                        copeTrimerBeams
                            .AddRange(sillBeams);
                        if (!inverseEndCut)
                        {
                            //when normal end cut then we need to cope againts top frame.
                            copeTrimerBeams
                                .AddRange(topFrameAndSupports);
                        }
                        frame.CopeBeamsNEW(doc, topOpeningBeams, copingDistance, cutBeams,
                                copeTrimerBeams, false, false, emptyList, true, false,
                                boundingBoxFormPassedBeams, inverseEndCut, isSteelFrame, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Splits one manager's current layer beams into groups by trimmer type and copes each
        /// group in a separate call. Each group's targets start from plates and top support
        /// headers. With a normal end cut, the type then adds headers, sills, both or nothing.
        /// Example: a SillToHeader group with 3 plate beams, 1 support, 2 headers and 1 sill copes
        /// against 7 beams, or 4 with inverse end cut. noggingBeams goes where the other calls pass
        /// an empty list.
        /// </summary>
        private static void CutTrimmerManager(SingleTrimmerStudManager trimmerManager, 
            List<FamilyInstance> headerBeams, List<FamilyInstance> sillBeams,
            List<FamilyInstance> topBottomBeams, List<FamilyInstance> noggingBeams,
            List<FamilyInstance> topSupportHeaders,
            Document doc, DataClasses.TotalFrame totalWallFrame,
            bool inverseEndCut, bool cutBeams, bool boundingBoxOnlyFromPassedAllBeams, bool isSteelFrame)
        {
            // Each entry pairs a beam (Item1) with data whose Item2.TrimmerData.TrimmerType is the
            // grouping key; only the beams are kept in each group.
            var trimmers = trimmerManager
                   .GetAllBeamsAndFramingBeamsOnlyCurrentLayer(doc)
                   .GroupBy(x => x.Item2.Item2.TrimmerData.TrimmerType)
                   .Select(x => new
                   {
                       TrimmerType = x.Key,
                       Trimmers = x.Select(y => y.Item1).ToList()
                   })
                   .ToList();

            foreach (var trimmer in trimmers)
            {
                // A new list for each group, so targets added for one trimmer type never carry
                // into the next.
                var trimmerCopingBeams = new List<FamilyInstance>();
                trimmerCopingBeams.AddRange(topBottomBeams);

                trimmerCopingBeams.AddRange(topSupportHeaders);

                var trimmerBeams = trimmer.Trimmers;

                if (trimmerBeams.Count > 0)
                {
                    if (!inverseEndCut)
                    {
                        switch (trimmer.TrimmerType)
                        {
                            case LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening.TrimmerType.BottomFrameToHeader:
                                trimmerCopingBeams.AddRange(headerBeams);
                                break;
                            case LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening.TrimmerType.SillToHeader:
                                trimmerCopingBeams.AddRange(headerBeams);
                                trimmerCopingBeams.AddRange(sillBeams);
                                break;
                            case LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening.TrimmerType.SillToTopFrame:
                                trimmerCopingBeams.AddRange(sillBeams);
                                break;
                            case LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening.TrimmerType.SplittedSillToHeader:
                                trimmerCopingBeams.AddRange(headerBeams);
                                break;
                            case LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening.TrimmerType.SillToSplittedHeader:
                                trimmerCopingBeams.AddRange(sillBeams);
                                break;
                            // Other trimmer types add no header or sill targets and are coped
                            // against plates and supports only.
                            default:
                                break;
                        }
                    }
                    totalWallFrame.CopeBeamsNEW(doc, trimmerBeams,
                     totalWallFrame.CommonWallFrameInfo.ToolsSettings.CopingDistance, cutBeams, trimmerCopingBeams, false, false, noggingBeams,
                     true, false, boundingBoxOnlyFromPassedAllBeams, inverseEndCut, isSteelFrame, false, true);
                }
            }
        }
    }
}
