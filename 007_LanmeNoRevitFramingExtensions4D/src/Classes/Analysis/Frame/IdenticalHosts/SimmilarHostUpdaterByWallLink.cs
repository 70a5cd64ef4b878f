/*
 * Resets one selected host's wood framing to its default through FrameDefaultUtilities, then
 * copies the result onto similar hosts. Selection follows the same steps as SimilarHostUpdater:
 * resolve hosts and frames, sort by level and id, and clear the selection. If more than one host
 * was found it asks again, and it continues only with exactly one. Update keeps only wood frames
 * or falls back to the main frame, and blocks secondary assemblies. It then applies the default
 * with FrameHostStructureChanged as the action and, on success, copies to similar hosts unless the
 * host is marked unique.
 */
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using static LanmeNo.ElementUtils.SelectionUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts
{
    public class SimmilarHostUpdaterByWallLink
    {
        /// <summary>
        /// Document context used both for the default change and for the copy to similar hosts.
        /// </summary>
        UIDocument _uidoc;

        public SimmilarHostUpdaterByWallLink(UIDocument uidoc)
        {
            _uidoc = uidoc;
        }

        public static Result PromptToUpdateIdenticalByLink(UIDocument uiDoc, string progressCaption)
        {

            var returnValue = Result.Failed;

            try
            {

                // dummy receives the out value of the selection call and is reused for the second
                // call; it is never read.
                var tempList = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost
                    (uiDoc.Document, uiDoc, out var dummy, "", false, true, false, false, false, null);

                tempList = SortUtilities.SortByLevelAndId(tempList);


                SelectionUtils.ClearSelection(uiDoc);

                if (tempList.Any())
                {
                    // Two or more results lead to a second run of the same selection call. Any
                    // count other than one after that ends in Failed.
                    if (tempList.Count > 1)
                    {
                        tempList = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost
                            (uiDoc.Document, uiDoc, out dummy, "", false, true, false, false, false, null);
                    }

                    if (tempList.Count == 1)
                    {
                        SimmilarHostUpdaterByWallLink callback = new SimmilarHostUpdaterByWallLink(uiDoc);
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
                // Changes the caller's frame list so only Wood configuration frames remain. A host
                // left with none falls back to its main frame, if one exists.
                selectedHost.Frames.RemoveAll(x => x.GetConfigurationType() != DataClasses.DefaultConfig.Config.ConfigurationType.Wood);
                if (selectedHost.Frames.Count == 0)
                {
                    var mainFrame = TotalFrameUtils.GetMainFrame(selectedHost.FrameHost);
                    if (mainFrame != null)
                        selectedHost.Frames.Add(mainFrame);
                }

                if (selectedHost.Frames.Any() && UniqueFrameFilter.IsCommandAllowedToProceedMainSecondaryAssemblySituation(selectedHost))
                {
                    // FrameHostStructureChanged is passed as the action for the default change,
                    // and its Result decides whether copying happens.
                    resultValue = FrameDefaultUtilities.ChangeWallFramingToDefault(new System.Collections.Generic.List<WallAndFrames> { selectedHost }, _uidoc, LanmeNo.Revit.FramingExtensions4D.Classes.Actions.FrameActionUtils.FrameHostStructureChanged);

                    if (resultValue == Result.Succeeded)
                    {
                        if (UniqueFrameFilter.IsCommandAllowedToProceed(selectedHost))
                        {
                            // When the host is a unique frame this return is skipped, and the
                            // Succeeded result from the default change is returned instead.
                            return CopyFramesToSimilar.CopyToSimilar(selectedHost, _uidoc, copyToSimilarProgressCaption, CopyFrameOptions.GetDefaultOptions(_uidoc, false));
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Errors are shown to the user, and the result stays whatever was last assigned. A
                // throw after the default change succeeded therefore still returns Succeeded.
                TaskDialog.Show("Error", ex.Message);
            }

            return resultValue;
        }
    }
}
