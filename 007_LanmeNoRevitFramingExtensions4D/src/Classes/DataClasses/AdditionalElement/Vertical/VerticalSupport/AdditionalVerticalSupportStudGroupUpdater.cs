/*
 * Brings the stored data for groups of extra support studs in line with the model and rebuilds
 * their beams. UpdateSupportStuds groups the studs by GroupUid and makes two passes. The first
 * pass removes the beams and entries of every group whose lowest-numbered member has DeleteGroup
 * set. The second pass uses SyncCount to resize each remaining group to its main member's Number,
 * then rebuilds every member through VerticalSupportUpdater, with offsets taken from that main
 * member. Studs whose rebuild fails are gathered and dropped from the manager's list at the end,
 * and all errors are swallowed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Calculate;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.MenuBuilder;
using LanmeNo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.ExtensionMethods;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;

public class AdditionalVerticalSupportStudGroupUpdater
{
    private readonly WallFramingManager _frameManager;
    private readonly TotalFrame _frame;
    private readonly Document _doc;

    /// <summary>
    /// Takes the wall manager from the given updater, so both constructors end in the same setup.
    /// </summary>
    public AdditionalVerticalSupportStudGroupUpdater(FramingUpdater frameUpdater) : this(frameUpdater._frameManager)
    {
    }

    public AdditionalVerticalSupportStudGroupUpdater(WallFramingManager frameManager)
    {
        _frameManager = frameManager;
        // Frame and document are read once here, so later changes to the manager's Frame or
        // FrameHost are not seen by this object.
        _frame = _frameManager.Frame;
        _doc = _frameManager.FrameHost.Document;
    }

    public void UpdateSupportStuds(List<OrientedXYZBox> openingBoxes, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
    {
        // Curtain walls first pull their stud data from the curtain wall model, then go through
        // the same group update as other walls.
        if (CurtainWallAnalyzer.IsCurtainWall(_frameManager.FrameHost))
        {
            _frameManager.CurtainWallModel.GetUpdateSupportStudsFromCurtainWall();
        }

        UpdateVerticalSupportStuds(openingBoxes, openingBoxesFromElements);
    }

    private void UpdateVerticalSupportStuds(List<OrientedXYZBox> openingBoxes, List<OrientedBoundingBoxFromElements> openingBoxesFromElement)
    {
        try
        {
            // Without a vertical element list there is nothing to update.
            if (_frame.AdditionalElementsManager.Vertical == null)
            {
                return;
            }

            // Runs before any grouping, so each stud with a blank GroupUid gets a group of its own
            // instead of all of them falling into one blank-key group.
            InitEmptyVerticalSupportStudsGroupValues(_frame);
            // Deletion is a separate pass before updating, so the update loop below groups a list
            // that no longer holds deleted groups.
            foreach (var group in _frame.AdditionalElementsManager.VerticalSupportStuds.GroupBy(x => x.GroupUid))
            {
                DeleteAdditionalVerticalSupportStudGroupIfDeleteNeeded(_frame, _doc, group);
            }

            var deleteThese = new List<AdditionalVerticalAdditionalStudCreateData>();

            foreach (var group in _frame.AdditionalElementsManager.VerticalSupportStuds.GroupBy(x => x.GroupUid))
            {
                // A true result means the user cancelled through the progress bar. The method then
                // leaves at once, and studs already gathered in deleteThese stay in the list.
                var tryUpdate = UpdateAdditionalVerticalSupportStudGroup(openingBoxes, group, deleteThese, openingBoxesFromElement);
                if (tryUpdate)
                {
                    return;
                }
            }

            // Failed studs are removed only after every group was processed, so the list being
            // grouped does not change during the loop.
            deleteThese.ForEach(x => _frame.AdditionalElementsManager.VerticalSupportStuds.Remove(x));
        }
        catch
        {
            //ignore
        }
    }

    /// <summary>
    /// Runs the same steps as the full update, but only for the group the given stud belongs to,
    /// and then does a short update of that group.
    /// </summary>
    public void UpdateSingleAdditionalVerticalSupportStudAdditionalElement(AdditionalVerticalAdditionalStudCreateData single,
        List<OrientedXYZBox> openingBoxes,
        List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
    {
        try
        {
            InitEmptyVerticalSupportStudsGroupValues(_frame);
            //collect group as IGrouping
            var group = _frame.AdditionalElementsManager.VerticalSupportStuds.FindAll(x => x.GroupUid == single.GroupUid);
            // Wraps the found studs with the stud's GroupUid as key, giving the IGrouping that the
            // shared helpers take.
            var selectedGroup = new MyGrouping<string, AdditionalVerticalAdditionalStudCreateData>(single.GroupUid, group);

            // A deleted group needs no rebuild and no short update.
            if (DeleteAdditionalVerticalSupportStudGroupIfDeleteNeeded(_frame, _doc, selectedGroup))
            {
                return;
            }

            var deleteThese = new List<AdditionalVerticalAdditionalStudCreateData>();
            var tryUpdate = UpdateAdditionalVerticalSupportStudGroup(
                openingBoxes,
                selectedGroup,
                deleteThese,
                openingBoxesFromElements);
            if (tryUpdate)
            {
                return;
            }

            deleteThese.ForEach(x => _frame.AdditionalElementsManager.VerticalSupportStuds.Remove(x));

            // Reached only when the group was not deleted and the user did not cancel.
            VerticalSupportUpdater.ShortUpdate(_frameManager, single.GroupUid);
        }
        catch
        {
            //ignore
        }
    }

    /// <summary>
    /// Returns true only when the user cancelled through the progress bar; every other outcome,
    /// thrown errors included, returns false. Members whose rebuild fails are added to deleteThese
    /// when a list is given.
    /// </summary>
    public bool UpdateAdditionalVerticalSupportStudGroup(List<OrientedXYZBox> openingBoxes,
        IGrouping<string, AdditionalVerticalAdditionalStudCreateData> group,
        List<AdditionalVerticalAdditionalStudCreateData>? deleteThese,
        List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
    {
        try
        {
            AdditionalVerticalAdditionalStudCreateData? mainGroupSegment = null;
            try
            {
                // The main segment is the member with the lowest NumberInGroup, and it carries the
                // group's settings and required count. On an empty group Min throws, and the main
                // segment stays null.
                int minNumber = group.Min(x => x.NumberInGroup);
                mainGroupSegment = group.FirstOrDefault(x => x.NumberInGroup == minNumber);
            }
            catch
            {
                //ignore
            }

            // Starts as the incoming group; SyncCount may replace it with a trimmed or extended
            // set, and the loop below walks whichever set comes back.
            var modifiedGroup = new MyGrouping<string, AdditionalVerticalAdditionalStudCreateData>(group.Key, group);

            modifiedGroup = SyncCount(openingBoxes, group, deleteThese, openingBoxesFromElements,
                mainGroupSegment, modifiedGroup);

            var frameUpdater = new VerticalSupportUpdater(_frameManager, openingBoxes, openingBoxesFromElements);
            foreach (var singleCreateData in modifiedGroup)
            {
                ///start of subgroup create data loop
                if (string.IsNullOrWhiteSpace(group.Key))
                {
                    // With a blank key each stud acts as its own main segment, so no offsets are
                    // taken from another member.
                    mainGroupSegment = singleCreateData;
                }
                else
                {
                    // A grouped stud gets its position offsets from the main segment and its own
                    // NumberInGroup.
                    AditionalElementCreator.CalculateOffsetsVertical(mainGroupSegment, singleCreateData);
                }

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }

                var success = frameUpdater.CreateUpdateSupportStud(singleCreateData, mainGroupSegment);
                if (!success)
                {
                    deleteThese?.Add(singleCreateData);
                }
            }
        }
        catch
        {
            //ignore
        }

        return false;
    }

    /// <summary>
    /// Makes the group size match mainGroupSegment.Number by trimming or adding members, and
    /// returns the grouping to iterate next. Members are taken to be numbered 1 to count, since
    /// trimming selects by NumberInGroup and additions continue from count + 1. Example: Number 3
    /// with members 1 to 5 deletes the beams of members 4 and 5 and queues them in deleteThese.
    /// Number 3 with only member 1 creates members 2 and 3.
    /// </summary>
    private MyGrouping<string, AdditionalVerticalAdditionalStudCreateData> SyncCount(
        List<OrientedXYZBox> openingBoxes,
        IGrouping<string, AdditionalVerticalAdditionalStudCreateData> group,
        List<AdditionalVerticalAdditionalStudCreateData>? deleteThese,
        List<OrientedBoundingBoxFromElements> openingBoxesFromElements,
        AdditionalVerticalAdditionalStudCreateData? mainGroupSegment,
        MyGrouping<string, AdditionalVerticalAdditionalStudCreateData> modifiedGroup)
    {
        try
        {
            // Ungrouped studs have no count to keep.
            if (string.IsNullOrWhiteSpace(group.Key))
            {
                return modifiedGroup;
            }

            var requiredGroupSize = mainGroupSegment.Number;
            ///start of group count check and update
            /// if group count is larger than required, delete elements that are too many, delete create data that is too many
            if (group.Count() > requiredGroupSize)
            {
                //iterate from requiredGroupSize to max count to delete elements and create data
                var tempGroup = group.ToList();
                var deleteCreateData = tempGroup.FindAll(x => x.NumberInGroup > requiredGroupSize);
                deleteCreateData.ForEach(y => deleteThese.Add(y));
                deleteCreateData.ForEach(x =>
                    {
                        try
                        {
                            // Removes the beams of each surplus member from the document; a
                            // failure for one member does not stop the rest.
                            x.CreatedSegment.GetAllBeams(_doc).DeleteElements(_doc);
                        }
                        catch
                        {
                            //ignore
                        }
                    }
                );

                tempGroup.RemoveAll(x => x.NumberInGroup > requiredGroupSize);
                modifiedGroup = new MyGrouping<string, AdditionalVerticalAdditionalStudCreateData>(group.Key, tempGroup);
            }
            else if (group.Count() < requiredGroupSize)
            {
                //create new elements and create data because the old ones were deleted
                var frameUpdateHelper = new VerticalSupportUpdater(_frameManager, openingBoxes, openingBoxesFromElements);

                var createDataToAdd = new List<AdditionalVerticalAdditionalStudCreateData>();

                for (int i = group.Count() + 1; i <= requiredGroupSize; i++)
                {
                    // Each new member starts from the main segment's data and differs only in
                    // NumberInGroup and the offsets worked out from it.
                    var newSegmentCreateData = new AdditionalVerticalAdditionalStudCreateData(mainGroupSegment);
                    newSegmentCreateData.CopyFieldsFrom(mainGroupSegment);

                    newSegmentCreateData.NumberInGroup = i;
                    AditionalElementCreator.CalculateOffsetsVertical(mainGroupSegment, newSegmentCreateData);
                    newSegmentCreateData.AdditionalElementTag = mainGroupSegment.AdditionalElementTag;

                    // Missing start and end segment holders are created so the beam links below
                    // can be filled in.
                    if (newSegmentCreateData.StartSegment == null)
                    {
                        newSegmentCreateData.StartSegment = new LineBeamAndSegmentUID();
                    }

                    if (newSegmentCreateData.EndSegment == null)
                    {
                        newSegmentCreateData.EndSegment = new LineBeamAndSegmentUID();
                    }

                    var startLine = newSegmentCreateData.StartSegment.SegmentLine;
                    var endLine = newSegmentCreateData.EndSegment.SegmentLine;

                    // When the copied data has no beam line, the main segment's beam is looked up
                    // by its unique id, and its location line, element and id are stored. If that
                    // element is not a FamilyInstance, the line stays empty.
                    if (startLine == null)
                    {
                        if (CollectorUtils.GetElement(_frameManager.FrameHost.Document, mainGroupSegment.StartSegment.SegmentBeamUID) is FamilyInstance fi)
                        {
                            startLine = fi.GetLocationCurveLineAsCopy();
                            newSegmentCreateData.StartSegment.SegmentLine = startLine;
                            newSegmentCreateData.StartSegment.SegmentBeam = fi;
                            newSegmentCreateData.StartSegment.SegmentBeamUID = fi.UniqueId;
                        }
                    }

                    if (endLine == null)
                    {
                        if (CollectorUtils.GetElement(_frameManager.FrameHost.Document, mainGroupSegment.EndSegment.SegmentBeamUID) is FamilyInstance fi)
                        {
                            startLine = fi.GetLocationCurveLineAsCopy();
                            newSegmentCreateData.EndSegment.SegmentLine = startLine;
                            newSegmentCreateData.EndSegment.SegmentBeam = fi;
                            newSegmentCreateData.EndSegment.SegmentBeamUID = fi.UniqueId;
                        }
                    }

                    // Beams for the new member are built here, and the rebuild loop in
                    // UpdateAdditionalVerticalSupportStudGroup updates them again because they are
                    // part of the returned group.
                    frameUpdateHelper.CreateUpdateSupportStud(newSegmentCreateData, mainGroupSegment);
                    createDataToAdd.Add(newSegmentCreateData);
                }

                _frame.AdditionalElementsManager.VerticalSupportStuds.AddRange(createDataToAdd);
                //create list to avoid Invalid operation exception when updating the IEnumerable
                var tempGroup = group.ToList();

                tempGroup.AddRange(createDataToAdd);
                modifiedGroup = new MyGrouping<string, AdditionalVerticalAdditionalStudCreateData>(group.Key, tempGroup);
            }

            ///end of group count check and update
        }
        catch
        {
            //ignore
        }

        return modifiedGroup;
    }

    /// <summary>
    /// Acts only on wood walls with formulas for wood elements turned off, where it sets RIGHT_SIDE
    /// to false on the beam. Errors are ignored.
    /// </summary>
    public static void FixOldAdditionalStudFamilyStartEndAngleSituation(TotalFrame frame, Element additionalBeam)
    {
        try
        {
            if (!frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements && GLOBAL_STATE.IsWoodWall())
            {
                additionalBeam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, false);
            }
        }
        catch
        {
            //ignore
        }
    }

    /// <summary>
    /// Works like the method above but without the wood wall check: with formulas turned off, the
    /// beam's side is set to Right.
    /// </summary>
    public static void FixOldAdditionalStudFamilyStartEndAngleSituationNonAdditionsStud(TotalFrame frame, Element additionalBeam)
    {
        try
        {
            if (!frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements)
            {
                VerticalFrameSegment.SetSideParameterToBeam(additionalBeam, FrameSide.Right);
            }
        }
        catch
        {
            //ignore
        }
    }

    /// <summary>
    /// Gives each stud without a GroupUid a new unique id and makes it a group of one, with Number
    /// and NumberInGroup both set to 1. Studs that already have an id are left as they are.
    /// </summary>
    private static void InitEmptyVerticalSupportStudsGroupValues([NotNull] TotalFrame totalWallFrame)
    {
        var missingGroup = totalWallFrame.AdditionalElementsManager.VerticalSupportStuds.FindAll(x => string.IsNullOrWhiteSpace(x.GroupUid));
        foreach (var xSingle in missingGroup)
        {
            xSingle.Number = 1;
            xSingle.NumberInGroup = 1;
            xSingle.GroupUid = Guid.NewGuid().ToString();
        }
    }

    /// <summary>
    /// Returns true when the group's main member, the one with the lowest NumberInGroup, has
    /// DeleteGroup set. In that case the beams of every member are removed and all members leave
    /// the VerticalSupportStuds list. An empty group or a thrown error gives false.
    /// </summary>
    public static bool DeleteAdditionalVerticalSupportStudGroupIfDeleteNeeded(
        TotalFrame frame,
        Document doc,
        IGrouping<string, AdditionalVerticalAdditionalStudCreateData> group)
    {
        var result = false;
        try
        {
            AdditionalVerticalCreateData? mainGroupSegment = null;
            try
            {
                int minNumber = group.Min(x => x.NumberInGroup);
                mainGroupSegment = group.FirstOrDefault(x => x.NumberInGroup == minNumber);
            }
            catch
            {
                //ignore
            }

            // The pattern is false for a null main segment, so a group whose minimum could not be
            // found is kept.
            if (mainGroupSegment is { DeleteGroup: true })
            {
                // Members are copied to a list first because the next step removes them from the
                // manager's list.
                group.ToList().ForEach(x => x.CreatedSegment.ProfileCurve.RemoveAllBeams(doc));
                group.ToList().ForEach(x => frame.AdditionalElementsManager.VerticalSupportStuds.Remove(x));
                result = true;
            }
        }
        catch
        {
            //ignore
        }

        return result;
    }
}
