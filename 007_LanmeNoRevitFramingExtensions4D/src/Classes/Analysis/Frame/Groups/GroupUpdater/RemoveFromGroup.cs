/*
 * Lets the user pick framed hosts inside framing groups and takes them out of their groups, one
 * group at a time. Selected hosts are bucketed by group id. A group found to be mirrored only
 * triggers a message. Other groups go through GroupModifier.RemoveFromGroup with a fresh
 * GroupState snapshot.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.GroupUpdater
{
    public class RemoveFromGroup
    {
        private readonly UIDocument _uiDoc;
        private readonly string _progressTitle;

        public RemoveFromGroup(UIDocument uiDoc, string progressTitle)
        {
            _progressTitle = progressTitle;
            _uiDoc = uiDoc;
        }

        public Result Prompt()
        {
            bool removeFailed = false;
            var selectedList = _uiDoc
                .PromptToSelectHostObjects(new FramedHostObjectInFrameGroupFilter(), null)
                .Select(x => WallAndFrames.Get(x)).ToList();
            if (selectedList.Any())
                foreach (var group in selectedList.GroupBy(x => x.FrameHost.ParentHost.GroupId))
                {
                    var frameHost = group.FirstOrDefault().FrameHost;
                    var leGroup = GroupUtils.GetGroup(frameHost.ParentHost);

                    if (new UnmirroredFinder().IsFrameHostInMirroredGroup(frameHost, leGroup, out var mirroredHost))
                    {
                        FrameGroupUtils.ShowThisGroupIsMirroredMessage();
                    }
                    else
                    {
                        removeFailed |= !RemovesFromGroup(leGroup, group);
                    }
                }

            // The result is Failed if any group's removal threw. An empty selection, or groups
            // skipped as mirrored, still count as success.
            return removeFailed ? Result.Failed : Result.Succeeded;
        }

        private bool RemovesFromGroup(Group theGroup, IEnumerable<WallAndFrames> selected)
        {
            try
            {
                new GroupModifier(theGroup.Document, new GroupState(theGroup), _progressTitle).RemoveFromGroup(theGroup,
                    selected);
                return true;
            }
            catch (System.Exception ex)
            {
                TaskDialog.Show(_progressTitle, ex.Message);
                return false;
            }
        }
    }
}
