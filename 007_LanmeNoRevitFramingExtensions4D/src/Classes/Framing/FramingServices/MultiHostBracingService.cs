/*
 * Adds, edits and deletes diagonal and corner braces on framed hosts after the user picks studs,
 * plates or braces. Each command turns the picked element into a WallAndFrames; the add and modify
 * paths work on its first frame, Frames[0]. If that frame has no main layer,
 * FrameHostStructureChanged is called and the command returns Cancelled. Edits go from the
 * settings on the frame's BracingManager, through persisting the frame on its host and
 * BraceUpdater, to an optional full frame update that is skipped when either global short-update
 * flag is set. Exceptions are swallowed, so every command returns a Result instead of throwing.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LanmeNo.Revit.FramingExtensions4D.Classes.Actions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.ElementUtils;
using static LanmeNo.ElementUtils.SelectionFilter;
using LanmeNo.ProgressBar;
using LanmeNo.Utilities.Extensions;
using Ac.Mui;
using AdditionalElement = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// This class is used to handle the framing element for different host types.
    /// </summary>
    public static class MultiHostBracingService
    {
        /// <summary>
        /// Prompts the user to add bracing between studs with search.
        /// </summary>
        /// <param name="uiDoc">The UI document.</param>
        /// <param name="continious">If true, the bracing will be added continuously.</param>
        /// <param name="bracePossition">The position where the bracing will be added. Default is ToExternalSide.</param>
        /// <param name="isCornerBrace">If true, the bracing will be added as a corner bracing. Default is false.</param>
        /// <returns>The result of the operation.</returns>
        public static Result AddBracingBetweenStudsWithSearch(UIDocument uiDoc, bool continious, BraceAddPossiton bracePossition = BraceAddPossiton.ToExternalSide, bool isCornerBrace = false)
        {
            // Any exception ends the command silently, and the method still reports Succeeded.
            try
            {
                // The filter stays null unless a corner brace is added in the wood tool. In that
                // case the pick is limited to horizontal frame elements and the prompt asks for a
                // plate instead of a stud or plate.
                ISelectionFilter filter = null;
                string messageSelectStudOrPlate = FramingLocalizationUtils.GetString("messageSelectStudOrPlate");
                if (isCornerBrace && GLOBAL_STATE.IsWoodTool())
                {
                    filter = new OnlyHorizontalFrameElementSelectionFilter();
                    messageSelectStudOrPlate = FramingLocalizationUtils.GetString("messageSelectPlate");
                }

                // Returns the frame that owns the picked element, and through out parameters the
                // picked stud or plate and the picked point. These become the starting element and
                // point of the first brace.
                WallAndFrames selectedFrame = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, out FamilyInstance studOrPlate,
                    out XYZ studPoint, false, messageSelectStudOrPlate, filter);

                // The selection is cleared right after the pick, so nothing stays selected
                // whatever happens next.
                SelectionUtils.ClearSelection(uiDoc);

                if (selectedFrame != null)
                {
                    // Braces are not added to arc-shaped frames, and the command returns
                    // Cancelled.
                    if (selectedFrame.IsArc())
                        return Result.Cancelled;
                    // A missing main layer means the frame no longer matches the host's structure,
                    // so the host is reported and nothing is braced.
                    if (selectedFrame.Frames[0].LayerInfo.MainLayer == null)
                    {
                        FrameActionUtils.FrameHostStructureChanged(selectedFrame.FrameHost);
                        return Result.Cancelled;
                    }

                    // The bracing manager must exist before its settings are read below; if it is
                    // missing, it is created from the frame's default info.
                    selectedFrame.Frames[0].InitBracingManagerIfEmpty(selectedFrame.Frames[0].GetDefaultFrameInfo());

                    FamilyInstance addedBrace;
                    XYZ addedStud;
                    // Regular and corner braces keep separate settings on the manager. The chosen
                    // set gets the corner flag and the side before AddBrace uses it.
                    BracingInfo bracingSettings = selectedFrame.Frames[0].BracingManager.BracingSettings;
                    if (isCornerBrace)
                    {
                        bracingSettings = selectedFrame.Frames[0].BracingManager.CornerBracingSettings;
                    }
                    bracingSettings.IsCornerBrace = isCornerBrace;
                    bracingSettings.AddToSide = bracePossition;
                    // The loop ends when AddBrace returns anything but Succeeded, when it returns
                    // no brace or point, or when the user cancels the next stud pick. In
                    // continuous mode each new brace is chained from the previous one without a
                    // new pick.
                    while (BraceUtils.AddBrace(uiDoc, selectedFrame, studOrPlate, studPoint, out addedBrace, out addedStud, bracePossition, bracingSettings) == Result.Succeeded)
                    {
                        // Regenerating and refreshing after each brace makes it show in the view
                        // before the next brace or pick.
                        DocumentRefreshUtils.RegenerateWithRefreshActiveView(uiDoc);

                        // Without a new brace and point there is nothing to chain from, so the
                        // loop stops.
                        if (addedBrace == null || addedStud == null)
                            break;

                        // The new brace and its point become the start of the next brace; this
                        // chaining is what continuous mode relies on.
                        studOrPlate = addedBrace;
                        studPoint = addedStud;

                        // In single mode the chained start is replaced by a new pick, which is
                        // limited to studs of the same frame.
                        if (!continious)
                        {
                            studOrPlate = StudSelectionManager.GetSingleStud(uiDoc, selectedFrame, out studPoint);
                            if (studOrPlate == null)
                                break;
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            // Reached after the loop, after no pick, or after an exception. Only the arc and
            // missing-layer cases return Cancelled.
            return Result.Succeeded;
        }

        /// <summary>
        /// Prompts the user to modify a brace.
        /// </summary>
        /// <param name="uiDoc">The UI document.</param>
        /// <param name="progressCaption">The caption for the progress dialog.</param>
        /// <returns>The result of the operation.</returns>
        public static Result PromptToModifyBrace(UIDocument uiDoc, string progressCaption)
        {
            // Stays Succeeded unless the missing-layer check or ModifyBrace returns something
            // else.
            Result result = Result.Succeeded;

            try
            {
                // The global beam-type cache is rebuilt from this document before the dialog in
                // ModifyBrace reads it.
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document);
                FamilyInstance selectedBrace;

                // BraceSelectionFilter limits the pick to braces. The out parameter returns the
                // picked brace along with its frame.
                WallAndFrames selectedFrame = WallStudSelectionManager.GetSingleFrameFromStud(
                    uiDoc,
                    out selectedBrace,
                    FramingLocalizationUtils.GetString("messageSelectBrace"), new BraceSelectionFilter(), true);

                SelectionUtils.ClearSelection(uiDoc);

                // If no brace was picked, or the frame has no frames, the method returns Succeeded
                // without changing anything.
                if (selectedBrace != null)
                {
                    if (selectedFrame?.FrameHost != null && selectedFrame.Frames != null && selectedFrame.Frames.Count > 0)
                    {
                        if (selectedFrame.Frames[0].LayerInfo.MainLayer == null)
                        {
                            FrameActionUtils.FrameHostStructureChanged(selectedFrame.FrameHost);
                            return Result.Cancelled;
                        }

                        // ModifyBrace shows the dialog and applies it. Its result, including
                        // Cancelled, is passed back unchanged.
                        return ModifyBrace(selectedFrame, selectedBrace, GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_STATE.FRAME_HOST_TYPE, progressCaption);
                    }
                }
            }
            catch
            {
                // ignored
            }

            return result;
        }

        /// <summary>
        /// Prompts the user to modify a brace or additional member.
        /// </summary>
        /// <param name="uiDoc">The UI document.</param>
        /// <param name="progressCaption">The caption for the progress dialog.</param>
        /// <param name="captions">The captions for the modify additional members dialog.</param>
        /// <returns>The result of the operation.</returns>
        public static Result PromptToModifyBraceOrAdditionalMember(UIDocument uiDoc, string progressCaption, MultiHostMiscServices.ModifyAdditionalCaptions captions)
        {
            Result result = Result.Succeeded;

            // The two filters are joined with a logical OR, so one prompt accepts either a brace
            // or a horizontal additional member.
            ISelectionFilter braceSelectionFilter = new BraceSelectionFilter();
            ISelectionFilter additionalElementSelectionFilter = new StudInAdditionalSelectionFilter(new StudSelectionFilter(), false, AdditionalElement.AdditionalElementType.Horizontal, true);
            ISelectionFilter finalFilter = new LogicalOrSelectionFilter(braceSelectionFilter, additionalElementSelectionFilter);

            List<FamilyInstance> selectedInstances = SelectionUtils.GetSelectedFamilyInstancesOrPrompt(uiDoc, finalFilter,
                Localization.GetString("cModifyBraceOrAdditionalMember"));
            // Only the first matching instance is used. The selection is narrowed to that instance
            // before the follow-up calls pick their element.
            if (selectedInstances.Count > 0)
            {
                uiDoc.Selection.SetElementIds(new[] { selectedInstances.FirstOrDefault().Id });

                // The brace test must come first: the OR filter also accepts braces, so a brace
                // would otherwise go down the additional-member path. This branch always returns
                // Succeeded, whatever PromptToModifyBrace returns.
                if (braceSelectionFilter.AllowElement(selectedInstances.FirstOrDefault()))
                {
                    PromptToModifyBrace(uiDoc, progressCaption);
                    return result;
                }

                // An element that gets here passed the OR filter but is not a brace, so it is a
                // horizontal additional member.
                if (finalFilter.AllowElement(selectedInstances.FirstOrDefault()))
                {
                    GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document);
                    // Resolves the stud inside the additional member and, through the out
                    // parameter, the frame that owns it.
                    WallAndFrames selectedFrame;
                    FamilyInstance selectedStud =
                        StudSelectionManager.GetSingleStudInAdditionalAndFrame(uiDoc, out selectedFrame);

                    SelectionUtils.ClearSelection(uiDoc);

                    if (selectedStud != null)
                    {
                        if (selectedFrame?.FrameHost != null && selectedFrame.Frames != null && selectedFrame.Frames.Count > 0)
                        {
                            if (selectedFrame.Frames[0].LayerInfo.MainLayer == null)
                            {
                                FrameActionUtils.FrameHostStructureChanged(selectedFrame.FrameHost);
                                return Result.Cancelled;
                            }

                            // Edits the additional member through its own dialog flow. It uses the
                            // refreshed beam cache and the global host type.
                            return AdditionalHorizontalElementModify.PromptToAdditionalElement(selectedFrame, selectedStud, captions, GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_STATE.FRAME_HOST_TYPE);
                        }
                    }
                }
            }

            // Failed is returned when nothing matched, or when the stud or its frame could not be
            // resolved.
            return Result.Failed;
        }

        /// <summary>
        /// modfiy selected brace with GUI
        /// </summary>
        /// <param name="selectedFrame"></param>
        /// <param name="selectedBrace"></param>
        /// <param name="beamCache"></param>
        /// <param name="frameHostType"></param>
        /// <returns></returns>
        public static Result ModifyBrace(
            WallAndFrames selectedFrame,
            Element selectedBrace,
            BeamTypesCahce beamCache, FrameHostType frameHostType, string progressCaption
        )
        {
            try
            {
                // Without a BracingManager on the first frame there is nothing to edit, so the
                // method returns Succeeded unchanged.
                if (selectedFrame != null && selectedFrame.Frames != null && selectedFrame.Frames.Count > 0 &&
                    selectedFrame.Frames[0].BracingManager != null)
                {
                    Document doc = selectedBrace.Document;

                    // The UniqueId finds the segment here. DeleteBrace later uses it again to drop
                    // every brace entry that holds this beam.
                    string braceUid = selectedBrace.UniqueId;

                    // Null when the manager does not track this beam; no dialog is shown then.
                    DiagonalFrameSegment braceSegment = selectedFrame.Frames[0].BracingManager.GetBraceByBeamUid(braceUid);

                    if (braceSegment != null)
                    {
                        // The updater is fetched before the dialog, and its MainLayer is used when
                        // persisting the frame after OK.
                        var updater = FramingUpdater.GetUpdaterForFrame(selectedFrame.FrameHost, selectedFrame.Frames[0]);

                        MainWindow form = new MainWindow(frameHostType);

                        // The dialog is filled with the segment's current settings for this frame
                        // and with the beam cache. The numeric argument is passed as given.
                        form.Init(braceSegment.GetBraceSettings(selectedFrame.Frames[0]), selectedFrame.Frames[0], doc, 787, beamCache);
                        
                        form.SetTitle(progressCaption, doc, selectedFrame.Frames[0]);

                        // The configuration grid and border are hidden, and the height is set for
                        // the smaller layout.
                        form.configGrid.Visibility = Visibility.Collapsed;
                        form.configBorder.Visibility = Visibility.Collapsed;
                        form.Height = 580;

                        // Window placement is tied to its own settings file, so this dialog keeps
                        // its size and position apart from other uses of MainWindow.
                        LanmeNo.Common.UI.ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(form, "ModifyBraceWindowSettings.xml", true);
                        

                        form.ShowDialog();
                        // Closing the dialog without OK (false or no result) leads to the
                        // Cancelled return below.
                        if (form.DialogResult.HasValue)
                        {
                            if (form.DialogResult.Value)
                            {
                                try
                                {
                                    Progress.Show(progressCaption);
                                    Progress.ShowCancelButton();
                                    Progress.SetComment(FramingLocalizationUtils.GetString("messageUpdatingBracing"));

                                    // Writes the edited settings back into the segment for this
                                    // frame, so the persist and update steps below use them.
                                    braceSegment.SetBraceSettings(selectedFrame.Frames[0]);


                                    // Stores the frame's data on the host through the updater's
                                    // main layer, so the new settings are saved before the brace
                                    // is rebuilt.
                                    selectedFrame.Frames[0].PersistOn(selectedFrame.FrameHost, updater.MainLayer);

                                    WallFramingManager manager = WallFramingManager.GetFrameManager(selectedFrame.FrameHost, selectedFrame.Frames[0]);
                                    bool deleteBrace;
                                    // A true result ends the command as Cancelled. deleteBrace
                                    // reports that the segment should be removed instead of
                                    // rebuilt.
                                    if (new BraceUpdater(manager).UpdateBraceSegment(braceSegment, selectedFrame.Frames[0], FrameBoxes.GetOpeningBoxesNoHeightWidth(manager), out deleteBrace))
                                        return Result.Cancelled;
                                    if (deleteBrace)
                                    {
                                        DeleteBrace(braceSegment, doc, braceUid, selectedFrame.Frames[0]);
                                    }
                                    else
                                    {
                                        // For a kept brace, the slope, formula parameters and mark
                                        // are set first. The segment is then updated a second
                                        // time, and that call's result and deleteBrace are
                                        // ignored.
                                        SlopeAngleCalculator.SetSlopeWithGround(manager, doc);

                                        BeamAutoParameterFiller.AutoCalculateFormulasIfNeeded(
                                            selectedBrace as FamilyInstance,
                                            selectedFrame.Frames[0].CommonWallFrameInfo.StartToEndDirection.GetXYZ(), selectedFrame.Frames[0], doc);

                                        // Set mark...
                                        FrameMarker.GetFrameMarker(selectedFrame.Frames[0], selectedFrame.FrameHost).SetFramingMark(selectedBrace, StudType.BracingStud);

                                        new BraceUpdater(manager).UpdateBraceSegment(braceSegment, selectedFrame.Frames[0], FrameBoxes.GetOpeningBoxesNoHeightWidth(manager), out deleteBrace);
                                    }

                                    // A full frame update runs only when neither short-update flag
                                    // is set and the brace is not a corner brace. If UpdateFrame
                                    // returns true, the command returns Cancelled.
                                    if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible && 
                                        !braceSegment.BracingSettings.IsCornerBrace &&
                                        !GLOBAL_SETTINGS.BraceOperationsAlwaysForceShortUpdate &&
                                        FramingUpdater.GetUpdaterForFrame(selectedFrame.FrameHost, selectedFrame.Frames[0]).UpdateFrame(selectedFrame.Frames[0], true))
                                        return Result.Cancelled;
                                }
                                catch
                                {
                                    // ignored
                                }

                                // Errors in the apply steps are swallowed, and the edit still
                                // reports Succeeded.
                                return Result.Succeeded;
                            }
                        }

                        return Result.Cancelled;
                    }
                }
            }
            catch
            {
                // ignored
            }
            finally
            {
                // Runs on every path, early returns included, so a progress window shown during
                // apply is always closed.
                if (Progress.IsShown)
                    Progress.Hide(true);
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// First deletes the segment's beams from the document. Then every brace entry whose
        /// profile curve's beam manager holds the uid is removed; entries without a curve or
        /// manager count as no match and stay.
        /// </summary>
        private static void DeleteBrace(DiagonalFrameSegment braceSegment, Document doc, string braceUid, TotalFrame frame)
        {
            braceSegment.RemoveAllBeams(doc);

            frame.BracingManager.Braces.RemoveAll(x => (x.ProfileCurve?.FramingBeamsMngr?.IsBeamPresent(braceUid) ?? false));
            
        }

        /// <summary>
        /// With a custom list, the given pairs are processed without prompting. Without one, the
        /// user is prompted again after each round until the selection contains no valid brace.
        /// </summary>
        public static Result PromptToDeleteBrace(
            UIDocument uiDoc,
            List<WallStudSelectionManager.FrameHostAndStudsWithFrame> customHostsAndStudsWithFrames = null)
        {
            Result result = Result.Succeeded;

            try
            {
                BraceSelectionFilter filter = new BraceSelectionFilter();
                List<WallStudSelectionManager.FrameHostAndStudsWithFrame> hostsAndStudsWithFrames =
                    customHostsAndStudsWithFrames ??
                    WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc, filter,
                                FramingLocalizationUtils.GetString("messageSelectBrace"), null, false, true);

                SelectionUtils.ClearSelection(uiDoc);

                // Repeats while any listed element is still a valid brace. Deleted beams stop
                // being valid objects, so deleting them is what ends the loop.
                while (hostsAndStudsWithFrames.SelectMany(x =>
                           x.StudsInFrames.SelectMany(y => y.Item1.Where(z => z.IsValidObject && filter.AllowElement(z)))).Any())
                {
                    foreach (WallStudSelectionManager.FrameHostAndStudsWithFrame hostAndStudsWithFrame in hostsAndStudsWithFrames)
                    {
                        foreach (var studsInFrame in hostAndStudsWithFrame.StudsInFrames)
                        {
                            List<FamilyInstance> studInstances = studsInFrame.Item1;

                            foreach (FamilyInstance studInstance in studInstances)
                            {
                                // IsValidObject skips elements already removed earlier in this
                                // pass, such as another beam of a segment that was just deleted.
                                if (studInstance.IsValidObject && filter.AllowElement(studInstance))
                                {
                                    string braceUid = studInstance.UniqueId;
                                    TotalFrame frame = studsInFrame.Item2;
                                    // Each element's own frame is searched for its segment. If
                                    // none is found, the element is left alone.
                                    DiagonalFrameSegment braceSegment =
                                        frame.BracingManager.GetBraceByBeamUid(braceUid);
                                    if (braceSegment != null)
                                    {
                                        DeleteBrace(braceSegment, uiDoc.Document, braceUid, frame);

                                        // Each deletion is followed by a full frame update unless
                                        // a short-update flag is set. A true result stops the
                                        // remaining deletions and returns Cancelled.
                                        if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible &&
                                            !GLOBAL_SETTINGS.BraceOperationsAlwaysForceShortUpdate &&
                                            FramingUpdater.GetUpdaterForFrame(hostAndStudsWithFrame.FrameHost,
                                                    frame)
                                                .UpdateFrame(frame, true))
                                            return Result.Cancelled;
                                    }
                                }
                            }
                        }
                    }

                    // Only the prompting mode selects again; the custom list is not rebuilt and is
                    // processed in a single pass.
                    if (customHostsAndStudsWithFrames == null)
                    {
                        hostsAndStudsWithFrames = WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc, new BraceSelectionFilter(),
                            FramingLocalizationUtils.GetString("messageSelectBrace"), null, false, false);
                        SelectionUtils.ClearSelection(uiDoc);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch
            {
                // ignored
            }

            return result;
        }

        /// <summary>
        /// Prompts the user to add a corner brace.
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <param name="braceSide"></param>
        /// <returns></returns>
        public static Result PromptToAddCornerBrace(UIDocument uiDoc, BraceAddPossiton braceSide)
        {
            // A corner brace is added from a single pick, not continuously.
            return AddBracingBetweenStudsWithSearch(uiDoc, false, braceSide, true);
        }
    }
}
