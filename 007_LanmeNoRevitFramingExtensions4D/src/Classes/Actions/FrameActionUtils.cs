/*
 * Decides, before a host is framed, what to do with frames it already carries.
 * PreProccessFrameHost reads the stored frames and returns Frame when the host has no frame info.
 * It returns ClearAndReFrame when the frames name another host's UniqueId, and Skip with a warning
 * when frames lack layer info. For a frame on the requested layer, the answer comes from a
 * remembered blanket action, from global resolutions, or from the dialog in
 * PromptToSelectAnswerFrame. The ref frameActionForAllConficts carries a "use for next conflicts"
 * answer from one call to the next, and the progress bar is hidden while any message is shown.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using MessageBoxEx = LanmeNo.CommonControls.UI.MessageBoxEx;
using Mui = Ac.Mui.Localization;
using LanmeNo.CommonControls.UI;
using Brite.Controls;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Actions
{
    public static class FrameActionUtils
    {
        /// <summary>
        /// layerFrames is set only when a frame for csl is found. With existing frames but
        /// prompUser false, or with no frame on that layer, the result is defaultFrameAction.
        /// </summary>
        public static FrameAction PreProccessFrameHost(FramingHost frameHost, CompoundStructureLayerInfo csl, out WallAndFrames layerFrames, ref FrameAction frameActionForAllConficts, bool prompUser = true, FrameAction defaultFrameAction = FrameAction.Frame)
        {
            layerFrames = null;
            try
            {
                // No stored frame info at all means a fresh host, so it is simply framed and
                // layerFrames stays null.
                if (!TotalFrameUtils.HasFrameInfo(frameHost))
                    return FrameAction.Frame;

                var wallAndFrame = new WallAndFrames(frameHost);
                var frames = TotalFrameUtils.GetTotalFramesFromElement(frameHost);
                wallAndFrame.Frames = frames;

                if (frames.Any())
                {
                    //When coping elements to new wall and revit does not throw exception on changing wallType structure
                    if (frames[0].CommonWallFrameInfo.WallUID != frameHost.UniqueId)
                        return FrameAction.ClearAndReFrame;

                    if (prompUser)
                    {
                        // WallType was changed and frames dont have LayerInfo
                        if (wallAndFrame.Frames.Any(x => x.LayerInfo.MainLayer == null))
                        {
                            // The progress window is hidden so the warning is visible, then shown
                            // again before returning Skip.
                            ProgressBar.Progress.Hide(false);
                            FrameHostStructureChanged(frameHost);
                            ProgressBar.Progress.Show(false);
                            return FrameAction.Skip;
                        }

                        var layerFrame = wallAndFrame.GetLayerFrame(frameHost.Document, csl);
                        if (layerFrame != null)
                        {
                            // The frame list is replaced with just the layer's frame, so the
                            // caller receives only that frame in layerFrames.
                            wallAndFrame.Frames = new List<TotalFrame>();
                            wallAndFrame.AddFrame(layerFrame);
                            layerFrames = wallAndFrame;

                            // Any value other than PromtToSelectAction is a blanket answer stored
                            // by an earlier call and is returned without asking.
                            if (frameActionForAllConficts != FrameAction.PromtToSelectAction)
                                return frameActionForAllConficts;

                            var frameAction = defaultFrameAction;

                            // Global resolutions take precedence over the dialog; on this path the
                            // ref blanket action is not updated.
                            if (GLOBAL_SETTINGS.ResolveFramingQuestions.HasResolutions())
                                return GLOBAL_SETTINGS.ResolveFramingQuestions.ResolveAlreadyFramed();

                            var result = PromptToSelectAnswerFrame(frameHost, out var useForNextConflicts);

                            // Button ids map to actions: "Delete" becomes DeleteAndReframe, not
                            // Delete. Any other string keeps defaultFrameAction.
                            switch (result)
                            {
                                case "Skip":
                                    frameAction = FrameAction.Skip;
                                    break;
                                case "Delete":
                                    frameAction = FrameAction.DeleteAndReframe;
                                    break;
                                case "Update":
                                    frameAction = FrameAction.Update;
                                    break;
                            }

                            // Storing the answer in the ref makes later calls return it at the
                            // blanket-action check, e.g. Skip chosen once skips every following
                            // conflict.
                            if (useForNextConflicts)
                                frameActionForAllConficts = frameAction;

                            return frameAction;
                        }
                    }
                }
                else
                {
                    // Frame info exists but holds no frames, so the stored entity is deleted and
                    // the default action is returned.
                    TotalFrameUtils.DeleteEntity(frameHost);
                }
            }
            catch (System.Exception ex)
            {
                ProgressBar.Progress.Hide(false);
                MessageBoxUtilities.ShowMessage1(ex.Message, MessageBoxIcon.Error, true, false);
                ProgressBar.Progress.Show(false);
                return FrameAction.Skip;
            }

            return defaultFrameAction;
        }

        public static void FrameHostStructureChanged(FramingHost frameHost)
        {
            MessageBoxUtilities.ShowMessage1(
                string.Format(FramingLocalizationUtils.GetString("globalMessageStructureOfFrameHostChanged"), frameHost.ParentHost.GetMark(), frameHost.ParentHost.Id, frameHost.ParentHost.GetHostObjectType().Name)
                , MessageBoxIcon.Warning, true, false);
        }

        /// <summary>
        /// Shows a three-button question (Delete, Update, Skip) with a "use for next conflicts"
        /// checkbox and returns the pressed button's id; a blank result, such as a closed dialog,
        /// becomes "Skip".
        /// </summary>
        public static string PromptToSelectAnswerFrame(FramingHost frameHost, out bool useForNextConflicts)
        {
            useForNextConflicts = false;

            var frameHostConflictMsg = FramingLocalizationUtils.GetString("globalMessageSelectFrameHost") + ":\n";
            frameHostConflictMsg += frameHost.DirectFrameHost.GetFamilyAndTypeName() + " , Id - " + frameHost.DirectFrameHost.Id.IntOrLong() + "\n\nis already framed.\n\nHow do You want to proceed?\n";

            var info = new MessageBoxExInfo
            {
                Text = frameHostConflictMsg,
                Title = ConfigAppDomain.GetComponentDisplayName(),
                Icon = MessageBoxExIcons.Question,
                Buttons = new List<MessageBoxExButton>()
                {
                    new MessageBoxExButton("Delete", "_Delete and Reframe"),
                    new MessageBoxExButton("Update", "_Update Frame"), 
                    new MessageBoxExButton("Skip", "_Skip Frame")
                },
                UseOptionCheck = true,
                OptionCheckValue = useForNextConflicts,
                OptionCheckText = Mui.GetString("globalCaptionUseForNextConflict"),
            };

            ProgressBar.Progress.Hide(false);
            var result = MessageBoxEx.MessageBoxExWPF.Show(info);
            // The checkbox state is read back from info after the dialog closes, since the dialog
            // writes it there.
            useForNextConflicts = info.OptionCheckValue.Value;

            if (string.IsNullOrWhiteSpace(result))
                result = "Skip";

            ProgressBar.Progress.Show(false);
            return result;
        }
    }
}
