/*
 * Runs the nogging auto-split as Revit commands, either for the frame picked through a stud or for
 * every frame in the project. Both paths go through AutoSplitAndUpdate, which runs
 * AutoNoggingSplitter on one frame manager and regenerates the frame only when its splits changed.
 * The all-frames path drives the progress window, first asks the user to confirm with the frame
 * count, and hides the progress window while that dialog is open.
 */
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.NoggingSplit;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using MessageBoxWpfTemplates = LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.MessageBoxWpfTemplates;
using LanmeNo.Utilities;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CommonControls.UI.MessageBoxEx;
using Brite.Controls;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.NoggingSplit
{
    public class AutoNoggingSplitterManager
    {
        public static Result AutoSplitSelectedFrame(UIDocument uiDoc)
        {
            try
            {
                var frame = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, false, false);
                // Arc frames are skipped, and only the first entry of frame.Frames is processed.
                if (frame != null && !frame.IsArc(false))
                {
                    GLOBAL_STATE.SetFrameHostType(frame);

                    var totalFrame = frame.Frames.First();
                    // Succeeded is returned only when AutoSplitAndUpdate returns false. No frame,
                    // an arc frame, an exception or a true result all end in Cancelled.
                    if (AutoSplitAndUpdate(WallFramingManager.GetFrameManager(frame.FrameHost, totalFrame), true) == false)
                    {
                        return Result.Succeeded;
                    }
                }
            }
            catch
            {
                // ignored
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// Returns true only when the splitter changed some split records and UpdateFrame then
        /// returned true. When the splits are unchanged, the frame update is skipped and the result
        /// is false.
        /// </summary>
        private static bool AutoSplitAndUpdate(WallFramingManager frameManager, bool startProgress)
        {
            try
            {
                var splitter = new AutoNoggingSplitter(frameManager);
                if (splitter.UpdateAutoCalculatedSplits())
                {
                    var updater = new FramingUpdater(frameManager.FrameHost, frameManager.Frame);
                    return updater.UpdateFrame(frameManager.Frame, startProgress, null);
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }

        public static Result AutoSplitAllFrames(UIDocument uiDoc)
        {
            try
            {
                var message = FramingLocalizationUtils.GetString("globalCaptionAutoSplittingFrames");
                Progress.Show(message, true);
                ProgressUtilities.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrames"));
                Progress.ShowCancelButton();

                var all = AllProjectFrames.GetAllProjectFramesGroupedByHost(uiDoc.Document);
                // Starts at 1 because it is shown in the progress title before being incremented,
                // for example "1 of 12".
                var framesProcessed = 1;
                var totalFramesToProcess = all.Sum(x => x.Frames.Count);
                var onlyArcProcessed = false;
                
                if (UserAllowsToContinue(totalFramesToProcess))
                {
                    ProgressUtilities.SetStatus(message);
                    foreach (var frame in all)
                    {
                        // The flag passed to IsArc becomes true after the first arc host is met
                        // and stays true for the rest of the loop.
                        if (!frame.IsArc(onlyArcProcessed))
                        {
                            foreach (var totalFrame in frame.Frames)
                            {
                                Progress.SetTitle($"{message}. {(framesProcessed++)} of {totalFramesToProcess}");

                                // A true result from any frame returns Cancelled at once and
                                // leaves the remaining frames unprocessed. The finally block still
                                // hides the progress window.
                                if (AutoSplitAndUpdate(WallFramingManager.GetFrameManager(frame.FrameHost, totalFrame), false))
                                    return Result.Cancelled;
                            }
                        }
                        else
                        {
                            onlyArcProcessed = true;
                        }
                    }
                }
                else
                {
                    return Result.Cancelled;
                }
            }
            catch
            {
                // ignored
            }
            finally
            {
                // Runs on every exit, including early returns and swallowed exceptions; a
                // swallowed exception falls through to Succeeded.
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
            }

            return Result.Succeeded;
        }

        private static bool UserAllowsToContinue(int totalCount)
        {
            var str = string.Format(Ac.Mui.Localization.GetString("globalMessageContinueToSplitTopBottomPlatesForAllFrames"), totalCount);
            var bMessage = new MessageBoxExInfo
            {
                Text = str,
                Title = AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(),
                Icon = MessageBoxExIcons.Question,
                Buttons = new List<MessageBoxExButton>
                {
                    new MessageBoxExButton("OK", "_" + Ac.Mui.Localization.GetString("buttonOK")),
                    new MessageBoxExButton("Cancel", Ac.Mui.Localization.GetString("buttonCancel"))
                },
                UseOptionCheck = false
            };
            // Progress is hidden while the confirmation dialog is open and shown again afterwards,
            // because the caller keeps updating it.
            if (Progress.IsShown)
            {
                Progress.Hide(false);
            }

            string result = MessageBoxExWPF.Show(bMessage, new MessageBoxWpfTemplates.SmartAssembliesMessageData
            {
                Zero = str,
                Tag = "Normal"
            });
            
            if (!Progress.IsShown)
            {
                Progress.Show(false);
            }
            // Only the button with id "OK" counts as consent; any other result returns false.
            return ("OK" == result);
        }
    }
}
