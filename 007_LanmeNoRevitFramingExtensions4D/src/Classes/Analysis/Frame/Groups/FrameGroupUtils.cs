/*
 * Helpers for model groups that carry framing: collecting the beams and optional details of
 * frames, recognizing a framing group, prompting for such a group and filtering a frame selection.
 * A group counts as a framing group when FrameGroupInfoProvider.Provide returns non-null for it.
 * The static AddDetails flag is shared state read by both GetElementsFromFrame overloads, so
 * setting it changes every later call from anywhere in the program.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.Create.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementUtils;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups
{
    public static class FrameGroupUtils
    {
        /// <summary>
        /// When true, GetAllFrameBeams is asked to include details and the details on vertical
        /// faces are appended after the beams.
        /// </summary>
        public static bool AddDetails;
        public static List<FamilyInstance> GetElementsFromFrame(this WallAndFrames hostAndFrames, Document doc)
        {
            // Flattens the elements of every frame of the host into one list in frame order; an
            // element returned by two frames appears twice.
            return (from x in hostAndFrames.Frames
                                 from elem in GetElementsFromFrame(x, doc)
                                 select elem).ToList();
        }

        public static List<FamilyInstance> GetElementsFromFrame(this TotalFrame frame, Document doc)
        {
            var rez = frame.GetAllFrameBeams(doc, AddDetails);

            if (AddDetails)
            {
                rez.AddRange(frame.AdditionalElementsManager.GetAllDetailsOnVerticalFace(doc));
            }

            return rez;
        }

        public static Group? PromtToSelctGroup(UIDocument uiDoc)
        {
            // Only groups that FrameGroupInfoProvider recognizes can be picked; every other
            // element is rejected by the filter.
            var groupFilter = new LanmeNo.ElementUtils.SelectionFilter.PredicateSelectionFilter(e =>
             {
                 if (e is Group)
                 {
                     var groupProvider = new FrameGroupInfoProvider();
                     return groupProvider.Provide(e) != null;
                 }
                 return false;
             });

            // The `as` cast gives null when the prompt returns nothing or something that is not a
            // Group.
            return LanmeNo.ElementUtils.SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, groupFilter, "Select Group", true) as Group;

        }

        public static Group? GetOriginalGroup(Group currentGroup)
        {
            // Any exception from the provider or the lookup is swallowed, so callers only ever get
            // a group or null.
            try
            {


                var frameProvider = new FrameGroupInfoProvider();
                var frameInfo = frameProvider.Provide(currentGroup);

                if (frameInfo != null)
                {
                    return frameInfo.GetOriginalGroup(currentGroup.Document);
                }
            }
            catch { }

            return null;
        }

        public static List<Element> GetHostObjectsInGroup(Group group)
        {
            // Keeps only the group members that the host-object selection filter accepts.
            var hostFilter = LanmeNo.Revit.FramingExtensions4D.Classes.Selection.FramedHostObjectSelectionManager.GetHostObjectSelectionFilter(false, null);

            return (from x in @group.GetAllGroupElements()
                    where hostFilter.AllowElement(x)
                    select x).ToList();
        }

        public static void ShowThisGroupIsMirroredMessage()
        {
            LanmeNo.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("globalMessageFramingGroupIsMirrored"),
                                                     System.Windows.Forms.MessageBoxIcon.Warning, true);
        }

        /// <summary>
        /// Removes this frames in group
        /// </summary>
        public static List<WallAndFrames> FilterOutFramesInFramingGroup(List<WallAndFrames> selectedFrames)
        {
            // Step one keeps entries whose parent host sits in a framing group; step two narrows
            // these to entries with at least one frame beam that is itself a group member.
            var groupped = selectedFrames.FindAll(x => IsFramingGroup(x.FrameHost.ParentHost.GetGroup()));

            var inFramingGroupWithBeam = groupped.FindAll(x => x.GetAllFrameBeams(x.FrameHost.Document).Any(y => y.GroupId != ElementId.InvalidElementId));

            if (inFramingGroupWithBeam.Any())
            {
                LanmeNo.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1("Some fames are in Groups. They will be skiped. Use 'Remove Framings from Group' command first.",
                                                                               System.Windows.Forms.MessageBoxIcon.Warning, true);

                // Removal matches by parent host Id, so every entry for that host goes, and the
                // passed list itself is changed and returned. Example: A grouped with grouped
                // beams, B grouped with ungrouped beams, C ungrouped gives B and C, after one
                // warning.
                selectedFrames.RemoveAll(x => inFramingGroupWithBeam.Any(y => y.FrameHost.ParentHost.Id == x.FrameHost.ParentHost.Id));

            }


            return selectedFrames;
        }

        public static bool IsFramingGroup(this Group? group)
        {
            // A null group, as for an ungrouped host, is simply not a framing group.
            if (group == null) { return false; }

            var groupProvider = new FrameGroupInfoProvider();
            return groupProvider.Provide(group) != null;
        }
    }
}
