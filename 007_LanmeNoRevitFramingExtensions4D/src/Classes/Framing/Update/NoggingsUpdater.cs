/*
 * Builds, refreshes and removes the horizontal noggings of a frame, in up to two arrays, along
 * with the blocks placed on them. Diagonal layouts are handed to DiagonalNoggingUpdater. Every
 * other layout goes through two passes, one per array. Each pass computes the needed noggings with
 * a TwoArrayNoggingsManager, matches them against the stored ones, deletes the unmatched ones,
 * stores the result back on the NoggingsManager and rebuilds splits and blocks. The passes share
 * the NoggingsManager settings, which may be changed for pass two and are restored afterwards. The
 * validity checks decide whether a nogging may run between two studs or across protection and
 * allowed boxes, and the last helpers report whether vertical noggings should be placed first
 * because long bays are in use.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    using LanmeNo.CollectionExtensions;
    using LanmeNo.Geometry;
    using LanmeNo.Geometry.Extensions;
    using LanmeNo.GeometryAnalyzer.ValueObjects;
    using LanmeNo.Revit.Extentions.Calculate.Intersections;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
    using LanmeNo.Revit.FramingExtensions4D.Classes.CurtainWall;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Features;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.Bays;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Split.NoggingSplit;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits;
    using Autodesk.Revit.DB;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using static LanmeNo.Revit.FramingExtensions4D.GLOBAL_SETTINGS;

    /// <summary>
    /// Noggings updater.
    /// </summary>
    public static class NoggingsUpdater
    {
        /// <summary>
        /// Creates or updates the noggings.
        /// </summary>
        /// <param name="nm">Noggings manager.</param>
        /// <param name="framePolygon">Frame polygon.</param>
        /// <param name="doc">The document.</param>
        /// <param name="frame">Total frame.</param>
        /// <param name="frameHost">Host object frame.</param>
        /// <param name="wallsProfile">Walls profile.</param>
        /// <param name="framingUpdater">Framing updater.</param>
        /// <param name="openingBoxes">Opening boxes.</param>
        /// <param name="openingBoxesRealHeight">Opening boxes real height.</param>
        /// <param name="isCutOpenings">Whether to cut openings.</param>
        /// <param name="verticalSymbol">Vertical symbol.</param>
        /// <param name="openingBoxesFromElements">Opening boxes from elements.</param>
        /// <param name="autoNoggingSplitter">Auto nogging splitter.</param>
        /// <param name="isCreateFramePhase">Whether it's a frame creation phase.</param>
        public static void CreateUpdateNoggings(
            NoggingsManager nm,
            FramePolygon framePolygon,
            Document doc,
            TotalFrame frame,
            FramingHost frameHost,
            HostObjectProfileInLayer wallsProfile,
            FramingUpdater framingUpdater,
            List<OrientedXYZBox> openingBoxes,
            List<OrientedXYZBox> openingBoxesRealHeight,
            bool isCutOpenings,
            FamilySymbol verticalSymbol,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements,
            AutoNoggingSplitter autoNoggingSplitter,
            bool isCreateFramePhase = false)
        {
            // Any exception from either path is caught and ignored, so the caller gets no signal
            // that noggings were left partly updated.
            try
            {
                if (nm.IsDiagonalNoggings())
                {
                    // Diagonal layouts receive the same inputs and are handled wholly by
                    // DiagonalNoggingUpdater.
                    DiagonalNoggingUpdater.CreateUpdateNoggings(nm, framePolygon, doc,
                            frame, frameHost, wallsProfile, framingUpdater, openingBoxes,
                            openingBoxesRealHeight, isCutOpenings, verticalSymbol,
                            openingBoxesFromElements, autoNoggingSplitter, isCreateFramePhase);
                }
                else
                {
                    CreateUpdateNoggingsMetalOrCutHoles(nm, framePolygon, doc, frame, frameHost,
                        wallsProfile, framingUpdater, openingBoxes,
                        openingBoxesRealHeight, isCutOpenings, verticalSymbol, openingBoxesFromElements,
                        autoNoggingSplitter, isCreateFramePhase);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Checks if it's diagonal noggings.
        /// </summary>
        /// <param name="nm">Noggings manager.</param>
        /// <returns>True if it's diagonal noggings, false otherwise.</returns>
        public static bool IsDiagonalNoggings(this NoggingsManager nm)
        {
            // Diagonal handling is reported only when the BlockingUpdater.DIAGONAL_NOGGINGS switch
            // is on. Otherwise, or when reading the nested settings throws, the result is false.
            try
            {
                if (BlockingUpdater.DIAGONAL_NOGGINGS)
                {
                    // A diagonal placement type other than None counts as diagonal, and so does
                    // either array attaching to the top/bottom plate side. Plate-side attachment
                    // alone therefore routes the frame to DiagonalNoggingUpdater.
                    return nm.Settings.Settings.DiagonalSettings.PlacementType != DiagonalNoggingPlacementType.None
                        || nm.Settings.Settings.Array1.AttachToTopBottomPlateSide
                        || nm.Settings.Settings.Array2.AttachToTopBottomPlateSide;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Creates or updates noggings metal or cut holes.
        /// </summary>
        /// <param name="nm">Noggings manager.</param>
        /// <param name="framePolygon">Frame polygon.</param>
        /// <param name="doc">The document.</param>
        /// <param name="frame">Total frame.</param>
        /// <param name="frameHost">Host object frame.</param>
        /// <param name="wallsProfile">Walls profile.</param>
        /// <param name="framingUpdater">Framing updater.</param>
        /// <param name="openingBoxes">Opening boxes.</param>
        /// <param name="openingBoxesRealHeight">Opening boxes real height.</param>
        /// <param name="isCutOpenings">Whether to cut openings.</param>
        /// <param name="verticalSymbol">Vertical symbol.</param>
        /// <param name="openingBoxesFromElements">Opening boxes from elements.</param>
        /// <param name="autoNoggingSplitter">Auto nogging splitter.</param>
        /// <param name="isCreateFramePhase">Whether it's a frame creation phase.</param>
        public static void CreateUpdateNoggingsMetalOrCutHoles(
            NoggingsManager nm,
            FramePolygon framePolygon,
            Document doc,
            TotalFrame frame,
            FramingHost frameHost,
            HostObjectProfileInLayer wallsProfile,
            FramingUpdater framingUpdater,
            List<OrientedXYZBox> openingBoxes,
            List<OrientedXYZBox> openingBoxesRealHeight,
            bool isCutOpenings,
            FamilySymbol verticalSymbol,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements,
            AutoNoggingSplitter autoNoggingSplitter,
            bool isCreateFramePhase = false)
        {
            // Runs pass one for Array1 and pass two for Array2, rebuilding the
            // TwoArrayNoggingsManager between passes whenever the inputs for pass two differ.
            // BayType may be changed during the run, so its starting value is kept here and
            // written back at the end.
            ConfigurationType configurationType = nm.Settings.Settings.GetConfigurationType(frame);
            bool doCreateUpdateNoggings = true;
            NoggingBayType initBayType = nm.Settings.Settings.BayType;
            
            // Set only when noggings are inserted while splitting studs with long bays; pass two
            // then runs with short bays.
            bool resetBayType = false;
            bool isSplitingStuds = false;

            // Split-stud mode applies to vertical free nogging studs on a frame that has
            // horizontals able to split them; pass two then produces the split pieces.
            if (IsSplitingStuds(frame, nm.Settings.Settings))
            {
                isSplitingStuds = true;

                // With noggings turned off, pass one is skipped and only the split-stud pass two
                // runs. Long bays are dropped to short for that pass and stay short until the
                // restore at the end.
                if (!nm.Settings.Settings.InsertNoggings)
                {
                    doCreateUpdateNoggings = false;
                    
                    /// Handle case where long bays should be used only for splitting vertical studs.
                    if (nm.Settings.Settings.IsLongBays())
                    {
                        nm.Settings.Settings.BayType = NoggingBayType.Short;
                    }
                }
                else if (nm.Settings.Settings.IsLongBays())
                {
                    // Pass one keeps the long bays; the switch to short bays is held back until
                    // just before pass two.
                    resetBayType = true;
                }

                /// Ensure default placement should now be used.
                try
                {
                    // Every block definition item has Rotate90 cleared so the default placement is
                    // used. This method does not undo the change, and a failure here is ignored.
                    nm.Settings.Block.Block.Definition.Items.ForEachExt(x => x.JoinItemDefinition.Rotate90 = false);
                }
                catch
                {
                }
            }

            // Omitted horizontals are created only for externally sourced noggings in a run that
            // executes pass one. The same flag tells the code after pass one to rebuild the
            // manager without them.
            bool initDoCreateUpdateNoggings = nm.IsNoggingsFromExternalSource && doCreateUpdateNoggings;
            // The manager built here serves pass one, and pass two as well unless a later rebuild
            // replaces it. Building it is not wrapped in a try in this method, so a failure
            // propagates to the caller.
            var nogggingArrayManager = new TwoArrayNoggingsManager(nm, frameHost, framePolygon, frame, configurationType);
            nogggingArrayManager.InitData(wallsProfile, openingBoxes, openingBoxesRealHeight,
                    framingUpdater._frameManager, framingUpdater, createOmittedHorizontals: initDoCreateUpdateNoggings);

            try
            {
                if (doCreateUpdateNoggings)
                {
                    // Pass one works on Array1 and writes nm.Noggings.
                    CreateUpdateNoggngsInner(nogggingArrayManager, nm, doc, frame, frameHost, framingUpdater, isCutOpenings, 1,
                        verticalSymbol, openingBoxesFromElements, autoNoggingSplitter, isCreateFramePhase);

                    if (initDoCreateUpdateNoggings)
                    {
                        // Rebuilt with createOmittedHorizontals false so the omitted horizontals
                        // added for pass one are not produced again for Array2.
                        nogggingArrayManager = new TwoArrayNoggingsManager(nm, frameHost, framePolygon, frame, configurationType);
                        nogggingArrayManager.InitData(wallsProfile, openingBoxes, openingBoxesRealHeight,
                                framingUpdater._frameManager, framingUpdater, createOmittedHorizontals: false);
                    }
                }
            }
            catch
            {
            }

            // A failure in this block skips pass two but still reaches the BayType restore below.
            try
            {
                // resetBayType is only set in split-stud mode, so the split-stud rebuild below
                // also runs and reads BayType as Short.
                if (resetBayType)
                {
                    nm.Settings.Settings.BayType = NoggingBayType.Short;
                    // Rebuilt so that pass two is laid out with short bays.
                    nogggingArrayManager = new TwoArrayNoggingsManager(nm, frameHost, framePolygon, frame, configurationType);
                    nogggingArrayManager.InitData(wallsProfile, openingBoxes, openingBoxesRealHeight,
                            framingUpdater._frameManager, framingUpdater, createOmittedHorizontals: false);
                }

                if (isSplitingStuds)
                {
                    // In split-stud mode the manager is built with three extra inputs: a filter
                    // keeping non-null entries flagged SplitCrossedStuds, a factory yielding no
                    // further NoggingsManagers, and a curve hook routed through
                    // TransformAdditionalSplitCrossedStudsCurve. The three trailing flags are
                    // positional and their meaning is set by InitData.
                    nogggingArrayManager = new TwoArrayNoggingsManager(nm, frameHost, framePolygon, frame, configurationType);
                    nogggingArrayManager.InitData(wallsProfile, openingBoxes, openingBoxesRealHeight,
                            framingUpdater._frameManager, framingUpdater,
                            (x) => x != null && x.SplitCrossedStuds,
                            (x) => { return new List<NoggingsManager>(); },
                            (c, seg) => { return TransformAdditionalSplitCrossedStudsCurve(c, seg, nm, verticalSymbol, frameHost.Fv); },
                            false, isSplitingStuds, false);
                }

                // Pass two uses the caller's opening boxes unless split-stud mode swaps in
                // protection boxes.
                List<OrientedBoundingBoxFromElements> effectiveOpeningBoxesFromElements = openingBoxesFromElements;
                // Kept so the finally block can undo the forced value below, even if pass two
                // throws.
                var crossTopBottomToStudInitState = nm.Settings.Settings.CrossTopBottomToStud;

                try
                {
                    if (isSplitingStuds)
                    {
                        // The protection boxes are derived from the additional vertical studs that
                        // the horizontal splitter reports, together with this manager, frame and
                        // host.
                        effectiveOpeningBoxesFromElements = LimiitingFrameBoxesUtils.GetProtectionBoxesCantSecondaryVerticalStud(nm,
                            frame, frameHost, VerticalFreeNoggingsFromHorSplitter.GetVerticalAdditionalStudsFroSplit());

                        // Forces crossing the top/bottom to the stud for the split-stud pass only.
                        nm.Settings.Settings.CrossTopBottomToStud = true;
                    }

                    // Pass two works on Array2 and writes nm.Noggings2.
                    CreateUpdateNoggngsInner(nogggingArrayManager, nm, doc, frame, frameHost, framingUpdater, isCutOpenings, 2,
                        verticalSymbol, effectiveOpeningBoxesFromElements, autoNoggingSplitter, isCreateFramePhase);
                }
                finally
                {
                    // Restored even when pass two throws, so the forced value never outlives this
                    // pass.
                    nm.Settings.Settings.CrossTopBottomToStud = crossTopBottomToStudInitState;
                }
            }
            catch
            {
            }

            // Restores the caller's BayType after both passes, including when either of them
            // failed inside its try.
            nm.Settings.Settings.BayType = initBayType;
        }

        /// <summary>
        /// Transforms the additional split crossed studs curve.
        /// </summary>
        /// <param name="c">The curve.</param>
        /// <param name="seg">The additional element create data.</param>
        /// <param name="nm">Noggings manager.</param>
        /// <param name="fs">Family symbol.</param>
        /// <param name="fv">Frame vector.</param>
        /// <returns>Transformed curve.</returns>
        public static Curve TransformAdditionalSplitCrossedStudsCurve(Curve c,
            AdditionalElementCreateData seg,
            NoggingsManager nm,
            FamilySymbol fs, 
            FrameVectorBase fv)
        {
            try
            {
                if (nm.IsNoggingsFromExternalSource
                &&  seg.SplitCrossedStudsVertically)
                {
                }
            }
            catch
            {
            }

            return c;
        }

        /// <summary>
        /// Determines whether is splitting studs.
        /// </summary>
        /// <param name="frame">Total frame.</param>
        /// <param name="noggingInfo">Nogging info.</param>
        /// <returns>True if it's splitting studs, false otherwise.</returns>
        public static bool IsSplitingStuds(TotalFrame frame, NoggingInfo noggingInfo)
        {
            // Both conditions are required: the stud type must be vertical free nogging studs, and
            // the frame must hold horizontals that can split them. Either one alone gives false.
            return noggingInfo.StudsType == StudType.VerticalFreeNoggingStud
                && VerticalFreeNoggingsFromHorSplitter.HasSplitingHorizontals(frame);
        }

        /// <summary>
        /// Creates or updates noggings inner.
        /// </summary>
        /// <param name="twoArrayManager">Two array noggings manager.</param>
        /// <param name="nm">Noggings manager.</param>
        /// <param name="doc">The document.</param>
        /// <param name="frame">Total frame.</param>
        /// <param name="frameHost">Host object frame.</param>
        /// <param name="framingUpdater">Framing updater.</param>
        /// <param name="isCutOpenings">Whether to cut openings.</param>
        /// <param name="arrayNumber">Array number.</param>
        /// <param name="verticalSymbol">Vertical symbol.</param>
        /// <param name="openingBoxesFromElements">Opening boxes from elements.</param>
        /// <param name="autoNoggingSplitter">Auto nogging splitter.</param>
        /// <param name="isCreateFramePhase">Whether it's a frame creation phase.</param>
        public static void CreateUpdateNoggngsInner(TwoArrayNoggingsManager twoArrayManager,
            NoggingsManager nm,
            Document doc,
            TotalFrame frame,
            FramingHost frameHost,
            FramingUpdater framingUpdater,
            bool isCutOpenings,
            int arrayNumber,
            FamilySymbol verticalSymbol,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements,
            AutoNoggingSplitter autoNoggingSplitter,
            bool isCreateFramePhase = false)
        {
            // Runs one array pass. It works out which noggings are needed and reconciles them with
            // the stored list. It then rebuilds splits, blocks and, when requested, plate-side
            // supports. Any failure ends the pass quietly, keeping whatever steps have completed.
            try
            {
                // Starts empty, so a missing stored list, or an arrayNumber other than 1 or 2,
                // treats every needed nogging as new.
                List<HorizontalFrameSegment> existingNoggings = new List<HorizontalFrameSegment>();

                if (nm.Noggings != null && arrayNumber == 1)
                {
                    existingNoggings = nm.Noggings;
                }
                else if (nm.Noggings2 != null && arrayNumber == 2)
                {
                    existingNoggings = nm.Noggings2;
                }

                ArrayNoggings currentArrayNoggings;

                // Any arrayNumber other than 1 uses the Array2 settings and is stored in Noggings2
                // below.
                if (arrayNumber == 1)
                {
                    currentArrayNoggings = nm.Settings.Settings.Array1;
                }
                else
                {
                    currentArrayNoggings = nm.Settings.Settings.Array2;
                }

                var neededNoggings = new List<HorizontalFrameSegment>();

                // Passed to GetNoggingChanges as useOnlyNumberForCompare. With the value set here,
                // stored noggings are matched to needed ones by Number alone.
                bool calculateNogginLocationOnlyByCriplesOnly = true;

                // Externally sourced noggings come from the curtain wall model or from the
                // vertical free nogging calculators; all others are laid out from the array
                // settings.
                if (nm.IsNoggingsFromExternalSource)
                {
                    if (nm.Settings.Settings.StudsType != StudType.VerticalFreeNoggingStud)
                    {
                        // For curtain walls, array two gets nothing unless the frame uses double
                        // curtain noggings. In that case every stored Array2 nogging becomes a
                        // candidate for deletion.
                        if (arrayNumber == 2
                            && !CurtainWallProfileCurveModelCalculator.IsDoubleCurtainNoggings(frame))
                        {
                            neededNoggings = new List<HorizontalFrameSegment>();
                        }
                        else
                        {
                            neededNoggings = framingUpdater._frameManager.CurtainWallModel.GetHorizontalNoggings();
                        }
                    }
                    else if (arrayNumber == 1)
                    {
                        // Array one of vertical free nogging studs is placed by the dedicated
                        // calculator for this host and frame.
                        VerticalFreeNoggingCalculator verticalFreeNoggingCalculator
                            = new VerticalFreeNoggingCalculator(frameHost, frame);
                        neededNoggings = twoArrayManager.CalculateNeededNoggings(verticalFreeNoggingCalculator);
                    }
                    else
                    {
                        // Array two of vertical free nogging studs comes from splitting the frame
                        // horizontals on the datum frame plane. The manager's opening box lists
                        // are emptied first, so this calculation sees no openings.
                        VerticalFreeNoggingsFromHorSplitter splitter
                            = new VerticalFreeNoggingsFromHorSplitter(frameHost, frame, framingUpdater._frameManager.DatumPlane.FramePlane);
                        twoArrayManager._openingBoxes = new List<OrientedXYZBox>();
                        twoArrayManager._openingBoxesRealHeight = new List<OrientedXYZBox>();
                        neededNoggings = twoArrayManager.CalculateNeededNoggings(splitter);
                        calculateNogginLocationOnlyByCriplesOnly = true;
                    }
                }
                else
                {
                    neededNoggings = twoArrayManager.CalculateNeededNoggings(currentArrayNoggings, arrayNumber);
                }

                // Reconciliation reuses stored noggings where possible; GetNoggingChanges holds
                // the matching rules.
                GetNoggingChanges(neededNoggings, existingNoggings, out List<HorizontalFrameSegment> noggingsToDelete,
                        out List<HorizontalFrameSegment> noggingsToAdd, out List<HorizontalFrameSegment> noggingsToUpdate,
                        calculateNogginLocationOnlyByCriplesOnly);

                // Only stored noggings without a match are deleted, and this happens before the
                // new list is written back.
                FrameDeleter.Delete(noggingsToDelete, framingUpdater.Doc);

                // Updated noggings come first in the stored list, followed by the new ones.
                noggingsToUpdate.AddRange(noggingsToAdd);

                if (arrayNumber == 1)
                {
                    nm.Noggings = noggingsToUpdate;
                }
                else
                {
                    nm.Noggings2 = noggingsToUpdate;
                }

                // Splits are recalculated for the whole manager along the frame's start-to-end
                // direction, so they reflect the list just stored.
                SplitNoggingUtils.CalculateSplits(doc, frameHost, nm, frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ());

                // Each candidate block curve is checked against the manager's blocking curve
                // model, using the same curve as center and bottom and discarding the opening uid.
                // A null model makes the check throw internally and return true.
                bool isNoggingBetweenSegmentsValid(Curve c) => NoggingsUpdater.IsNoggingBetweenSegmentsValid(twoArrayManager?.BlockingProffile, c, c, doc, out _);

                // The block updater works from the frame manager, vertical symbol, opening boxes
                // and cut flag, and consults the validator above.
                NoggingBlockUpdater noggingBlockUpdater = new NoggingBlockUpdater(framingUpdater._frameManager,
                    nm, verticalSymbol, openingBoxesFromElements, isCutOpenings, isNoggingBetweenSegmentsValid);

                if (arrayNumber == 1)
                {
                    noggingBlockUpdater.CreateUpdate(nm.Noggings, currentArrayNoggings, nm.Settings.Block);
                }
                else
                {
                    noggingBlockUpdater.CreateUpdate(nm.Noggings2, currentArrayNoggings, nm.Settings.Block);
                }

                // The auto split step needs a splitter, plus one of two conditions: an existing
                // split tagged as an auto nogging split, or the global split-with-frame setting
                // during frame creation. The parentheses make the splitter check apply to both.
                if (autoNoggingSplitter != null
                    && (nm.Splits?.Splits?.Any(s => s.HasSetting(SettingsConstants.SplitReasonIsAutoNoggingSplit)) == true
                    || GLOBAL_SETTINGS.SplitBridgingWithFrameCommand && isCreateFramePhase))
                {
                    // Splits and blocks are recalculated only when the splitter reports a change.
                    if (autoNoggingSplitter.UpdateAutoCalculatedSplits(nm))
                    {
                        SplitNoggingUtils.CalculateSplits(doc, frameHost, nm, frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ());

                        if (arrayNumber == 1)
                        {
                            noggingBlockUpdater.CreateUpdate(nm.Noggings, currentArrayNoggings, nm.Settings.Block);
                        }
                        else
                        {
                            noggingBlockUpdater.CreateUpdate(nm.Noggings2, currentArrayNoggings, nm.Settings.Block);
                        }
                    }
                }

                // With plate-side attachment, top supports that cross externally added horizontal
                // elements are removed from this array's beams. Failures here are ignored and
                // leave the noggings already placed untouched.
                if (currentArrayNoggings.AttachToTopBottomPlateSide)
                {
                    try
                    {
                        DeleteTopSupportIfItersectsExternalAdditionalHorizontalElements deleter
                            = new DeleteTopSupportIfItersectsExternalAdditionalHorizontalElements();

                        if (arrayNumber == 1)
                        {
                            deleter.Delete(nm.GetAllArray1Beams(doc));
                        }
                        else
                        {
                            deleter.Delete(nm.GetAllArray2Beams(doc));
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Determines whether is nogging between segments valid.
        /// </summary>
        /// <param name="frameCurveModel">Frame curve model.</param>
        /// <param name="centerCurve">Center curve.</param>
        /// <param name="bottomCurve">Bottom curve.</param>
        /// <param name="doc">The document.</param>
        /// <param name="onlyThroughOpeningUid">Uid of the opening the nogging may only pass through.</param>
        /// <returns>True if the nogging is valid, false otherwise.</returns>
        public static bool IsNoggingBetweenSegmentsValid(FrameAsCurveModel frameCurveModel,
            Curve centerCurve, Curve bottomCurve, Document doc, out string onlyThroughOpeningUid)
        {
            // Starts empty and is set only when an allowed opening side box admits the nogging.
            onlyThroughOpeningUid = string.Empty;

            // Checks the nogging in three stages. A nogging lying in cripple protection at both
            // ends is rejected. One crossing opening protection is rejected. When allowed boxes
            // exist, it must cross one of them. Any exception gives true, and so does passing
            // every stage when there are no allowed boxes.
            try
            {
                var centerNoggingOutline = new List<Outline>();

                // Each cripple protection box becomes an outline spanning its P1 and P4 corners.
                foreach (var p in frameCurveModel.ProtectionBoxesCripples)
                {
                    Outline op = new Outline(p.P1, p.P4);
                    centerNoggingOutline.Add(op);
                }

                // Both ends must lie within 0.01 of some cripple outline, not necessarily the same
                // one; one end inside alone does not reject the nogging.
                if (centerNoggingOutline.Any() && centerNoggingOutline
                   .Any(op => op.Contains(CurveUtils.GetEndPoint(centerCurve, 0), tolerance: 0.01)
                    && centerNoggingOutline.Any(opp => opp.Contains(CurveUtils.GetEndPoint(centerCurve, 1), tolerance: 0.01))))
                {
                    return false;
                }

                var centerByCripple = BlockingUpdater.ShorthenLineForOpeningItersectionChecking(centerCurve, doc.Application);
                var bottomByCripple = BlockingUpdater.ShorthenLineForOpeningItersectionChecking(bottomCurve, doc.Application);
                var centerByOpening = BlockingUpdater.ShorthenLineForOpeningItersectionChecking(centerCurve, doc.Application);

                foreach (var p in frameCurveModel.ProtectionBoxesOpenings)
                {
                    // The middle box between joined openings rejects the nogging only when all
                    // three shortened curves cross it.
                    if (p.OpeningUID == "--JoinedOpeningMiddleProtecttionBox--")
                    {
                        if (p.IsIntersecting(centerByCripple, true)
                            && p.IsIntersecting(bottomByCripple, true)
                            && p.IsIntersecting(centerByOpening, true))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // Side boxes of an opening (offset, no elements) are tested with the
                        // center curve cut to the opening limits. A miss skips the general
                        // center-curve test for that box.
                        if (p.Tag == "BoxIsOpeningSideWithOffsetNoElements")
                        {
                            var centerSegment = BlockingUpdater.ShorthenLineForOpeningItersectionCheckingOpeningLimits(centerCurve, doc.Application);

                            if (p.IsIntersecting(centerSegment, true))
                            {
                                return false;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        // Every other opening protection box rejects the nogging when the
                        // shortened center curve crosses it.
                        if (p.IsIntersecting(centerByCripple, true))
                        { 
                            return false;
                        }
                    }
                }

                // Once any allowed box exists, the nogging must cross one of them. Crossing an
                // opening side box with the opening-limit segment records that opening's uid.
                // Crossing any box with the shortened center curve passes without a uid. Crossing
                // none returns false.
                if (frameCurveModel.AllowedBoxes.Count > 0)
                {
                    foreach (var p in frameCurveModel.AllowedBoxes)
                    {
                        // Unlike in the protection loop, a side box missed by the opening-limit
                        // segment still gets the center-curve test below.
                        if (p.Tag == "BoxIsOpeningSideWithOffsetNoElements")
                        {
                            var centerSegment = BlockingUpdater.ShorthenLineForOpeningItersectionCheckingOpeningLimits(centerCurve, doc.Application);

                            if (p.IsIntersecting(centerSegment, true))
                            {
                                onlyThroughOpeningUid = p.OpeningUID;
                                return true;
                            }
                        }

                        if (p.IsIntersecting(centerByCripple, true))
                        {
                            return true;
                        }
                    }

                    return false;
                }
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Determines whether is nogging between segments valid.
        /// </summary>
        /// <param name="current">Current segment info.</param>
        /// <param name="next">Next segment info.</param>
        /// <param name="crossTopToStud">Whether to cross top to stud.</param>
        /// <param name="framePolygon">Frame polygon.</param>
        /// <param name="doc">The document.</param>
        /// <param name="datumPlane">Frame datum plane.</param>
        /// <param name="noggingInfo">Nogging info.</param>
        /// <returns>True if the nogging is valid, false otherwise.</returns>
        public static bool IsNoggingBetweenSegmentsValid(CurveAndSegmentInfo current,
            CurveAndSegmentInfo next, bool crossTopToStud, FramePolygon framePolygon, Document doc, FrameDatumPlane datumPlane,
            NoggingInfo noggingInfo)
        {
            // A nogging whose midpoint between the two segment points lies outside the frame
            // polygon is rejected before any tag check.
            if (!framePolygon.IsPointInFrame(PointUtils.GetMiddlePoint(current.Point, next.Point), true, datumPlane, true))
            {
                return false;
            }

            // The first item of every pair is the king tag. The test below therefore matches a
            // king stud on one side and a king, top trimmer or bottom trimmer on the other, in
            // either order.
            var validLocations = new List<Tuple<string, string>>()
            {
                new Tuple<string, string>(GLOBAL_PARAMETERS.TMP_KING_TAG,  GLOBAL_PARAMETERS.TMP_KING_TAG),
                new Tuple<string, string>(GLOBAL_PARAMETERS.TMP_KING_TAG,  GLOBAL_PARAMETERS.TMP_TOP_TRIMMER_TAG),
                new Tuple<string, string>(GLOBAL_PARAMETERS.TMP_KING_TAG,  GLOBAL_PARAMETERS.TMP_BOTTOM_TRIMMER_TAG),
            };

            try
            {
                // Segments without a tag on either side are not restricted.
                if (string.IsNullOrWhiteSpace(current.Seg.TMP_TAG)
                    || string.IsNullOrWhiteSpace(next.Seg.TMP_TAG))
                {
                    return true;
                }

                // Example: current tagged king and next tagged top trimmer match the second pair.
                // This is not the king-king case, so the result is true only when long bays are
                // used for noggings, and false otherwise.
                if (validLocations.Any(x => x.Item1 == current.Seg.TMP_TAG) && validLocations.Any(x => x.Item2 == next.Seg.TMP_TAG)
                    || validLocations.Any(x => x.Item1 == next.Seg.TMP_TAG) && validLocations.Any(x => x.Item2 == current.Seg.TMP_TAG))
                {
                    /// Don't allow for (single) nogging between opening king studs if openings are equal.
                    if (current.Seg.TMP_TAG == GLOBAL_PARAMETERS.TMP_KING_TAG && next.Seg.TMP_TAG == GLOBAL_PARAMETERS.TMP_KING_TAG)
                    {
                        // Between two king studs a nogging is kept when both carry different
                        // openings, or when the start points of their curves are more than 1 apart
                        // in 2D. Two kings closer than that, without two different openings, fall
                        // through to the long-bay check.
                        if (current.HasOpeningAttached() && next.HasOpeningAttached()
                            && !current.IsEqualOpenings(next))
                        {
                            return true;
                        }

                        if (PointUtils.Get2DDistance(CurveUtils.GetEndPoint(current.C, 0), CurveUtils.GetEndPoint(next.C, 0)) > 1)
                        {
                            return true;
                        }
                    }


                    // Long bays allow a nogging at any matched king/trimmer pairing.
                    if (LongBayCountManager.UseBaysForLongNoggings(noggingInfo))
                    {
                        return true;
                    }

                    return false;
                }

                // Tag pairs outside the list, such as two trimmers, are always allowed.
                return true;
            }
            catch
            {
            }

            // Reached only after an exception, so a failure rejects the nogging, the opposite of
            // the curve-model check above.
            return false; 
        }

        /// <summary>
        /// Gets the nogging changes.
        /// </summary>
        /// <param name="neededNoggings">Needed noggings.</param>
        /// <param name="currentNoggings">Current noggings.</param>
        /// <param name="noggingsToDelete">Noggings to delete.</param>
        /// <param name="noggingsToAdd">Noggings to add.</param>
        /// <param name="noggingsToUpdate">Noggings to update.</param>
        /// <param name="useOnlyNumberForCompare">Whether to use only number for comparison.</param>
        private static void GetNoggingChanges(List<HorizontalFrameSegment> neededNoggings, List<HorizontalFrameSegment> currentNoggings,
                    out List<HorizontalFrameSegment> noggingsToDelete, out List<HorizontalFrameSegment> noggingsToAdd,
                    out List<HorizontalFrameSegment> noggingsToUpdate, bool useOnlyNumberForCompare)
        {
            // All three lists are created up front, so callers get empty lists even when matching
            // fails.
            noggingsToDelete = new List<HorizontalFrameSegment>();
            noggingsToAdd = new List<HorizontalFrameSegment>();
            noggingsToUpdate = new List<HorizontalFrameSegment>();

            try
            {
                // Each needed nogging is matched against the stored list, first with IsEqual, then
                // by identical curve. A stored match is updated in place with the needed data and
                // reused; otherwise the needed nogging counts as new. Example with number-only
                // matching: stored 1, 2, 3 and needed 2, 3, 4 give updates 2 and 3 and the
                // addition of 4, or an update of 1 if its curve equals that of 4. Nogging 1 is
                // deleted unless it was reused that way.
                foreach (var neededNogging in neededNoggings)
                {
                    // Null entries in the needed list are skipped.
                    if (neededNogging != null)
                    {
                        HorizontalFrameSegment existingNogging = null;

                        try
                        {
                            // An exception in either lookup leaves the nogging unmatched, so it is
                            // added as new.
                            existingNogging = currentNoggings.Find(x => IsEqual(x, neededNogging, useOnlyNumberForCompare));

                            if (existingNogging == null)
                            {
                                // The curve fallback reuses a stored nogging whose curve matches
                                // within 0.0001 in either direction, even when its Number or UIDs
                                // differ.
                                var similarLocation = currentNoggings.Find(x => IsEqualLocation(x, neededNogging));

                                if (similarLocation != null)
                                {
                                    neededNoggings.Find(x => IsEqual(x, similarLocation, useOnlyNumberForCompare));
                                }

                                existingNogging = similarLocation;
                            }
                        }
                        catch
                        {
                        }

                        if (existingNogging != null)
                        {
                            // Copies curve, angles, spacing, cuts, flanges, offsets, extensions,
                            // joins and row onto the stored object; its Number and UIDs are not
                            // copied.
                            existingNogging.ProfileCurve.SetCurve(neededNogging.ProfileCurve.GetCurve());
                            existingNogging.StartAngleTop = neededNogging.StartAngleTop;
                            existingNogging.EndAngleTop = neededNogging.EndAngleTop;
                            existingNogging.Angles = neededNogging.Angles;

                            existingNogging.StartRimAngleWithGround = neededNogging.StartRimAngleWithGround;
                            existingNogging.EndRimAngleWithGround = neededNogging.EndRimAngleWithGround;

                            existingNogging.StartTAngle = neededNogging.StartTAngle;
                            existingNogging.EndTAngle = neededNogging.EndTAngle;

                            existingNogging.StartAngleBottom = neededNogging.StartAngleBottom;
                            existingNogging.EndAngleBottom = neededNogging.EndAngleBottom;

                            existingNogging.last = neededNogging.last;
                            existingNogging.spacing = neededNogging.spacing;

                            existingNogging.CutStartHeight = neededNogging.CutStartHeight;
                            existingNogging.cutEndHeight = neededNogging.cutEndHeight;
                            existingNogging.StartFlange = neededNogging.StartFlange;
                            existingNogging.LeftLengthen = neededNogging.LeftLengthen;
                            existingNogging.RightLengthen = neededNogging.RightLengthen;
                            existingNogging.endFlange = neededNogging.endFlange;
                            existingNogging.StartOffset = neededNogging.StartOffset;
                            existingNogging.EndOffset = neededNogging.EndOffset;
                            existingNogging.StartExtension = neededNogging.StartExtension;
                            existingNogging.EndExtension = neededNogging.EndExtension;

                            existingNogging.JoinsToOnStart = neededNogging.JoinsToOnStart;
                            existingNogging.JoinsToOnEnd = neededNogging.JoinsToOnEnd;

                            existingNogging.RowNumber = neededNogging.RowNumber;

                            if (neededNogging.AdditionalSettings != null)
                            {
                                try
                                {
                                    // The stored nogging gets its own dictionary holding the same
                                    // keys and values. When the needed one has no settings, the
                                    // stored ones are kept as they were.
                                    existingNogging.AdditionalSettings = new Dictionary<string, object>(neededNogging.AdditionalSettings);
                                }
                                catch
                                {
                                }
                            }

                            existingNogging.Settings = neededNogging.Settings;

                            // If two needed noggings match the same stored one, it is added twice
                            // and ends with the later one's data.
                            noggingsToUpdate.Add(existingNogging);
                        }
                        else
                        {
                            noggingsToAdd.Add(neededNogging);
                        }
                    }
                }

                // A stored nogging is deleted only when no needed nogging equals it and it was not
                // reused through the curve fallback.
                foreach (var currentNogging in currentNoggings)
                {
                    HorizontalFrameSegment neededNogging = null;

                    try
                    {
                        neededNogging = neededNoggings.Find(x => IsEqual(x, currentNogging, useOnlyNumberForCompare));
                    }
                    catch
                    {
                    }

                    if (neededNogging == null && !noggingsToUpdate.Contains(currentNogging))
                    {
                        noggingsToDelete.Add(currentNogging);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Determines whether two horizontal frame segments are equal.
        /// </summary>
        /// <param name="x">First horizontal frame segment.</param>
        /// <param name="neededNogging">Second horizontal frame segment.</param>
        /// <param name="useOnlyNumber">Whether to use only number for comparison.</param>
        /// <returns>True if equal, false otherwise.</returns>
        private static bool IsEqual(HorizontalFrameSegment x, HorizontalFrameSegment neededNogging, bool useOnlyNumber)
        {
            // With number-only matching, only Number counts. Otherwise each of x's two UIDs must
            // equal one of the other's, and Number must match, so a left/right swap still matches.
            // Example: x with A and B and needed with B and A, both Number 3, are equal. Null on
            // either side gives false.
            if (x != null && neededNogging != null)
            {
                if (useOnlyNumber)
                {
                    return x.Number == neededNogging.Number;
                }
                else
                {
                    if (x.LeftUID == neededNogging.LeftUID || x.LeftUID == neededNogging.RightUID)
                    {
                        if (x.RightUID == neededNogging.LeftUID || x.RightUID == neededNogging.RightUID)
                        {
                            if (x.Number == neededNogging.Number)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determines is equal location.
        /// </summary>
        /// <param name="existingNogging">Existing nogging.</param>
        /// <param name="neededNogging">Needed nogging.</param>
        /// <returns>True if the noggings are in the same location, false otherwise.</returns>
        private static bool IsEqualLocation(HorizontalFrameSegment existingNogging, HorizontalFrameSegment neededNogging)
        {
            // Direction is ignored, so a curve reversed end to end still counts as the same
            // location within 0.0001.
            return existingNogging != null
                && neededNogging != null
                && existingNogging.ProfileCurve.GetCurve()
                .AreEqualInAnyDirection(neededNogging.ProfileCurve.GetCurve(), 0.0001);
        }

        /// <summary>
        /// Should vertical noggings placed prior to horizontal.
        /// </summary>
        /// <param name="verticalNoggingsConfiguration">Vertical noggings configuration.</param>
        /// <returns>True is vertical noggings should be placed prior to horizontal, false otherwise.</returns>
        public static bool ShouldVerticalNoggingsBePlacedPriorToHorizontal(NoggingsConfiguration verticalNoggingsConfiguration)
        {
            try
            {
                // True when any vertical nogging configuration uses long bays. A null
                // configuration or list gives false, and so does an exception while reading an
                // item's settings.
                return verticalNoggingsConfiguration?.Noggings?.Any(x => x.Settings.IsLongBays()) == true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Should vertical noggings placed prior to horizontal.
        /// </summary>
        /// <param name="verticalManagers">Vertical noggings managers.</param>
        /// <returns>True is vertical noggings should be placed prior to horizontal, false otherwise.</returns>
        public static bool ShouldVerticalNoggingsBePlacedPriorToHorizontal(NoggingManagers verticalManagers)
        {
            try
            {
                // Applies the same rule to the managers' settings: any manager with long bays
                // gives true, and null or an exception gives false.
                return verticalManagers?.Managers?.Any(x => x.Settings.Settings.IsLongBays()) == true;
            }
            catch
            {
            }

            return false;
        }
    }
}
