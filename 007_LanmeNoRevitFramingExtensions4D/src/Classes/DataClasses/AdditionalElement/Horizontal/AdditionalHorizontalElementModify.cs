/*
 * Edits an additional framing element that the user picked through one of its studs, then rebuilds
 * the framing it affects. The element is looked up in the first frame of the selection, and each
 * kind takes its own path: horizontal groups, vertical and support studs, vertical blocks, and end
 * segments when nothing else matches. After a modify dialog is confirmed, the frame data is
 * persisted on the host and the beams are regenerated. When UseShortUpdateWerePossible is set and
 * no stud splitting is involved, only the edited group is rebuilt; otherwise
 * FramingUpdater.UpdateFrame rebuilds the whole frame. Progress is hidden in finally blocks, and
 * any exception becomes Result.Failed.
 */
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using static LanmeNo.Revit.FramingExtensions4D.GLOBAL_SETTINGS;
using Vertical = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal
{

    public static class AdditionalHorizontalElementModify
    {

        /// <summary>
        /// Returns Succeeded when nothing is found or the edit completes. It returns Cancelled when
        /// the dialog is closed without confirming, when the user stops the progress, or when
        /// UpdateFrame returns true. It returns Failed if anything throws.
        /// </summary>
        public static Result PromptToAdditionalElement(WallAndFrames selectedFrame, Element selectedStud, MultiHostMiscServices.ModifyAdditionalCaptions captions, BeamTypesCahce beamCache, FrameHostType frameHostType)
        {
            try
            {

                // With no frames or no CommonWallFrameInfo, the method does nothing and falls
                // through to Succeeded.
                if (selectedFrame != null && selectedFrame.Frames != null && selectedFrame.Frames.Count > 0 &&
                    selectedFrame.Frames[0].CommonWallFrameInfo != null)
                {
                    AdditionalElementType additionalElementType;
                    // This is the default caption; the element-specific branches below replace it.
                    string caption = Localization.GetString("cChageAdditionalElements");
                    Document _doc = selectedStud.Document;
                    var uid = selectedStud.UniqueId;
                    AdditionalElementCreateData hor = null;
                    Vertical.AdditionalVerticalCreateData vert = null;


                    // The lookup returns an untyped object, so its kind is found by the type
                    // checks below. The out parameter is passed on to the vertical dialog Init.
                    object addObject = selectedFrame.Frames[0].FindAdditionalElementByStud(uid, out additionalElementType);
                    if (addObject is AdditionalElementCreateData)
                    {
                        hor = addObject as AdditionalElementCreateData;
                        // The element is swapped for the group's main element, so the dialog and
                        // the later update work on the whole group rather than on the clicked
                        // member.
                        hor = AdditionalHorizontalGroupUpdater.GetMainGroupElementAdditionHorizontal(hor, selectedFrame.Frames[0]);
                        caption = captions.ModifyAdditionalHorizontal;
                    }
                    else if (addObject is Vertical.AdditionalVerticalCreateData)
                    {
                        vert = addObject as Vertical.AdditionalVerticalCreateData;
                        caption = captions.ModifyAdditionalStud;
                        // Ungrouped vertical elements are edited as they are. For a group, the
                        // member with the lowest NumberInGroup is edited. For example, members
                        // numbered 3, 1 and 2 resolve to member 1.
                        if (!string.IsNullOrWhiteSpace(vert.GroupUid))
                        {
                            var addElementList = selectedFrame.Frames[0].AdditionalElementsManager.Vertical
                            .FindAll(x => x.GroupUid == vert.GroupUid);
                            if (addElementList.Count > 1)
                            {
                                var minNumber = addElementList.Min(x => x.NumberInGroup);
                                vert = addElementList.Find(x => x.NumberInGroup == minNumber);
                            }
                            else
                            {
                                // With at most one plain vertical member, the group is looked up
                                // among the support studs instead. The lowest number is chosen
                                // only when there are two or more, but one match is enough to
                                // switch the caption.
                                var supportStudList = selectedFrame.Frames[0].AdditionalElementsManager.VerticalSupportStuds
                                   .FindAll(x => x.GroupUid == vert.GroupUid);
                                if (supportStudList.Count > 1)
                                {
                                    var minNumber = supportStudList.Min(x => x.NumberInGroup);
                                    vert = supportStudList.Find(x => x.NumberInGroup == minNumber);
                                }
                                if (supportStudList.Any())
                                {
                                    caption = captions.ModifyAdditionalSupportStud;
                                }
                            }
                        }
                    }
                    else if (addObject is AdditionalVerticalBlock.AdditionalVerticalBlock)
                    {
                        // Vertical blocks are handled entirely by their own service and return
                        // here. A true result from Modify maps to Cancelled and false to
                        // Succeeded, so the shared dialog below is never reached for them.
                        if (AdditionalVerticalBlockServices.Modify(addObject as AdditionalVerticalBlock.AdditionalVerticalBlock, selectedFrame, beamCache, _doc, Localization.GetString("cChageVerticalBlockElements")))
                        {
                            return Result.Cancelled;
                        }
                        return Result.Succeeded;

                    }


                    if (addObject != null)
                    {
                        // This is set from Progress termination or from the UpdateFrame result,
                        // and it turns a confirmed edit into Cancelled.
                        bool updateCuttedBeamsFailed = false;
                        // The updater is obtained before the dialog opens and is reused afterwards
                        // for persisting (MainLayer) and for rebuilding.
                        FramingUpdater u = FramingUpdater.GetUpdaterForFrame(selectedFrame.FrameHost, selectedFrame.Frames[0]);
                        Forms.MainWindow form = new Forms.MainWindow(frameHostType);
                        if (hor != null)
                        {
                            form.Init(hor, selectedFrame.Frames[0], _doc, 99, beamCache, FormShowReason.ModifyInstanceConfiguration);
                        }
                        else
                        {
                            form.Init(vert, selectedFrame.Frames[0], _doc, 999, beamCache, true, additionalElementType, true);
                        }
                        // Both dialog kinds share one title call, using the caption chosen above.
                        form.SetTitle(caption, _doc, selectedFrame.Frames[0],null);

                        // The splitting state is captured before the dialog can change
                        // SplitCrossedStuds. If the group split studs before, or any splitting
                        // exists in the frame, the short update is ruled out even if the edit
                        // turns splitting off.
                        bool verticalSplittingHappaned = VerticalFreeNoggingsFromHorSplitter.HasSplitingHorizontals(selectedFrame.Frames[0]) || selectedFrame.Frames[0].SplitsOfFrame.StudSplits.Splits.Any();
                        bool horAdditionalIsSplitingStudsPriorToModify = (hor != null && hor.SplitCrossedStuds) || verticalSplittingHappaned;
                        if (hor != null)
                        {
                            // The dialog receives a callback that repeats the same Init call as
                            // above.
                            form.ShowDialogModifyAdditional(() => form.Init(hor, selectedFrame.Frames[0], _doc, 99, beamCache, FormShowReason.ModifyInstanceConfiguration));
                        }
                        else
                        {
                            form.ShowDialogModifySupportStud(() => form.Init(vert, selectedFrame.Frames[0], _doc, 999, beamCache, true, additionalElementType, true));
                        }
                        // A null DialogResult and a false one both end in Cancelled without
                        // touching the frame.
                        if (form.DialogResult != null)
                        {

                            if (form.DialogResult.Value == true)
                            {
                                // The edited data is written onto the host before the beams are
                                // regenerated.
                                selectedFrame.Frames[0].PersistOn(selectedFrame.FrameHost, u.MainLayer);
                                if (hor != null)
                                {
                                    try
                                    {

                                        UpdateSingleHorAdditionalGroup(u, hor, selectedFrame.Frames[0], selectedFrame.FrameHost, horAdditionalIsSplitingStudsPriorToModify);
                                        // The group counts as failed only when the progress window
                                        // is still shown and the user terminated it.
                                        updateCuttedBeamsFailed = Progress.IsShown && Progress.WasTerminatedByUser;
                                    }
                                    finally
                                    {

                                        // The progress window is hidden even when the update
                                        // throws. The exception then reaches the outer catch and
                                        // the method returns Failed.
                                        if (Progress.IsShown)
                                        {
                                            Progress.Hide();
                                        }
                                    }
                                }

                                else if (vert != null)
                                {
                                    try
                                    {
                                        // This is the short path: only the edited vertical element
                                        // is rebuilt, not the whole frame.
                                        if (UseShortUpdateWerePossible)
                                        {

                                            FramingUpdater.StartProgress();

                                            Progress.SetComment(Localization.GetString("messageUpdatingAdditionalElements"));
                                            // u.Init(frame) runs before the updaters below, which
                                            // read u._frameManager and the opening boxes from it.
                                            u.Init(selectedFrame.Frames[0]);
                                            // Support-stud elements go through the group updater.
                                            // Every other vertical element goes through
                                            // AdditionalStudUpdater.
                                            if (vert is Vertical.AdditionalVerticalAdditionalStudCreateData)
                                            {

                                                var supportStudUpdater = new AdditionalVerticalSupportStudGroupUpdater(u);
                                                supportStudUpdater.UpdateSingleAdditionalVerticalSupportStudAdditionalElement(vert as Vertical.AdditionalVerticalAdditionalStudCreateData, FrameBoxes.GetOpeningBoxesNoHeightWidth(u._frameManager), u.GetOpeningBoxesFromElements());
                                            }
                                            else
                                            {
                                                var updater = new AdditionalStudUpdater(u._frameManager.FrameHost.Document);
                                                updater.UpdateSingleAdditionalVerticalAdditionalElement(u, vert, selectedFrame.Frames[0], u._frameManager, FrameBoxes.GetOpeningBoxesNoHeightWidth(u._frameManager), u.GetOpeningBoxesFromElements());
                                            }

                                            // When CreatedSegment is null, no beams are adjusted.
                                            var beams = vert.CreatedSegment?.GetAllBeams(_doc);
                                            beams?.ForEach(x => BeamCreator.SetCurentLayerWidth(x, selectedFrame.Frames[0].GetCurrentLayerWidth()));
                                            // The frame is persisted a second time so that the
                                            // rebuilt element's state is stored on the host as
                                            // well.
                                            selectedFrame.Frames[0].PersistOn(selectedFrame.FrameHost, u.MainLayer);
                                            updateCuttedBeamsFailed = Progress.IsShown && Progress.WasTerminatedByUser;
                                        }
                                        else
                                        {
                                            // This is the full rebuild; its boolean result is used
                                            // directly as the failure flag.
                                            updateCuttedBeamsFailed = u.UpdateFrame(selectedFrame.Frames[0]);
                                        }
                                    }
                                    finally
                                    {
                                        if (Progress.IsShown)
                                        {
                                            Progress.Hide();
                                        }
                                    }

                                }
                                else
                                {
                                    // This is reached only when the found object is neither
                                    // horizontal nor vertical data; the whole frame is then
                                    // updated.
                                    updateCuttedBeamsFailed = u.UpdateFrame(selectedFrame.Frames[0]);
                                }

                                if (updateCuttedBeamsFailed)
                                {
                                    return Result.Cancelled;
                                }
                            }
                            else
                            {
                                return Result.Cancelled;
                            }
                        }
                        else
                        {
                            return Result.Cancelled;
                        }

                    }
                    else
                    {
                        // The stud is not part of an additional element, so the method tries the
                        // frame's end segments next. The out count is not used here.
                        int numbersThatNeedToUpdateInGroup;
                        EndFrameSegment end = selectedFrame.Frames[0].FindEndSegmentByStud(uid, out numbersThatNeedToUpdateInGroup);
                        // When the stud belongs to no end segment either, nothing is shown and the
                        // method returns Succeeded.
                        if (end != null)
                        {
                            FramingUpdater u = FramingUpdater.GetUpdaterForFrame(selectedFrame.FrameHost, selectedFrame.Frames[0]);
                            Forms.MainWindow form = new Forms.MainWindow(frameHostType);
                            // The end-segment dialog is widened, and its configuration grid and
                            // border are collapsed before it is shown modally.
                            form.Init(end, selectedFrame.Frames[0], _doc, 4, beamCache);
                            form.Width = 1065;
                            form.configGrid.Visibility = System.Windows.Visibility.Collapsed;
                            form.configBorder.Visibility = System.Windows.Visibility.Collapsed;
                            form.ShowDialog();
                            if (form.DialogResult != null)
                            {
                                if (form.DialogResult.Value == true)
                                {
                                    selectedFrame.Frames[0].PersistOn(selectedFrame.FrameHost, u.MainLayer);
                                    // A true result from UpdateFrame is treated as failure and
                                    // returns Cancelled after the data was already persisted.
                                    if (u.UpdateFrame(selectedFrame.Frames[0]))
                                    {
                                        return Result.Cancelled;
                                    }
                                }
                                else
                                {
                                    return Result.Cancelled;
                                }
                            }
                            else
                            {
                                return Result.Cancelled;
                            }
                        }
                    }
                }
            }
            catch
            {
                // The catch swallows every exception without rolling anything back. Whatever was
                // persisted before the throw stays as it was.
                return Result.Failed;
            }
            return Result.Succeeded;
        }




        /// <summary>
        /// This overload picks between rebuilding one group and rebuilding the whole frame. For
        /// example, with SplitCrossedStuds false before the edit, no existing splits, and
        /// UseShortUpdateWerePossible true, only the group is rebuilt and its beams get the current
        /// layer width.
        /// </summary>
        public static void UpdateSingleHorAdditionalGroup(FramingUpdater framingUpdater, AdditionalElementCreateData hor, TotalFrame frame, FramingHost frameHost,
            bool horAdditionalIsSplittingStudsPriorToModify)
        {
            if (!horAdditionalIsSplittingStudsPriorToModify && UseShortUpdateWerePossible)
            { // If additional splits any stud, short update isn't possible

                UpdateSingleHorAdditionalGroup(framingUpdater, hor, frame, frameHost);
                // The short update does not apply the layer width itself, so it is applied here to
                // every beam of the group.
                var beams = hor.GetAllBeams(frameHost.Document, true);
                beams.ForEach(x => BeamCreator.SetCurentLayerWidth(x, frame.GetCurrentLayerWidth()));
            }
            else
            {
                // The UpdateFrame result is not returned; callers read the Progress state instead
                // to detect termination.
                framingUpdater.UpdateFrame(frame);
            }
        }

        /// <summary>
        /// This rebuilds one horizontal group by its GroupUid inside its own progress session, then
        /// persists the frame. It hides the progress even when an exception is thrown.
        /// </summary>
        public static void UpdateSingleHorAdditionalGroup(FramingUpdater framingUpdater, AdditionalElementCreateData hor, TotalFrame frame, FramingHost frameHost)
        {


            try
            {
                FramingUpdater.StartProgress();

                Progress.SetComment(Localization.GetString("messageUpdatingAdditionalElements"));
                var horizontalUpdater = new AdditionalHorizontalGroupUpdater(framingUpdater);
                // The group is rebuilt from its GroupUid, using the opening boxes without height
                // and width taken from the frame manager.
                horizontalUpdater.UpdateSingleAdditionalHorizontalAdditionalElement(hor.GroupUid,
                    FrameBoxes.GetOpeningBoxesNoHeightWidth(framingUpdater._frameManager));
                // A group that splits crossed studs also affects the vertical free noggings. The
                // protection bounds are refreshed from the current openings and vertical blocks
                // first, so that the nogging rebuild sees them.
                if (hor.SplitCrossedStuds)
                {
                    var addBoxes = OrientedXyzBoxUtils.GetOpeningBoxes(framingUpdater._frameManager.Frame, framingUpdater._frameManager.FrameHost.Document, false, true);
                    framingUpdater._frameManager.ProtectionBounds.SetOpeningElementBoxes(addBoxes, null, null);
                    framingUpdater._frameManager.ProtectionBounds.SetVerticalBlockBoxes(frame, frameHost.Document);


                    var addVertical = new UpdateNoggingsProcessManager(framingUpdater);
                    // The second argument is passed as an empty list, so only the freshly computed
                    // opening boxes feed the nogging update.
                    addVertical.UpdateVerticalFreeNoggings(addBoxes, new List<OrientedBoundingBoxFromElements>());
                    var noggingMarker = framingUpdater.GetFrameMarker();
                    // The rebuilt vertical free noggings are marked as VerticalFreeNoggingStud,
                    // taking the frame's splits into account.
                    noggingMarker.SetFramingMark(frame.VerticalFreeNoggingManager, StudType.VerticalFreeNoggingStud, frame.SplitsOfFrame);
                }
                // The frame is persisted after the rebuild so that the regenerated state is stored
                // on the host with the updater's MainLayer.
                frame.PersistOn(frameHost, framingUpdater.MainLayer);


            }
            finally
            {
                // Like the caller, this hides the progress only when it is shown, so nested calls
                // do not hide it twice.
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
            }
        }

    }
}
