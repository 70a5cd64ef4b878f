/*
 * Copies framing from hosts of one model group instance to the matching hosts of the other
 * instances of the same group type, then reports how many instances received frames. Hosts are
 * paired across instances purely by their position in the list
 * GLOBAL_STATE.GetFrameHostFromElements returns, so every instance must yield its hosts in the
 * same order. A pair is copied only when IsFlippedEqual holds and, if the default options ask for
 * it, the source frame is not unique. The copy itself is done by
 * CopyFramesToSimilar.CopyToIdentical with a single target. The progress window is hidden in
 * finally, and a cancelled copy ends the run without a report.
 */
using LanmeNo.Revit.Extentions.InsertElements.Grouping;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.ProgressBar;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.MessageBoxWpfTemplates;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Text;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups
{
    public class GroupCopier
    {
        /// <summary>
        /// Document that the prompts, selection, options and copy calls work against.
        /// </summary>
        private readonly UIDocument _uiDoc;

        public GroupCopier(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// Copies main frame of a selected host in group item to other groups
        /// </summary>
        public Result PromptToCopyGroup(string progressCaption, bool copyAllLayers = false)
        {
            // Stays Cancelled when nothing is copied; otherwise holds the result of the last
            // CopyToIdentical call.
            var rez = Result.Cancelled;
            try
            {
                var group = HostInGroupSelector.PrompToSelectGroup(_uiDoc);

                // A type with a single instance has no other instance to copy to, so nothing
                // happens and Cancelled is returned.
                if (group != null && group.GroupType.Groups.Size > 1)
                {
                    var startHosts = GLOBAL_STATE.GetFrameHostFromElements(group.GetGroupElements());

                    Progress.Show(progressCaption, true);
                    Progress.ShowCancelButton();

                    if (startHosts.Any())
                    {
                        int groupCounter = 1;
                        int copiedGroupCount = 0;
                        int skipedGroupCount = 0;
                        int copiedFramesCount = 0;

                        // Walks every instance of the type, including the source, which the Id
                        // check below skips.
                        foreach (Group item in group.GroupType.Groups)
                        {
                            if (item.Id != group.Id)
                            {
                                var copyToHosts = GLOBAL_STATE.GetFrameHostFromElements(item.GetGroupElements());

                                // Shows the running instance number out of Size - 1, the count of
                                // target instances; with 4 instances it reads 1 of 3 up to 3 of 3.
                                Progress.SetStatus(string.Format(Ac.Mui.Localization.GetString("globalMessageCopyingToGoup"), groupCounter++, group.GroupType.Groups.Size - 1));

                                var hostCounter = 1;

                                var hostIsCopied = false;

                                for (int i = 0; i < startHosts.Count; i++)
                                {
                                    // Any exception for one host pair is swallowed, so that pair
                                    // counts as not copied and the loop moves on.
                                    try
                                    {
                                        Progress.SetComment(string.Format(Ac.Mui.Localization.GetString("globalMessageCopyingTo"), hostCounter++, startHosts.Count));
                                        var startFh = new FramingHost(startHosts[i]);

                                        // Options are read again for each host; a unique source
                                        // frame is skipped without touching any counter.
                                        if (CopyFrameOptions.GetDefaultOptions(_uiDoc).DontCopyIfIsUniqueFrame && UniqueFrameFilter.IsUniqueFrame(startFh)) { continue; }

                                        // Index i pairs the i-th source host with the i-th host of
                                        // the target instance.
                                        if (IsFlippedEqual(startHosts[i], copyToHosts[i]))
                                        {


                                            var wf = WallAndFrames.Get(startHosts[i] as HostObject);

                                            if (wf.Frames.Any())
                                            {
                                                // copyAllLayers reaches only the options of the
                                                // copy; the unique-frame check above reads the
                                                // default options without it.
                                                rez = CopyFramesToSimilar.CopyToIdentical(_uiDoc, progressCaption,
                                                                                          wf,
                                                                                          new List<ProfileComparerData>() { new ProfileComparerData(new FramingHost(copyToHosts[i])) }, CopyFrameOptions.GetDefaultOptions(_uiDoc, copyAllLayers));

                                                // Returning here skips the report; finally still
                                                // hides the progress.
                                                if (rez == Result.Cancelled) { return rez; }
                                                // Counts copied hosts, not single frames, and feeds
                                                // the total in the report.
                                                copiedFramesCount++;
                                                hostIsCopied = true;

                                            }

                                        }

                                    }
                                    catch { }
                                }
                                // An instance counts as copied if at least one host pair was
                                // copied, else as skipped. Example: 3 instances and a source with
                                // 2 hosts; instance B copies host 1, instance C has both pairs
                                // flipped differently; the report shows 1 copied, 1 skipped, 1
                                // host copied.
                                if (hostIsCopied)
                                {
                                    copiedGroupCount++;
                                }
                                else
                                {
                                    skipedGroupCount++;
                                }
                            }
                        }

                        ShowReport(group, copiedGroupCount, skipedGroupCount, copiedFramesCount, progressCaption);

                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any other exception makes the result Failed, and its message is shown once the
                // progress is hidden.
                rez = Result.Failed;
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
                LanmeNo.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1(ex.Message, System.Windows.Forms.MessageBoxIcon.Error, true);
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }

            return rez;
        }

        /// <summary>
        /// Fills the numbered fields of SmartAssembliesMessageData with the type name, the instance
        /// count, the copied and skipped instance counts and the copied host count, and shows them
        /// in a WPF message box with one OK button.
        /// </summary>
        void ShowReport(Group sourceGroup, int copiedToGroupCount, int skipedGroupCount, int totalCopiedFramesCount, string title)
        {
            var info = new SmartAssembliesMessageData();

            info.Zero = sourceGroup.GroupType.Name;
            info.One = sourceGroup.GroupType.Groups.Size.ToString();
            info.Two = copiedToGroupCount.ToString();
            info.Three = skipedGroupCount.ToString();
            info.Four = totalCopiedFramesCount.ToString();

            info.Tag = "FramingCopyGroupReport";

            // The progress window is hidden before the message box opens.
            if (Progress.IsShown)
            {
                Progress.Hide(false);
            }

            var res = LanmeNo.CommonControls.UI.MessageBoxEx.MessageBoxExWPF.Show(new Brite.Controls.MessageBoxExInfo()
            {
                Text = "a",
                Title = title,
                Icon = Brite.Controls.MessageBoxExIcons.Information,
                Buttons = new List<Brite.Controls.MessageBoxExButton>()
                {
                    new Brite.Controls.MessageBoxExButton("OK", "_"+Ac.Mui.Localization.GetString("buttonOK"))
                }
            }, info);
        }

        /// <summary>
        /// Copies main frame of a selected host to other groups
        /// </summary>
        public Result PromptToCopySingleGroupItem(string progressCaption)
        {
            // Stays Cancelled unless CopyToGroupsSingleItem runs and returns something else.
            var rez = Result.Cancelled;
            try
            {
                var hosts = FramedHostObjectSelectionManager.PromptToSelectHostObjects(_uiDoc, new FramedHostObjectSelectionFilter(false, null, false, null), null);
                // If more than one host was picked, the selection is cleared and the user gets one
                // more prompt; only exactly one host lets the copy go on.
                SelectionUtils.ClearSelection(_uiDoc);
                if (hosts.Count > 1)
                {
                    hosts = FramedHostObjectSelectionManager.PromptToSelectHostObjects(_uiDoc, new FramedHostObjectSelectionFilter(false, null, false, null), null);
                }

                if (hosts.Count == 1)
                {
                    // Only the main frame of the chosen host is copied.
                    var sourceFrame = WallAndFrames.GetMainFrame(new FramingHost(hosts.First()));

                    if (sourceFrame != null && sourceFrame.Frames.Any())
                    {
                        // The direct frame host must itself belong to a group; otherwise a warning
                        // is shown and Cancelled is returned.
                        if (sourceFrame.FrameHost.DirectFrameHost.GroupId != ElementId.InvalidElementId)
                        {
                            var group = sourceFrame.FrameHost.DirectFrameHost.GetGroup();


                            // If either UniqueFrameFilter check refuses, nothing is copied and
                            // Cancelled is returned.
                            if (UniqueFrameFilter.IsCommandAllowedToProceed(sourceFrame) && UniqueFrameFilter.IsCommandAllowedToProceedMainSecondaryAssemblySituation(sourceFrame))
                            {
                                rez = CopyToGroupsSingleItem(group, sourceFrame.FrameHost.DirectFrameHost, progressCaption);
                            }
                        }
                        else
                        {
                            LanmeNo.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("globalMessageHosIsNotInGroup"),
                                                                                       System.Windows.Forms.MessageBoxIcon.Warning, true);
                        }
                    }
                }
                // This return still runs finally; an exception instead falls to the empty catch,
                // and the later return gives rez as last set.
                return rez;
            }
            catch { }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }

            return rez;
        }

        /// <summary>
        /// Works like PromptToCopyGroup but copies only the one source host: its index in the
        /// source instance's host list is reused as the index in every other instance.
        /// </summary>
        public Result CopyToGroupsSingleItem(Group sourceGroup, Element sourceHost, string progressCaption)
        {
            var rez = Result.Cancelled;
            try
            {

                if (sourceGroup != null && sourceGroup.GroupType.Groups.Size > 1)
                {
                    var startHosts = GLOBAL_STATE.GetFrameHostFromElements(sourceGroup.GetGroupElements());

                    // Finds the chosen host by Id among the source instance's hosts.
                    var startHostIndex = startHosts.FindIndex(x => x.Id == sourceHost.Id);

                    Progress.Show(progressCaption, true);
                    Progress.ShowCancelButton();

                    if (startHosts.Any())
                    {
                        int groupCounter = 1;
                        int copiedGroupCount = 0;
                        int skipedGroupCount = 0;
                        int copiedFramesCount = 0;

                        foreach (Group item in sourceGroup.GroupType.Groups)
                        {
                            if (item.Id != sourceGroup.Id)
                            {
                                var copyToHosts = GLOBAL_STATE.GetFrameHostFromElements(item.GetGroupElements());

                                Progress.SetStatus(string.Format(Ac.Mui.Localization.GetString("globalMessageCopyingToGoup"), groupCounter++, sourceGroup.GroupType.Groups.Size - 1));

                                bool hostIsCopied = false;

                                // Any exception for an instance is swallowed, and that instance
                                // counts as skipped.
                                try
                                {
                                    var startFh = new FramingHost(startHosts[startHostIndex]);

                                    // Here a unique source frame counts the instance as skipped
                                    // before continue, so the counting below is not reached for
                                    // it.
                                    if (CopyFrameOptions.GetDefaultOptions(_uiDoc).DontCopyIfIsUniqueFrame && UniqueFrameFilter.IsUniqueFrame(startFh)) { skipedGroupCount++; continue; }

                                    if (IsFlippedEqual(startHosts[startHostIndex], copyToHosts[startHostIndex]))
                                    {


                                        var wf = WallAndFrames.Get(startHosts[startHostIndex] as HostObject);


                                        if (wf.Frames.Any())
                                        {
                                            rez = CopyFramesToSimilar.CopyToIdentical(_uiDoc, progressCaption,
                                                                                      wf,
                                                                                      new List<ProfileComparerData>() { new ProfileComparerData(new FramingHost(copyToHosts[startHostIndex])) }, 
                                                                                      CopyFrameOptions.GetDefaultOptions(_uiDoc));

                                            if (rez == Result.Cancelled) { return rez; }

                                            copiedFramesCount++;
                                            hostIsCopied = true;

                                        }

                                    }

                                }
                                catch { }

                                if (hostIsCopied)
                                {
                                    copiedGroupCount++;
                                }
                                else
                                {
                                    skipedGroupCount++;
                                }
                            }
                        }

                        ShowReport(sourceGroup, copiedGroupCount, skipedGroupCount, copiedFramesCount, progressCaption);
                    }
                }
            }
            catch (System.Exception ex)
            {
                rez = Result.Failed;
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
                LanmeNo.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1(ex.Message, System.Windows.Forms.MessageBoxIcon.Error, true);
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }

            return rez;
        }

        /// <summary>
        /// Are hosts facing the same?
        /// </summary>
        public static bool IsFlippedEqual(Element host1, Element host2)
        {
            // Only two walls are compared; any other pair, or any exception reading Flipped,
            // counts as equal. Example: one wall flipped and one not gives false, while a wall and
            // a floor give true.
            try
            {
                var wall1 = host1 as Wall;
                var wall2 = host2 as Wall;

                if (wall1 != null && wall2 != null)
                {
                    return wall1.Flipped == wall2.Flipped;// We dont copy if walls have different direction
                }
            }
            catch { }
            return true;
        }
    }
}
