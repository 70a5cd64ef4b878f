/*
 * Keeps the horizontal additional elements stored on a frame in step with their group settings and
 * rebuilds their Revit beams. Elements are grouped by GroupUid, and the member with the lowest
 * NumberInGroup acts as the main segment whose settings and start and end segments drive the other
 * members. An update first gives each ungrouped element a group of its own, then deletes the
 * groups flagged for deletion. It then brings each group's member count to the main segment's
 * Number and rebuilds every member as a short-bay nogging, a relocated external beam or a long
 * nogging, or drops it. Data entries to drop are collected and removed from the frame's list only
 * after all groups were processed. Static helpers delete a whole group and find a group's main
 * element; AdditionalHorizontalNoggingsCutter also uses them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CollectionExtensions;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Features;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal
{
    /// <summary>
    /// Holds the document, frame manager and frame taken from the FramingUpdater at construction.
    /// UpdateSingleAdditionalHorizontalAdditionalElement works only on these.
    /// UpdateHorizontalAdditionalElements takes its frame and manager as arguments but still reads
    /// the document and the top-support beams through the stored manager.
    /// </summary>
    public class AdditionalHorizontalGroupUpdater
    {
        private readonly Document _doc;
        private readonly WallFramingManager _frameManager;
        private readonly FramingUpdater _framingUpdater;
        private readonly TotalFrame _frame;
        /// <summary>
        /// framingUpdater must carry a frame manager with a host, since the document is read
        /// through it here.
        /// </summary>
        public AdditionalHorizontalGroupUpdater(FramingUpdater framingUpdater)
        {
            _framingUpdater = framingUpdater;
            _frameManager = _framingUpdater._frameManager;
            _doc = _frameManager.FrameHost.Document;
            _frame = _frameManager.Frame;
        }

        /// <summary>
        /// Runs the full update for every horizontal group of totalWallFrame. A true result from
        /// UpdateAdditionalHorizontalGroup means the user cancelled the progress bar. The method
        /// then returns at once, so the collected entries stay in the list and the top-support step
        /// is skipped. Any exception is swallowed and leaves the frame partly updated.
        /// </summary>
        public void UpdateHorizontalAdditionalElements(TotalFrame totalWallFrame, WallFramingManager wallFramingMngr, List<OrientedXYZBox> openingBoxes)
        {
            try
            {
                // A null list means there is nothing to update. An empty list still reaches the
                // top-support step.
                if (totalWallFrame.AdditionalElementsManager.Horizontal == null) { return; }
                // Must run before grouping, otherwise elements with a blank GroupUid would share a
                // blank key and be handled as one group.
                InitEmptyHorizontalAdditionalGroupValues(totalWallFrame);
                // Deletions run in their own pass, so the update loop below regroups only what is
                // left.
                foreach (IGrouping<string, AdditionalElementCreateData> addHorGrp in totalWallFrame.AdditionalElementsManager.Horizontal.GroupBy(x => x.GroupUid))
                {
                    DeleteAdditionalHorizontalGroupIfDeleteNeeded(totalWallFrame, addHorGrp, _doc);
                }

                // Shared by all groups and applied only after every group has been updated.
                List<AdditionalElementCreateData> deleteThese = new List<AdditionalElementCreateData>();
                foreach (IGrouping<string, AdditionalElementCreateData> group in totalWallFrame.AdditionalElementsManager.Horizontal.GroupBy(x => x.GroupUid))
                {
                    if (UpdateAdditionalHorizontalGroup(totalWallFrame, wallFramingMngr, openingBoxes, group, deleteThese))
                    {
                        return;
                    }
                }
                deleteThese.ForEach(x => totalWallFrame.AdditionalElementsManager.Horizontal.Remove(x));
                // Works on the additional horizontal beams as they stand after all groups were
                // rebuilt.
                new DeleteTopSupportIfItersectsExternalAdditionalHorizontalElements().Delete(_frameManager.Frame.GetAdditionalHorizontalBeams(_frameManager.FrameHost.Document, _frameManager.Frame));
            }
            catch { }
        }
        /// <summary>
        /// Same sequence as UpdateHorizontalAdditionalElements, for one group of the stored frame
        /// addressed by groupUid. If the group was deleted, the method returns before the update,
        /// the short-nogging update and the top-support step.
        /// </summary>
        public void UpdateSingleAdditionalHorizontalAdditionalElement(string groupUid, List<OrientedXYZBox> openingBoxes)
        {
            try
            {
                InitEmptyHorizontalAdditionalGroupValues(_frame);
                // Read after the blank uids were replaced, so a blank groupUid finds no element
                // here.
                List<AdditionalElementCreateData> originalGroup = _frame.AdditionalElementsManager.Horizontal.FindAll(x => x.GroupUid == groupUid);
                // Wrapped in MyGrouping so the single group fits the IGrouping parameters of the
                // shared helpers.
                MyGrouping<string, AdditionalElementCreateData> group = new MyGrouping<string, AdditionalElementCreateData>(groupUid, originalGroup);
                if (DeleteAdditionalHorizontalGroupIfDeleteNeeded(_frame, group, _doc))
                {
                    return;
                }


                List<AdditionalElementCreateData> deleteThese = new List<AdditionalElementCreateData>();
                if (UpdateAdditionalHorizontalGroup(_frame, _frameManager, openingBoxes, group, deleteThese))
                {
                    return;
                }
                deleteThese.ForEach(x => _frame.AdditionalElementsManager.Horizontal.Remove(x));
                HorizontalAdditionalNoggingCustomUpdater.ShortUpdate(_frameManager, groupUid);
                new DeleteTopSupportIfItersectsExternalAdditionalHorizontalElements().Delete(_frame.GetAdditionalHorizontalBeams(_doc, _frame));
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds one group and returns true only when the user cancelled the progress bar. It
        /// returns false otherwise, including after a caught exception. Members to drop from the
        /// frame's list are added to deleteThese, and the caller removes them afterwards.
        /// </summary>
        private bool UpdateAdditionalHorizontalGroup(TotalFrame frame, WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes, IGrouping<string, AdditionalElementCreateData> group, List<AdditionalElementCreateData> deleteThese)
        {
            try
            {
                AdditionalElementCreateData mainGroupSegment = GetMainHorizontalGroupElement(group);
                MyGrouping<string, AdditionalElementCreateData> modifiedGroup = new MyGrouping<string, AdditionalElementCreateData>(group.Key, group);
                // modifiedGroup now holds the members to rebuild: trimmed to the main segment's
                // Number, or extended by new clones.
                modifiedGroup = SyncCount(frameManager, openingBoxes, group, deleteThese, mainGroupSegment, modifiedGroup);

                AdditionalHorizontalShortNoggingsCreator additionalHorizontalShortNoggingsCreator = null;
                // With short-bay settings, every member goes through one shared short-nogging
                // creator. Elements added as external are kept out of that path.
                if (mainGroupSegment.NoggingSettings.Settings.IsShortBays() && mainGroupSegment.HorizontalAdditionalElementType != AdditionalHorizontalElementType.AddedAsExternalElement)
                {
                    additionalHorizontalShortNoggingsCreator = new AdditionalHorizontalShortNoggingsCreator(frameManager.FrameHost, frameManager, _framingUpdater);
                }
                foreach (AdditionalElementCreateData currentSegment in modifiedGroup)
                {
                    // A blank key means ungrouped: each member then acts as its own main segment
                    // and gets no offsets from another one.
                    if (string.IsNullOrWhiteSpace(group.Key))
                    {
                        mainGroupSegment = currentSegment;
                    }
                    else
                    {
                        // Member offsets are derived from the main segment, so every member
                        // follows its placement.
                        AditionalElementCreator.CalculateOffsetsHorizontal(mainGroupSegment, currentSegment);
                    }

                    if (additionalHorizontalShortNoggingsCreator != null)
                    {
                        additionalHorizontalShortNoggingsCreator.Update(mainGroupSegment, currentSegment, ref deleteThese);
                    }
                    else if (mainGroupSegment.HorizontalAdditionalElementType.IsExternal())
                    {
                        // External members are called with a beam count of 1, while noggings below
                        // use the block's total beam count.
                        UtilsWallPlus.RemoveAddSegmentFramingBeams(currentSegment.CreatedSegment, 1, _doc);
                        // If the segment has no beam, null is passed and UpdateAdditionalExternal
                        // changes nothing.
                        UpdateAdditionalExternal(frameManager, currentSegment?.CreatedSegment?.GetAllBeams(_doc)?.FirstOrDefault(), currentSegment);
                    }
                    else
                    {
                        // Brings the member's beams to the count its nogging block defines and
                        // clears nested elements before the rebuild.
                        UtilsWallPlus.RemoveAddSegmentFramingBeams(currentSegment.CreatedSegment, mainGroupSegment.NoggingSettings.Block.Block.Definition.GetTotalBeamCount(), _doc);
                        currentSegment.RemoveNested(_doc);
                        // Checked after the nested elements were removed, so a cancelled run
                        // leaves this member without rebuilt beams.
                        if (Progress.IsShown && Progress.WasTerminatedByUser) { return true; }


                        // A long nogging is built only when the main segment has start and end
                        // segments whose beams are family instances, an insert line exists and no
                        // opening box crosses it. Every other case takes the fallback below.
                        bool createAdditionalAsSimpleNogging = false;
                        if (mainGroupSegment.StartSegment != null && mainGroupSegment.EndSegment != null)
                        {
                            FamilyInstance startBeam = mainGroupSegment.StartSegment.GetSegmentBeamAndRefreshInfo(_doc, _frameManager) as FamilyInstance;
                            FamilyInstance endBeam = mainGroupSegment.EndSegment.GetSegmentBeamAndRefreshInfo(_doc, _frameManager) as FamilyInstance;
                            if (startBeam != null && endBeam != null)
                            {

                                // Refreshes the member's own start and end info; the returned
                                // beams are not used, but the insert line is computed from this
                                // member next.
                                currentSegment.StartSegment.GetSegmentBeamAndRefreshInfo(_doc, _frameManager);
                                currentSegment.EndSegment.GetSegmentBeamAndRefreshInfo(_doc, _frameManager);

                                Line insertLine = AdditionalHorizontalLongNoggingsCreator.GetHorizontalAdditionalInsertLine(mainGroupSegment, currentSegment, frameManager);
                                if (insertLine != null)
                                {
                                    // A null or empty box list means no opening can block the
                                    // line.
                                    bool intersectsOpening = openingBoxes != null && openingBoxes.Count > 0 && openingBoxes.Any(x => x.IsIntersecting(insertLine, false));
                                    if (intersectsOpening)
                                    {
                                        createAdditionalAsSimpleNogging = true;
                                    }
                                    else
                                    {
                                        new AdditionalHorizontalLongNoggingsCreator(frame, frameManager.FrameHost, frameManager, openingBoxes).CreateUpdate(currentSegment, mainGroupSegment, 1, frameManager);
                                    }
                                }
                                else
                                {
                                    createAdditionalAsSimpleNogging = true;
                                }
                            }
                            else
                            {
                                createAdditionalAsSimpleNogging = true;
                            }
                        }
                        else
                        {
                            createAdditionalAsSimpleNogging = true;
                        }

                        // In the fallback, no beam is created for non-external members. A member
                        // is dropped from the list when the key is blank or the group, counted as
                        // passed in before SyncCount, has one member. Members of larger groups
                        // stay in the list without new beams.
                        if (createAdditionalAsSimpleNogging)
                        {
                            if (mainGroupSegment.HorizontalAdditionalElementType != AdditionalHorizontalElementType.AddedAsExternalElement)
                            {
                                bool userAddedNogging = false;
                                if (string.IsNullOrWhiteSpace(group.Key))
                                {
                                    userAddedNogging = true;
                                }
                                else
                                {
                                    if (group.Count() == 1) //UserAdded
                                    {
                                        userAddedNogging = true;
                                    }
                                }
                                try
                                {
                                    if (userAddedNogging)
                                    {
                                        deleteThese.Add(currentSegment);
                                    }
                                    continue;
                                }
                                catch { continue; }
                            }
                            else
                            {
                                // For external groups, every member is unregistered from StudInfo
                                // and queued for removal, but the Revit instances are not deleted.
                                // Later members that fall back queue the same entries again;
                                // List.Remove of an entry that is already gone just returns false.
                                group.ForEachExt(x => { x.CreatedSegment.ProfileCurve.GetAllBeams(_doc, true).ForEach(StudInfo.Remove); });
                                group.ForEachExt(x => { deleteThese.Add(x); });
                            }
                        }
                    }
                }
            }
            catch { }

            // Also reached after a caught exception, so an error is reported as not cancelled.
            return false;
        }

        /// <summary>
        /// Moves an external beam onto the frame plane. The projected line becomes both the
        /// segment's profile curve and the beam's location, keeping the join-allowed state of end
        /// 0. Layer width is set before and after the relocation, and a null projection leaves the
        /// curve and location unchanged.
        /// </summary>
        private void UpdateAdditionalExternal(WallFramingManager frameManager, FamilyInstance additionalBeam, AdditionalElementCreateData currentSegment)
        {
            if (additionalBeam != null)
            {
                BeamCreator.SetCurentLayerWidth(additionalBeam, frameManager.Frame.GetCurrentLayerWidth());
                Line exAdLine = AddExternalAsAdditonal.AddExternalElemetsAsHorAdditional.ProjectExternalAddinionalElementLineToFramePlane(additionalBeam, _frameManager);
                if (exAdLine != null)
                {
                    currentSegment.CreatedSegment.ProfileCurve.SetCurve(exAdLine);
                    UtilsWallPlus.AssignLocationCurve(additionalBeam, exAdLine, additionalBeam.Symbol, currentSegment.CreatedSegment.ProfileCurve.FramingBeamsMngr, StructuralFramingUtils.IsJoinAllowedAtEnd(additionalBeam, 0));
                }
                BeamCreator.SetCurentLayerWidth(additionalBeam, frameManager.Frame.GetCurrentLayerWidth());
            }
        }

        /// <summary>
        /// Matches a keyed group's member count to mainGroupSegment.Number and returns the members
        /// to iterate. Blank keys return modifiedGroup as passed in.
        /// </summary>
        private MyGrouping<string, AdditionalElementCreateData> SyncCount(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes, IGrouping<string, AdditionalElementCreateData> group, List<AdditionalElementCreateData> deleteThese, AdditionalElementCreateData mainGroupSegment, MyGrouping<string, AdditionalElementCreateData> modifiedGroup)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(group.Key))
                {
                    List<AdditionalElementCreateData> modifiedGr = group.ToList();
                    // Renumbers members 1..n in their current order and closes gaps: numbers 2, 5
                    // and 9 become 1, 2 and 3. The list holds the same objects as the group, so
                    // the new numbers are seen through the group too.
                    modifiedGr = modifiedGr.OrderBy(x => x.NumberInGroup).ToList();
                    for (int i = 0; i < modifiedGr.Count; i++)
                    {
                        modifiedGr[i].NumberInGroup = i + 1;
                    }
                    // Example: with 5 members and Number 3, members 4 and 5 are removed; with 2
                    // members and Number 4, clones numbered 3 and 4 are added.
                    int requiredGroupSize = mainGroupSegment.Number;
                    if (group.Count() > requiredGroupSize)
                    {
                        List<AdditionalElementCreateData> modifiedGr2 = group.ToList();
                        List<AdditionalElementCreateData> toBeDeleted = modifiedGr2.FindAll(x => x.NumberInGroup > requiredGroupSize);
                        toBeDeleted.ForEach(y => deleteThese.Add(y));
                        toBeDeleted.ForEach(x =>
                        {
                            try
                            {
                                // Surplus non-external members lose all their beams. External ones
                                // are only unregistered from StudInfo, so their Revit instances
                                // remain.
                                if (x.HorizontalAdditionalElementType != AdditionalHorizontalElementType.AddedAsExternalElement)
                                {
                                    x.DeleteAllBeams(_doc);
                                }
                                else
                                {
                                    x.CreatedSegment.ProfileCurve.GetAllBeams(_doc, true).ForEach(StudInfo.Remove);
                                }
                            }
                            catch { }
                        });

                        // The trimmed list replaces the group, so the caller's loop skips the
                        // removed members.
                        modifiedGr2.RemoveAll(x => x.NumberInGroup > requiredGroupSize);
                        modifiedGroup = new MyGrouping<string, AdditionalElementCreateData>(group.Key, modifiedGr2);
                    }
                    else if (group.Count() < requiredGroupSize && (mainGroupSegment.HorizontalAdditionalElementType != AdditionalHorizontalElementType.AddedAsExternalElement))
                    {
                        List<AdditionalElementCreateData> newElements = new List<AdditionalElementCreateData>();

                        AdditionalHorizontalLongNoggingsCreator additionalHorizontalLongNoggingsCreator = null;
                        AdditionalHorizontalShortNoggingsCreator additionalHorizontalShortNoggingsCreator = null;
                        // One creator is chosen for all clones, and exactly one of the two is
                        // non-null, so each clone is built by exactly one of them.
                        if (mainGroupSegment.NoggingSettings.Settings.IsShortBays())
                        {
                            additionalHorizontalShortNoggingsCreator = new AdditionalHorizontalShortNoggingsCreator(frameManager.FrameHost, frameManager, _framingUpdater);
                        }
                        else
                        {
                            additionalHorizontalLongNoggingsCreator = new AdditionalHorizontalLongNoggingsCreator(frameManager.Frame, frameManager.FrameHost, frameManager, openingBoxes);
                        }
                        for (int i = group.Count() + 1; i <= requiredGroupSize; i++)
                        {
                            // Each clone copies the main segment, takes the next number and gets
                            // its offsets from the main segment before its beams are created.
                            AdditionalElementCreateData clone = new AdditionalElementCreateData(mainGroupSegment);
                            clone.NumberInGroup = i;
                            AditionalElementCreator.CalculateOffsetsHorizontal(mainGroupSegment, clone);
                            additionalHorizontalLongNoggingsCreator?.CreateUpdate(clone, mainGroupSegment, i, frameManager);
                            additionalHorizontalShortNoggingsCreator?.Create(mainGroupSegment, clone, frameManager);
                            newElements.Add(clone);
                        }

                        // Old members come first, then the clones in number order.
                        List<AdditionalElementCreateData> oldPlusNewElements = group.ToList();
                        oldPlusNewElements.AddRange(newElements);

                        modifiedGroup = new MyGrouping<string, AdditionalElementCreateData>(group.Key, oldPlusNewElements);
                    }
                }
            }
            catch { }

            return modifiedGroup;
        }
        /// <summary>
        /// Gives each element with a blank GroupUid a new GUID, NumberInGroup 1 and array number 1,
        /// so each becomes the main segment of a group of its own.
        /// </summary>
        private static void InitEmptyHorizontalAdditionalGroupValues(TotalFrame frame)
        {
            foreach (AdditionalElementCreateData addElOne in frame.AdditionalElementsManager.Horizontal.FindAll(x => string.IsNullOrWhiteSpace(x.GroupUid)))
            {
                addElOne.NoggingSettings.Settings.Array1.Number = 1;
                addElOne.NumberInGroup = 1;
                addElOne.GroupUid = Guid.NewGuid().ToString();
            }
        }

        /// <summary>
        /// Deletes the group only when its main segment has DeleteGroup set, keeping external Revit
        /// instances. Returns false for an empty group, where no main segment is found.
        /// </summary>
        private static bool DeleteAdditionalHorizontalGroupIfDeleteNeeded(TotalFrame frame, IGrouping<string, AdditionalElementCreateData> group, Document doc)
        {
            bool deleted = false;
            AdditionalElementCreateData mainGroupSegment = GetMainHorizontalGroupElement(@group);
            if (mainGroupSegment != null)
            {
                if (mainGroupSegment.DeleteGroup)
                {
                    DeleteAdditionalHorizontalGroup(group, mainGroupSegment, frame, doc, false);
                    deleted = true;
                }
            }

            return deleted;
        }

        /// <summary>
        /// Deletes a group by uid and returns true only when a group with that key exists and has a
        /// main segment. deleteExternalElementInstances decides whether external members' Revit
        /// instances are deleted or only unregistered.
        /// </summary>
        public static bool DeleteAdditionalHorizontalGroup(TotalFrame frame, string groupUid, Document doc, bool deleteExternalElementInstances)
        {
            bool deletedSuccess = false;
            IGrouping<string, AdditionalElementCreateData> group = frame.AdditionalElementsManager.Horizontal.GroupBy(x => x.GroupUid)?.FirstOrDefault(x => x.Key == groupUid);
            if (group != null)
            {
                AdditionalElementCreateData mainGroupSegment = GetMainHorizontalGroupElement(group);
                if (mainGroupSegment != null)
                {
                    DeleteAdditionalHorizontalGroup(group, mainGroupSegment, frame, doc, deleteExternalElementInstances);
                    deletedSuccess = true;
                }
            }

            return deletedSuccess;
        }
        /// <summary>
        /// The main segment's type alone decides how the beams of every member are handled.
        /// Afterwards all members are removed from the frame's list, while iteration runs over a
        /// copy of the group.
        /// </summary>
        private static void DeleteAdditionalHorizontalGroup(IGrouping<string, AdditionalElementCreateData> group, AdditionalElementCreateData mainGroupSegment, TotalFrame frame, Document doc, bool deleteExternalElementInstances = false)
        {
            if (mainGroupSegment.HorizontalAdditionalElementType.IsExternal() && !deleteExternalElementInstances)
            {
                group.ToList().ForEach(x => { x.CreatedSegment.ProfileCurve.GetAllBeams(doc, true).ForEach(StudInfo.Remove); });
            }
            else
            {
                group.ToList().ForEach(x => { x.DeleteAllBeams(doc); });
            }
            group.ToList().ForEach(x => { frame.AdditionalElementsManager.Horizontal.Remove(x); });
        }



        #region Other
        /// <summary>
        /// The lowest NumberInGroup wins, and on ties the first such member in group order is
        /// returned. For an empty group Min throws, and the catch turns that into null.
        /// </summary>
        public static AdditionalElementCreateData GetMainHorizontalGroupElement(IGrouping<string, AdditionalElementCreateData> group)
        {
            AdditionalElementCreateData mainGroupSegment = null;
            try
            {
                int minNumber = group.Min(x => x.NumberInGroup);
                mainGroupSegment = group.FirstOrDefault(x => x.NumberInGroup == minNumber);
            }
            catch { }

            return mainGroupSegment;
        }

        /// <summary>
        /// Finds the main element in the frame's current list rather than in a grouping. Returns
        /// hor itself when its GroupUid is blank or no list entry shares that uid.
        /// </summary>
        public static AdditionalElementCreateData GetMainGroupElementAdditionHorizontal(AdditionalElementCreateData hor, TotalFrame frame)
        {
            if (!string.IsNullOrWhiteSpace(hor.GroupUid))
            {
                List<AdditionalElementCreateData> group = frame.AdditionalElementsManager.Horizontal
                    .FindAll(x => x.GroupUid == hor.GroupUid);
                if (group.Count > 0)
                {
                    int minNumber = group.Min(x => x.NumberInGroup);
                    hor = group.Find(x => x.NumberInGroup == minNumber);
                }
            }

            return hor;
        }
        #endregion
    }
}
