/*
 * Runs the two commands that let a user pick one beam of a bracing group in a framed wall, and
 * then either edit that group in a dialog or delete it outright. Both commands use the same pick
 * step, which returns the host and its frames. Both then find the group that owns the picked beam
 * by its UniqueId. After either change the frame is persisted on its host for the main layer and,
 * unless the short-update setting is on, the whole frame is updated. Every path that does not
 * finish its work returns Cancelled, and so does any exception.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.FramingExtensions4D.Classes.Actions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.ElementUtils;
using LanmeNo.Common.UI;
using LanmeNo.ProgressBar;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.Modify
{
    public static class BraceGroupModifyer
    {
        /// <summary>
        /// Picks a brace group beam, shows the dialog for that group, and either deletes the group
        /// or rebuilds its diagonals and noggings from the edited settings. It returns Succeeded
        /// only after the change has been persisted and no full frame update has reported true.
        /// </summary>
        public static Result PromtToModifyBraceGroup(
            UIDocument uiDoc,
            BeamTypesCahce beamCache,
            string caption)
        {
            try
            {
                var wallAndFrames = PromtToSelectBraceGroup(uiDoc, out var selectedFamilyInstance);
                // Both the picked instance and a host with at least one frame are required. Only
                // the first frame is used afterwards.
                if (selectedFamilyInstance != null
                    && wallAndFrames is { FrameHost: { }, Frames: { Count: > 0 } })
                {
                    var frameHost = wallAndFrames.FrameHost;
                    var selectedFrame = wallAndFrames.Frames[0];

                    // With no main layer the host is flagged as structurally changed and nothing
                    // is edited.
                    if (selectedFrame.LayerInfo.MainLayer == null)
                    {
                        //no support for muli layer yet
                        FrameActionUtils.FrameHostStructureChanged(frameHost);
                        return Result.Cancelled;
                    }

                    // Looks up the group whose beams include the picked element's UniqueId. A null
                    // result means the picked beam belongs to no group of this frame, and the
                    // command falls through to Cancelled.
                    selectedFrame.FindBracingGroupSegmentByBeamUid(selectedFamilyInstance.UniqueId, out var braceGroupSegmentByUid);

                    if (braceGroupSegmentByUid != null)
                    {
                        var mainWindow = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);

                        var document = uiDoc.Document;

                        // The dialog is bound to this same group object, and the settings read
                        // after it closes are taken from that object's Settings.
                        mainWindow.Init(braceGroupSegmentByUid, selectedFrame, document, 88, beamCache, FormShowReason.ModifyInstanceConfiguration);



                        mainWindow.SetTitle(caption, document, selectedFrame);
                        
                        // Collapsing the configuration grid and its border leaves only the
                        // instance part of the window visible.
                        mainWindow.configGrid.Visibility = System.Windows.Visibility.Collapsed;
                        mainWindow.configBorder.Visibility = System.Windows.Visibility.Collapsed;

                        mainWindow.Width = 690;
                        mainWindow.Height = 700;

                        mainWindow.BindWindowSettingsToFile("BraceGroupWindowSettings.xml");

                        mainWindow.ShowDialog();
                        // A closed dialog without a true result changes nothing and ends in
                        // Cancelled.
                        if (mainWindow.DialogResult.HasValue)
                        {
                            if (mainWindow.DialogResult.Value)
                            {
                                // The finally block hides the progress window on every return
                                // inside this try, including the cancel returns.
                                try
                                {
                                    Progress.Show(caption, true, false);
                                    Progress.ShowCancelButton();
                                    // A group that no longer validates against the document is
                                    // removed the same way as one the user marked for deletion.
                                    if (!braceGroupSegmentByUid.IsValid(document) || braceGroupSegmentByUid.Settings.DeleteGroup)
                                    {
                                        braceGroupSegmentByUid.RemoveAllBeams(document);
                                        selectedFrame.BracingGroupManager.Groups.Remove(braceGroupSegmentByUid);
                                    }
                                    else
                                    {
                                        // All three symbols are resolved for the current layer
                                        // width. The bridging symbol stays null when noggings are
                                        // switched off and is passed to CreateUpdate as null.
                                        var diagonalSymbol =
                                            braceGroupSegmentByUid.Settings.GetFramingSymbol(document, selectedFrame.LayerInfo.GetCurrentLayerWidth());
                                        FamilySymbol bridgingSymbol = null;
                                        if (braceGroupSegmentByUid.Settings.AddBridgingNogging)
                                        {
                                            bridgingSymbol = braceGroupSegmentByUid.Settings.HorizontalType
                                                .GetFramingSymbol(document, selectedFrame.LayerInfo.GetCurrentLayerWidth());
                                        }
                                        var studSymbol = selectedFrame.GetDefaultFrameInfo().DefaultVerticalStudsInfo
                                            .GetDefaultSymbol(document, selectedFrame.LayerInfo.GetCurrentLayerWidth());

                                        // This cancel check runs before any beam is created or
                                        // changed in this branch.
                                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                                        {
                                            return Result.Cancelled;
                                        }

                                        // The order matters. The group info is refreshed first,
                                        // then beams are created or updated from it, then they are
                                        // cut, and only then are marks assigned to the finished
                                        // beams.
                                        var updater = new BraceGroupUpdater(selectedFrame, frameHost, studSymbol);
                                        updater.UpdateBraceGroupInfoFromNeededGroup(braceGroupSegmentByUid);
                                        updater.CreateUpdate(braceGroupSegmentByUid, diagonalSymbol, bridgingSymbol);

                                        updater.CutBraceGroup(braceGroupSegmentByUid);

                                        FrameMarker.GetFrameMarker(selectedFrame, frameHost).SetBraceGroupsMarks(selectedFrame);
                                        // A cancel here returns after the beams were changed but
                                        // before the frame is persisted.
                                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                                        {
                                            return Result.Cancelled;
                                        }
                                        // Regenerating first makes the document reflect the newly
                                        // created beams before their formulas are filled for both
                                        // ends.
                                        DocumentRefreshUtils.RegenerateDocument(document);
                                        
                                        BeamAutoParameterFiller.AutoCalculateFormulas(document, selectedFrame, braceGroupSegmentByUid.GetAllBeams(document),
                                            selectedFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), CalculateFormulasForEnds.Both);
                                    }

                                    //People forgot save on modif
                                    selectedFrame.PersistOn(frameHost, selectedFrame.LayerInfo.MainLayer);

                                    // With the short-update setting on, the updater is never
                                    // created because of short-circuit evaluation. Otherwise a
                                    // true result from UpdateFrame turns the command result into
                                    // Cancelled.
                                    if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible && FramingUpdater.GetUpdaterForFrame(wallAndFrames.FrameHost, wallAndFrames.Frames[0]).UpdateFrame(wallAndFrames.Frames[0]))
                                    {
                                        return Result.Cancelled;
                                    }

                                    return Result.Succeeded;
                                }
                                finally
                                {
                                    if (Progress.IsShown)
                                    {
                                        Progress.Hide(true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            // Reached when the pick, lookup or dialog does not lead to a change, or after any
            // exception.
            return Result.Cancelled;
        }

        /// <summary>
        /// Shared pick step. It returns the host and frames found for the picked element and hands
        /// the element itself back through the out parameter.
        /// </summary>
        private static WallAndFrames PromtToSelectBraceGroup(
            UIDocument uiDoc, out FamilyInstance selectedBraceGroupItem)
        {
            WallAndFrames framingInfos = null;

            // The brace group filter wraps the stud filter, so only elements accepted by both can
            // be picked.
            var selectionFilter = new BraceGroupElementSelectionFilter(new StudSelectionFilter());
            selectedBraceGroupItem = StudSelectionManager.GetSingleStud(uiDoc, out framingInfos,
                selectionFilter,
                FramingLocalizationUtils.GetString("messageSelectBraceGroup", ""));

            // Clearing the selection after the pick keeps the picked beam from staying selected
            // while the model is changed.
            SelectionUtils.ClearSelection(uiDoc);

            return framingInfos;
        }

        /// <summary>
        /// Deletes the group that owns the picked beam without a dialog or progress window. It
        /// follows the same persist and full-update rule as the modify command.
        /// </summary>
        public static Result PromptToDelete(
            UIDocument uiDoc)
        {
            try
            {
                var wallAndFrames = PromtToSelectBraceGroup(uiDoc, out var selectedFamilyInstance);
                if (selectedFamilyInstance != null
                    && wallAndFrames is { FrameHost: { }, Frames: { Count: > 0 } })
                {
                    var frameHost = wallAndFrames.FrameHost;
                    var selectedFrame = wallAndFrames.Frames[0];

                    Document doc = uiDoc.Document;

                    selectedFrame.FindBracingGroupSegmentByBeamUid(selectedFamilyInstance.UniqueId, out var braceGroupSegmentByUid);
                    if (braceGroupSegmentByUid != null)
                    {
                        // Beams are removed from the document while the group is still available
                        // to list them, and only then is the group dropped from the manager.
                        braceGroupSegmentByUid.RemoveAllBeams(doc);
                        selectedFrame.BracingGroupManager.Groups.Remove(braceGroupSegmentByUid);
                        selectedFrame.PersistOn(frameHost, selectedFrame.LayerInfo.MainLayer);
                        if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible && FramingUpdater.GetUpdaterForFrame(frameHost, selectedFrame).UpdateFrame(selectedFrame))
                        {
                            return Result.Cancelled;
                        }

                        return Result.Succeeded;
                    }
                }
            }
            catch { }
            return Result.Cancelled;
        }
    }
}
