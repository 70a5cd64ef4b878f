/*
 * Updates the wood framing of one selected host through a caller-supplied delegate, then copies
 * the updated frames to similar hosts. The static entry resolves hosts and frames from the
 * selection or a stud, sorts them by level and id, and clears the selection. It re-runs the
 * selection when more than one host is found and hands the single result to Update. Update trims
 * the frames to wood only, falling back to the host's main frame, and checks the assembly
 * situation. It then calls the delegate and, on success, copies to similar hosts unless the host
 * is a unique frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.UI;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using static LanmeNo.ElementUtils.SelectionUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts
{
    public class SimilarHostUpdater
    {
        /// <summary>
        /// Performs the actual framing update on the list it is given. Only a Succeeded result from
        /// it lets the copy step run.
        /// </summary>
        private Func<List<WallAndFrames>, Result> _update;
        UIDocument _uidoc;

        public SimilarHostUpdater(UIDocument uidoc, Func<List<WallAndFrames>, Result> update)
        {
            _uidoc = uidoc;
            _update = update;
        }

        public static Result PrompToUpdateIdenticalHosts(UIDocument uiDoc, Func<List<WallAndFrames>, Result> updateCallback, string progressCaption)
        {

            var returnValue = Result.Failed;

            try
            {
                // Receives the out list of studs from the selection call; its contents are not
                // read afterwards.
                List<StudInfo> dummy = new List<StudInfo>();
                List<WallAndFrames> tempList;
                tempList = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost
                    (uiDoc.Document, uiDoc, out dummy, "", false, true, false, false, false, null);

                tempList = SortUtilities.SortByLevelAndId(tempList);


                SelectionUtils.ClearSelection(uiDoc);

                if (tempList.Any())
                {
                    
                    // A multi-host result runs the same selection call again, with the selection
                    // already cleared. The command continues only if that second call yields
                    // exactly one host.
                    if (tempList.Count > 1)
                    {
                        tempList = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost
                            (uiDoc.Document, uiDoc, out dummy, "", false, true, false, false, false, null);
                    }

                    if (tempList.Count == 1)
                    {
                        SimilarHostUpdater callback = new SimilarHostUpdater(uiDoc, updateCallback);
                        returnValue = callback.Update(tempList.FirstOrDefault(), progressCaption);
                    }
                    else
                    {
                        returnValue = Result.Failed;
                    }
                }
                else
                {
                    returnValue = Result.Failed;
                }
            }
            catch
            {

            }

            return returnValue;
        }

        public Result Update(WallAndFrames selectedHost, string copyToSimilarProgressCaption)
        {
            var resultValue = Result.Failed;
            try
            {
                // Removes non-wood frames in place, so the caller's WallAndFrames is changed.
                // Example: a wood frame plus one of another type leaves only the wood frame. With
                // no wood frames at all, the list is empty and the main frame is tried instead.
                selectedHost.Frames.RemoveAll(x => x.GetConfigurationType() != DataClasses.DefaultConfig.Config.ConfigurationType.Wood);
                if (selectedHost.Frames.Count == 0)
                {
                    var mainFrame = TotalFrameUtils.GetMainFrame(selectedHost.FrameHost);
                    if (mainFrame != null)
                    {
                        selectedHost.Frames.Add(mainFrame);
                    }
                }

                // With no frames even after the fallback, or in a secondary assembly, nothing is
                // updated and Failed is returned.
                if (selectedHost.Frames.Any() && UniqueFrameFilter.IsCommandAllowedToProceedMainSecondaryAssemblySituation(selectedHost))
                {
                     resultValue = _update(new List<WallAndFrames> { selectedHost });

                    if (resultValue == Result.Succeeded)
                    {
                        if (UniqueFrameFilter.IsCommandAllowedToProceed(selectedHost))
                        {
                            // The copy result is returned directly. When the host is a unique
                            // frame, the delegate's Succeeded is returned instead.
                            return CopyFramesToSimilar.CopyToSimilar(selectedHost, _uidoc, copyToSimilarProgressCaption, CopyFrameOptions.GetDefaultOptions(_uidoc, false));
                        }
                    }
                }
            }
            catch
            {
                // Any exception, even one thrown after the delegate succeeded, reports Failed
                // without a message.
                resultValue = Result.Failed;
            }

            return resultValue;
        }
    }
}
