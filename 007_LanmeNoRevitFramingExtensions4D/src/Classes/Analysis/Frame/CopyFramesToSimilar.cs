/*
 * Copies a source host's frames onto every host that the profile finder reports as identical. The
 * prompt path gets frames from the selection, either all layers or a single frame from a stud,
 * filters them with the UniqueFrameFilter checks and runs CopyToSimilar for each one.
 * CopyToSimilar finds identical hosts, excludes the source, selects the targets in the UI and
 * calls CopyToIdentical. CopyToIdentical runs the controller's BeforeCopyOperation, calls
 * FrameCopier once per destination and then runs AfterCopyOperation, all under a cancellable
 * progress bar.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame
{
    public class CopyFramesToSimilar
    {
        public static Result PromptToCopyToSimilar(UIDocument uiDoc, string progressCaption, CopyFrameOptions copyOptions)
        {
            Result result = Result.Failed;
            try
            {
                List<WallAndFrames> wallAndFramesForCopy = GetSelectedFramesOrPrompt(uiDoc, copyOptions);
                foreach (var wallAndFramesForCopyItem in wallAndFramesForCopy)
                {
                    // The no-similar warning is shown only when a single host was chosen. The
                    // overall result is Succeeded if any one copy succeeds.
                    if (CopyToSimilar(wallAndFramesForCopyItem, uiDoc, progressCaption, copyOptions, wallAndFramesForCopy.Count == 1) == Result.Succeeded)
                    {
                        result = Result.Succeeded;
                    }
                }
            }
            catch (Exception ex)
            {
                               
            }


            return result;
        }

        public static Result CopyToSimilar(WallAndFrames sourceHostAndFrame, UIDocument uiDoc,string progressCaption, CopyFrameOptions copyOptions,bool showMessage = true)
        {
            Result result = Result.Failed;
            
            try
            {
                if (sourceHostAndFrame != null)
                {
                    List<ProfileComparerData> similarHosts = FrameHostSameProfileFinder.GetIdenticalHosts(uiDoc, sourceHostAndFrame.FrameHost, FrameHostComaringOptions.GetFindIdenticalOptions());
                    // The source itself is removed, so it is never copied onto itself.
                    similarHosts.RemoveAll(x => x.Host.ParentHost.Id == sourceHostAndFrame.FrameHost.ParentHost.Id);

                    // The target hosts are selected in the UI before copying starts.
                    SelectionUtils.SelectElements(uiDoc, similarHosts.Select(x => x.Host.ParentHost).Cast<Element>().ToList());

                    if (similarHosts.Any())
                    {
                        result = CopyToIdentical(uiDoc,progressCaption, sourceHostAndFrame, similarHosts, copyOptions);
                    }
                    else
                    {
                        if (showMessage)
                        {
                            // Prompt message
                            LanmeNo.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1(Utils.FramingLocalizationUtils.GetString("globalMessageNoSimilarHostsFound", ""), System.Windows.Forms.MessageBoxIcon.Warning);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user, and the result stays Failed.
                LanmeNo.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
               
            }



            return result;
        }

        public static Result CopyToIdentical(UIDocument uiDoc,string progressCaption, WallAndFrames sourceHostAndFrame, List<ProfileComparerData> simmilar, CopyFrameOptions copyOptions, bool showProgress = true)
        {
            Result result = Result.Failed;
            if (showProgress)
            {
                LanmeNo.ProgressBar.Progress.Show(progressCaption,true,false);
                LanmeNo.ProgressBar.Progress.ShowCancelButton();
            }

            try
            {
                int counter = 1;

                // The source is wrapped in ProfileComparerData, so the controller and FrameCopier
                // receive it in the same form as the destinations.
                var progressData = new ProfileComparerData(sourceHostAndFrame.FrameHost);
                // BeforeCopyOperation must succeed first; if it fails, nothing is copied, and
                // finally still hides the progress bar.
                result = copyOptions.CopyController.BeforeCopyOperation(progressData, simmilar);

                if (result == Result.Failed)
                {
                    return Result.Failed;
                }


                foreach (var identicalHost in simmilar)
                {
                    if (showProgress)
                    {
                        // The counter increments after use, so three hosts show 1 of 3, 2 of 3 and
                        // 3 of 3.
                        LanmeNo.ProgressBar.Progress.SetStatus(string.Format(Ac.Mui.Localization.GetString("globalMessageCopyingTo"), counter++, simmilar.Count));
                    }

                    // The first failed copy stops the loop and skips AfterCopyOperation; copies
                    // already made stay in place.
                    if (FrameCopier.CopyFrame(uiDoc, sourceHostAndFrame, copyOptions, progressData, identicalHost, false) == false)
                    {
                        return Result.Failed;
                    }

                    // Cancellation is checked only after a copy finishes, so the copy in progress
                    // is always completed.
                    if (LanmeNo.ProgressBar.Progress.IsShown &&  LanmeNo.ProgressBar.Progress.WasTerminatedByUser)
                    {
                        return Result.Failed;
                    }

                    DocumentRefreshUtils.RefreshActiveView(uiDoc);
                }


                // The controller's after-step runs only once every destination has been copied.
                result = copyOptions.CopyController.AfterCopyOperation();

                if (result == Result.Failed)
                {
                    return Result.Failed;
                }
                result = Result.Succeeded;
            }
            finally
            {
                // The bar is hidden only when this call showed it.
                if (showProgress && LanmeNo.ProgressBar.Progress.IsShown)
                {
                    LanmeNo.ProgressBar.Progress.Hide(true);
                }
            }

            return result;
        }

        private static List<WallAndFrames> GetSelectedFramesOrPrompt(UIDocument uiDoc, CopyFrameOptions copyOptions)
        {
            List<WallAndFrames> framesForCopy = new List<WallAndFrames>();

            // CopyAllLayers selects every framed layer of the chosen host; otherwise only the one
            // frame under the picked stud is used.
            if (copyOptions.CopyAllLayers)
            {
                framesForCopy = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "", true, false, false, false, false, false, null);
            }
            else
            {
                WallAndFrames singleFrame = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc);
                if (singleFrame != null)
                {
                    framesForCopy.Add(singleFrame);
                }
            }

            // Frames that fail either UniqueFrameFilter check are dropped, so this can return an
            // empty list and the prompt then returns Failed.
            framesForCopy = framesForCopy.Where(x => UniqueFrameFilter.IsCommandAllowedToProceed(x) && UniqueFrameFilter.IsCommandAllowedToProceedMainSecondaryAssemblySituation(x)).ToList();
           
            return framesForCopy;
        }
    }
}
