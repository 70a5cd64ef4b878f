/*
 * Lets the user turn framed hosts into a Revit group and tags the new group as an original.
 * GroupCreater takes the host selection from FramedFrameHostProvider, which offers only hosts not
 * already in a group. It then asks PromptForGroupNameProvider for a name not used by any existing
 * group type. The frame beams, parent host and openings of each selected host become the group
 * members. The new group is stamped with a FrameGroupInfo holding its own id, and the chosen name
 * is applied to its group type last.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.Create.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.Create
{
    public class GroupCreater
    {
        private IProvider<List<WallAndFrames>> _frameHostProvider;
        private IProvider<string> _groupNameProvider;
        private UIDocument _uiDoc;

        public GroupCreater(UIDocument uiDoc, string title)
        {
            _uiDoc = uiDoc;
            _frameHostProvider = new FramedFrameHostProvider(_uiDoc);
            _groupNameProvider = new PromptForGroupNameProvider(title, uiDoc.Document);
        }
        /// <summary>
        /// Returns Succeeded on every path, including an empty selection, a cancelled name prompt
        /// and a null group, so the result does not tell whether a group was made.
        /// </summary>
        public Result PromtToCreateGroup()
        {

            var selected = _frameHostProvider.Provide();

            if (selected.Any())
            {
                var newGroupName = _groupNameProvider.Provide();

                if (!string.IsNullOrWhiteSpace(newGroupName))
                {
                    var groupElements = GetGroupElements(selected);

                    var createdGroup = _uiDoc.Document.Create.NewGroup(groupElements.Select(x => x.Id).ToList());
                    if (createdGroup != null)
                    {
                        // Stores the group's own id, so IsOriginalGroup on this group later
                        // returns true and it serves as the reference that copies are compared
                        // against.
                        var groupInfoProvider = new FrameGroupInfoProvider();
                        var frameGroupInfo = new FrameGroupInfo(createdGroup.Id.ToString());
                        groupInfoProvider.SetValue(createdGroup, frameGroupInfo);
                        // The rename runs after the id is stored. A failure only shows a warning
                        // and leaves the group under its default type name.
                        try
                        {
                            createdGroup.GroupType.Name = newGroupName;
                        }
                        catch (Exception ex)
                        {
                            Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1(string.Format("Group name '{0}' could not be applied. {1}", newGroupName, ex.Message), System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                        }
                    }
                }

            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// For each selected host, gathers its frame beams, its parent host and the openings of its
        /// frame host. The list is not deduplicated, so an element shared by two selections is
        /// added twice.
        /// </summary>
        private List<Element> GetGroupElements(List<WallAndFrames> selected)
        {
            var result = new List<Element>();



            foreach (var item in selected)
            {
                result.AddRange(item.GetAllFrameBeams(_uiDoc.Document));
                result.Add(item.FrameHost.ParentHost);
                result.AddRange(DataClasses.Opening.FrameOpeningUtils.GetFrameHostOpenings(item.FrameHost, true));
            }

            return result;
        }
    }

    /// <summary>
    /// Prompts for a group name until the user cancels or enters a name no existing group type
    /// already uses.
    /// </summary>
    public class PromptForGroupNameProvider : IProvider<string>
    {
        private string _title;
        private List<string> _unavailableNames = new List<string>();

        public PromptForGroupNameProvider(string title, Autodesk.Revit.DB.Document doc)
        {
            _title = title;
            // The taken names are read once at construction, so group types created afterwards are
            // not checked against.
            _unavailableNames = ElementUtils.CollectorUtils.GetElementTypesOfClass<Autodesk.Revit.DB.GroupType>(doc).Select(x => x.Name).ToList();
        }
        public string Provide()
        {
            var initGroupName = "New Group";
            CommonControls.UI.GetValueViews.GetValue win;
            // Each pass builds a fresh window, because a WPF window cannot be shown again after it
            // closes.
            while (true)
            {
                win = new CommonControls.UI.GetValueViews.GetValue(false);
                win.Title = _title;
                win.labelValue.Content = Ac.Mui.Localization.GetString("globalCaptionGroupName");
                win.tbValue.Text = initGroupName;
                LanmeNo.Common.UI.RevitOwnerWindowHandler.SetOwner(win);
                win.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                // Cancelling or closing the window ends the loop with null, which GroupCreater
                // treats as "make no group".
                if (win.ShowDialog() != true)
                {
                    return null;
                }

                var groupName = win.tbValue.Text.Trim();

                // List.Contains compares with ordinal, case-sensitive equality, so "Wall" and
                // "wall" count as different names.
                if (!_unavailableNames.Contains(groupName))
                {
                    return win.tbValue.Text;
                }

                Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1(string.Format("Name '{0}' is already occupied. Pick new name.", groupName), System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                // After the warning, the dialog reopens prefilled with the rejected, trimmed name
                // so the user can edit it.
                initGroupName = groupName;
            }
        }
    }

    public class FramedFrameHostProvider : IProvider<List<WallAndFrames>>
    {
        private Autodesk.Revit.UI.UIDocument _uiDoc;

        public FramedFrameHostProvider(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }
        /// <summary>
        /// Uses the current selection or prompts for a multi-select, limited by
        /// HostObjectNotInGroup, and wraps each picked host with WallAndFrames.Get.
        /// </summary>
        public List<WallAndFrames> Provide()
        {
            return FramedHostObjectSelectionManager.GetSelectedOrPromtWithMultiSelect(_uiDoc, FramingLocalizationUtils.GetString("globalMessageMultiSelectElementsForGroup", ""), new HostObjectNotInGroup()).Select(x => WallAndFrames.Get(x)).ToList();
        }
    }
}
