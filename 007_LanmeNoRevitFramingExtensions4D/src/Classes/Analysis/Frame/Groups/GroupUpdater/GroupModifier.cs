/*
 * Rebuilds a framing group after its membership changes and carries the result to every other
 * instance of the same group type. ReCreateGroup merges new element ids with the ids captured in
 * GroupState and creates a new group. It then moves all sibling instances onto the new type,
 * restores the type name and frame group info, and repairs framing inside each instance.
 * RemoveFromGroup strips the chosen hosts, with their frames, dependants, openings and linked
 * analytical members, from the captured id list. It then reuses ReCreateGroup with no new
 * elements. Transactions are committed between stages through GlobalTransaction.
 */
using LanmeNo.Common;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.Create.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.GroupUpdater
{
    public class GroupModifier
    {
        private readonly GroupState _groupState;
        private readonly Document _doc;
        private readonly string _progressTitle;

        public GroupModifier(Document doc, GroupState groupState, string progressTitle)
        {
            _doc = doc;
            _groupState = groupState;
            _progressTitle = progressTitle;
        }

        /// <summary>
        /// The frame copy updater is switched off for the whole rebuild. It is switched back on in
        /// finally, with the progress window hidden, even if a step throws.
        /// </summary>
        public void ReCreateGroup<T>(IEnumerable<T> newElements) where T : Element
        {
            try
            {
                ProgressUtilities.Show(_progressTitle, false);

                FrameCopyTriggerUpdater.AllowExecution = false;

                if (_groupState != null)
                {
                    ProgressUtilities.SetStatus("Updating Group");
                    GlobalTransaction.CommitTransactionWallPlus();
                    // New ids come first and duplicates are dropped. For example, new {5,6} with
                    // original {1,2,5} gives {5,6,1,2}.
                    var elements = newElements.Select(x => (ElementId)x.Id).Concat(_groupState.OriginalElementsInGroup)
                        .Distinct().ToList();

                    var newGroup = LanmeNo.ElementUtils.GroupUtils.NewGroup(_doc, elements);
                    GlobalTransaction.CommitTransactionWallPlus();
                    _groupState.Location.RecalculateDelta(newGroup);
                    FrameGroupInfo frameGroupInfo = null;
                    // A former main group gets fresh FrameGroupInfo built from the new group, and
                    // that info is also written onto every sibling in the second pass. Otherwise
                    // the captured info is reused, on the new group only.
                    if (_groupState.WasOriginalMainGroup)
                    {
                        frameGroupInfo = new FrameGroupInfo(newGroup);
                        new FrameGroupInfoProvider().SetValue(newGroup, frameGroupInfo);
                    }
                    else
                    {
                        new FrameGroupInfoProvider().SetValue(newGroup, _groupState.GroupInfo);
                    }

                    var doneCount = 0;
                    ProgressUtilities.SetStatus("Fixing Groups");

                    var applyToGroups = new GroupChangeTypeOriginSynch(_groupState);
                    foreach (var group in _groupState.SameGroupTypeGroups)
                    {
                        ProgressUtilities.SetComment(string.Format(FramingLocalizationUtils.GetString("globalCaptionOneOfElements", string.Empty),
                            ++doneCount,
                            _groupState.SameGroupTypeGroups.Count), false);
                        var someGroup = group;
                        // Each instance of the old type is switched to the new group type and is
                        // then passed to ApplyDelta.
                        ElementInfoUtils.ChangeTypeId(ref someGroup, newGroup.GroupType.Id);
                        applyToGroups.ApplyDelta(group);
                    }

                    // The original type is deleted only once no instance uses it any more, and the
                    // new type then takes over its name.
                    if (_groupState.OriginalGroupType.Groups.Size == 0)
                        DocumentUtils.DeleteElement(_groupState.OriginalGroupType);

                    newGroup.GroupType.Name = _groupState.OriginalGroupTypeName;

                    GlobalTransaction.CommitTransactionWallPlus();
                    ProgressUtilities.SetStatus("Fixing Frames in Groups");

                    doneCount = 0;
                    // Framing is repaired in a second pass, only after the type changes and the
                    // rename have been committed.
                    foreach (var group in _groupState.SameGroupTypeGroups)
                    {
                        ProgressUtilities.SetComment(string.Format(FramingLocalizationUtils.GetString("globalCaptionOneOfElements", string.Empty),
                            ++doneCount,
                            _groupState.SameGroupTypeGroups.Count), false);

                        FixFramesInGroup(group);
                        if (frameGroupInfo != null)
                        {
                            new FrameGroupInfoProvider().SetValue(group, frameGroupInfo);
                        }
                    }
                }
            }
            finally
            {
                FrameCopyTriggerUpdater.AllowExecution = true;
                ProgressUtilities.Hide(true);
            }
        }

        /// <summary>
        /// Does nothing when every member of the group is in the removal list. Otherwise it
        /// ungroups, drops the removed ids and any analytical members tied to them from the
        /// captured list, and rebuilds the group from what remains.
        /// </summary>
        public void RemoveFromGroup(Group group, IEnumerable<WallAndFrames> selected)
        {
            try
            {
                var elementsToRemove = new List<Element>();
                elementsToRemove.AddRange(selected.SelectMany(x => x.GetElementsFromFrame(@group.Document)).Cast<Element>());
                elementsToRemove.AddRange(selected.Select(x => x.FrameHost.ParentHost));
                elementsToRemove.AddRange(selected.Select(x => x.FrameHost.ParentHost)
                    .SelectMany(h => h.GetAllDependantElements()));
                elementsToRemove.AddRange(selected.Select(x => x.FrameHost).SelectMany(h => h.GetFrameHostOpenings(true)));
                // Duplicates are dropped by element id before the membership check.
                elementsToRemove = elementsToRemove.DistinctByExt(x => x.Id).ToList();
                if (!@group.GetMemberIds().All(x => elementsToRemove.Any(remove => remove.Id == x)))
                {
                    @group.UngroupMembers();
                    _groupState.OriginalElementsInGroup.RemoveAll(existing => elementsToRemove.Any(toDelete => toDelete.Id == existing));

                    RemoveAnalyticalModelSticks(elementsToRemove);

                    ReCreateGroup(new List<FamilyInstance>());
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Removes from the captured id list every AnalyticalMember whose associated physical
        /// element, as reported by the document's association manager, is being removed. All other
        /// ids stay.
        /// </summary>
        private void RemoveAnalyticalModelSticks(List<Element> elementsToRemove)
        {
            var associationManager = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(_doc);
            _groupState.OriginalElementsInGroup.RemoveAll(id =>
            {
                var analyticalMember = CollectorUtils.GetElement(_doc, id) as AnalyticalMember;
                if (analyticalMember is AnalyticalMember)
                {
                    var stickFramingElementId = associationManager.GetAssociatedElementId(analyticalMember.Id);
                    return elementsToRemove.Any(x => x.Id == stickFramingElementId);
                }

                return false;
            });
        }

        /// <summary>
        /// A null group is ignored. Otherwise each frame host found among the group's elements has
        /// its frames fixed against those elements, with a commit after each host.
        /// </summary>
        private void FixFramesInGroup(Group group)
        {
            if (group != null)
            {
                var allElementsInGroup = group.GetAllGroupElements();

                var selection = GLOBAL_STATE.GetFrameHostFromElements(allElementsInGroup, false);

                foreach (var frameHost in selection)
                {
                    FrameCopyMapper.FixFramesInSelectedFrameHost(new FramingHost(frameHost), allElementsInGroup);
                    GlobalTransaction.CommitTransactionWallPlus();
                }
            }
        }
    }
}
