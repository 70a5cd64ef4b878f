/*
 * Deletes frames from the hosts of every instance of a selected model group type, or only from the
 * selected instance when GLOBAL_SETTINGS.ModelGroupInstanceAffectFrameHostIdentity is set. The
 * deletion itself is done by the callback given to the constructor, called once per host with one
 * WallAndFrames. Hosts are paired by list position with the selected instance's hosts only to
 * compare wall flipping; the frames deleted belong to the target instance's own host. A report
 * then shows counts per instance.
 */
using LanmeNo.Revit.Extentions.InsertElements.Grouping;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.MessageBoxWpfTemplates;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups
{
    public class GroupDeleter
    {
        private UIDocument _uiDoc;
        /// <summary>
        /// Called with a single WallAndFrames, an empty StudInfo list and false; its Result decides
        /// whether the loop goes on.
        /// </summary>
        private readonly Func<List<WallAndFrames>, List<StudInfo>, bool, Result> _deleteCallback;

        public GroupDeleter(UIDocument uiDoc, Func<List<WallAndFrames>, List<StudInfo>, bool, Result> deleteCallback)
        {
            _deleteCallback = deleteCallback;
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// Deletes frames of the hosts in a selected group from its group instances
        /// </summary>
        public Result PromptToCopyGroup(string progressCaption)
        {
            var rez = Result.Cancelled;
            try
            {
                var group = HostInGroupSelector.PrompToSelectGroup(_uiDoc);

                // One instance is enough here, since the selected instance itself is processed
                // too.
                if (group != null && group.GroupType.Groups.Size >= 1)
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

                        // No Id check follows, so the selected instance is processed along with
                        // the others.
                        var groupsToProcess = group.GroupType.Groups;

                        // With the setting on, a new set holding only the selected group replaces
                        // the whole type.
                        if(GLOBAL_SETTINGS.ModelGroupInstanceAffectFrameHostIdentity)
                        {
                            groupsToProcess = new GroupSet();
                            groupsToProcess.Insert(group);
                        }

                        foreach (Group item in groupsToProcess)
                        {
                                var copyToHosts = GLOBAL_STATE.GetFrameHostFromElements(item.GetGroupElements());

                                // Runs to groupsToProcess.Size, e.g. 1 of 3 when the type has
                                // three instances and the setting is off, or 1 of 1 when it is on.
                                Progress.SetStatus(string.Format(Ac.Mui.Localization.GetString("globalMessageDeletingFromGoup"), groupCounter++, groupsToProcess.Size));

                                var hostCounter = 1;

                                var hostIsCopied = false;

                                for (int i = 0; i < startHosts.Count; i++)
                                {
                                    // Any exception for one host pair is swallowed, and the loop
                                    // moves to the next host.
                                    try
                                    {
                                        Progress.SetComment(string.Format(Ac.Mui.Localization.GetString("globalMessageDeletingFrames"), hostCounter++, startHosts.Count));

                                        // For the selected instance each host is paired with
                                        // itself, so two walls always pass.
                                        if (GroupCopier.IsFlippedEqual(startHosts[i], copyToHosts[i]))
                                        {
                                            // Frames are read from the target host, not from the
                                            // source host.
                                            var wf = WallAndFrames.Get(copyToHosts[i] as HostObject);

                                            if (wf.Frames.Any())
                                            {
                                                rez = _deleteCallback(new List<WallAndFrames>() { wf }, new List<StudInfo>(), false);

                                                // A cancelled callback ends the run at once, without
                                                // a report.
                                                if (rez == Result.Cancelled) { return rez; }
                                                // copiedFramesCount counts hosts whose frames went
                                                // to the callback; copiedGroupCount and
                                                // skipedGroupCount count instances with and without
                                                // such a host.
                                                copiedFramesCount++;
                                                hostIsCopied = true;
                                            }
                                        }
                                    }
                                    catch { }
                                }
                                if (hostIsCopied)
                                {
                                    copiedGroupCount++;
                                }
                                else
                                {
                                    skipedGroupCount++;
                                }
                        }

                        ShowReport(group, copiedGroupCount, skipedGroupCount, copiedFramesCount, progressCaption);

                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException) { }
            catch (Exception ex)
            {
                // A Revit cancel exception is caught silently above and leaves rez as it was; any
                // other exception makes it Failed and shows in a TaskDialog.
                rez = Result.Failed;
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
                TaskDialog.Show(progressCaption, ex.Message);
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
        /// Same layout as the copy report, with the instance count taken from the whole type even
        /// when only one instance was processed.
        /// </summary>
        void ShowReport(Group sourceGroup, int copiedToGroupCount, int skipedGroupCount, int totalCopiedFramesCount, string title)
        {
            var info = new SmartAssembliesMessageData();

            info.Zero = sourceGroup.GroupType.Name;
            info.One = sourceGroup.GroupType.Groups.Size.ToString();
            info.Two = copiedToGroupCount.ToString();
            info.Three = skipedGroupCount.ToString();
            info.Four = totalCopiedFramesCount.ToString();

            info.Tag = "FramingDeleteGroupReport";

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

    }
}
