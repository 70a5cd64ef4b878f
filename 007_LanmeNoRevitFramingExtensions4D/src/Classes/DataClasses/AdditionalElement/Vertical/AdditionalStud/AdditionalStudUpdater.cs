/*
 * Brings the stored data of the frame's additional vertical studs (AdditionalElementManager.Vertical)
 * in line with the model and rebuilds their beams, the way AdditionalVerticalSupportStudGroupUpdater
 * does for support studs. The studs are grouped by GroupUid; a group whose main member (lowest
 * NumberInGroup) has DeleteGroup set loses its beams and entries. Every other group is resized to its
 * main member's Number and each member is rebuilt as a vertical block: its zero point comes from its
 * lock settings (VerticalBlockBase), and each beam of the block's join definition gets its insert line
 * from that point. Members that cannot be placed are dropped from the list. Errors are swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalBlock;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud;

public class AdditionalStudUpdater : VerticalBlockBase
{
    private readonly Document _doc;

    /// <summary>
    /// Callers build it on the host document; the frame manager comes with each update call, which
    /// then works through an updater bound to that manager.
    /// </summary>
    public AdditionalStudUpdater(Document doc) : base(null, null)
    {
        _doc = doc;
    }

    private AdditionalStudUpdater(WallFramingManager frameManager, FramePolygon framePolygon)
        : base(frameManager, framePolygon)
    {
        _doc = frameManager.FrameHost.Document;
    }

    public void UpdateVerticalAdditionalElements(FramingUpdater updater, TotalFrame frame,
        WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes,
        List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
    {
        try
        {
            var vertical = frame.AdditionalElementsManager?.Vertical;
            if (vertical == null)
            {
                return;
            }

            InitEmptyVerticalGroupValues(frame);
            // Deletion runs first, so the update pass groups a list without deleted groups.
            foreach (var group in vertical.GroupBy(x => x.GroupUid).ToList())
            {
                DeleteAdditionalVerticalGroupIfDeleteNeeded(frame, group, _doc);
            }

            var bound = new AdditionalStudUpdater(frameManager, FramePolygon.GetFramePolygon(updater));
            var deleteThese = new List<AdditionalVerticalCreateData>();
            foreach (var group in vertical.GroupBy(x => x.GroupUid).ToList())
            {
                // True means the user cancelled through the progress bar.
                if (bound.UpdateAdditionalVerticalGroup(group, deleteThese))
                {
                    return;
                }
            }

            deleteThese.ForEach(x => vertical.Remove(x));
        }
        catch
        {
            //ignore
        }
    }

    /// <summary>
    /// The full update's steps for the group of the given element only, followed by a short update
    /// of the frame (marks, cuts, formulas).
    /// </summary>
    public void UpdateSingleAdditionalVerticalAdditionalElement(FramingUpdater updater,
        AdditionalVerticalCreateData single, TotalFrame frame, WallFramingManager frameManager,
        List<OrientedXYZBox> openingBoxes, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
    {
        try
        {
            InitEmptyVerticalGroupValues(frame);
            var selectedGroup = new MyGrouping<string, AdditionalVerticalCreateData>(single.GroupUid,
                frame.AdditionalElementsManager.Vertical.FindAll(x => x.GroupUid == single.GroupUid));

            if (DeleteAdditionalVerticalGroupIfDeleteNeeded(frame, selectedGroup, _doc))
            {
                return;
            }

            var bound = new AdditionalStudUpdater(frameManager, FramePolygon.GetFramePolygon(updater));
            var deleteThese = new List<AdditionalVerticalCreateData>();
            if (bound.UpdateAdditionalVerticalGroup(selectedGroup, deleteThese))
            {
                return;
            }

            deleteThese.ForEach(x => frame.AdditionalElementsManager.Vertical.Remove(x));

            var beams = frame.AdditionalElementsManager.Vertical.FindAll(x => x.GroupUid == single.GroupUid)
                .SelectMany(x => x.CreatedSegment?.GetAllBeams(_doc) ?? new List<FamilyInstance>()).ToList();
            FrameMarker.GetFrameMarker(frame, frameManager.FrameHost)
                .SetFramingMark(beams, StudType.VerAdditionalElementStud);

            new AdditionalVerticalElementShortUpdater(frameManager, openingBoxes).Update(frame);
        }
        catch
        {
            //ignore
        }
    }

    public bool DeleteAdditionalVerticalGroupIfDeleteNeeded(TotalFrame frame,
        IGrouping<string, AdditionalVerticalCreateData> group)
    {
        return DeleteAdditionalVerticalGroupIfDeleteNeeded(frame, group, _doc);
    }

    /// <summary>
    /// Returns true when the group's main member has DeleteGroup set; then the beams of every member
    /// are removed and all members leave the Vertical list. An empty group or an error gives false.
    /// </summary>
    public static bool DeleteAdditionalVerticalGroupIfDeleteNeeded(TotalFrame frame,
        IGrouping<string, AdditionalVerticalCreateData> group, Document doc)
    {
        try
        {
            var mainGroupSegment = GetMainGroupSegment(group);
            if (mainGroupSegment is { DeleteGroup: true })
            {
                var members = group.ToList();
                members.ForEach(x => x.DeleteAllBeams(doc));
                members.ForEach(x => frame.AdditionalElementsManager.Vertical.Remove(x));
                return true;
            }
        }
        catch
        {
            //ignore
        }

        return false;
    }

    /// <summary>
    /// Returns true only when the user cancelled through the progress bar. Members whose rebuild
    /// fails, and surplus members, are added to deleteThese.
    /// </summary>
    private bool UpdateAdditionalVerticalGroup(IGrouping<string, AdditionalVerticalCreateData> group,
        List<AdditionalVerticalCreateData> deleteThese)
    {
        try
        {
            var mainGroupSegment = GetMainGroupSegment(group);
            var members = SyncCount(group, deleteThese, mainGroupSegment);
            foreach (var current in members)
            {
                if (string.IsNullOrWhiteSpace(group.Key))
                {
                    mainGroupSegment = current;
                }
                else
                {
                    AditionalElementCreator.CalculateOffsetsVertical(mainGroupSegment, current);
                }

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }

                if (!CreateUpdate(current, mainGroupSegment))
                {
                    deleteThese.Add(current);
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
    /// Makes the group hold mainGroupSegment.Number members (numbered 1 to count): surplus members
    /// lose their beams and are queued for removal, missing ones are made from the main member and
    /// added to the frame's Vertical list. Returns the members to rebuild.
    /// </summary>
    private List<AdditionalVerticalCreateData> SyncCount(IGrouping<string, AdditionalVerticalCreateData> group,
        List<AdditionalVerticalCreateData> deleteThese, AdditionalVerticalCreateData mainGroupSegment)
    {
        var members = group.ToList();
        if (string.IsNullOrWhiteSpace(group.Key) || mainGroupSegment == null)
        {
            return members;
        }

        var requiredGroupSize = mainGroupSegment.Number;
        if (members.Count > requiredGroupSize)
        {
            var surplus = members.FindAll(x => x.NumberInGroup > requiredGroupSize);
            surplus.ForEach(x =>
            {
                deleteThese.Add(x);
                try
                {
                    x.DeleteAllBeams(_doc);
                }
                catch
                {
                    //ignore
                }
            });
            members.RemoveAll(x => x.NumberInGroup > requiredGroupSize);
        }
        else if (members.Count < requiredGroupSize)
        {
            var added = new List<AdditionalVerticalCreateData>();
            for (var i = members.Count + 1; i <= requiredGroupSize; i++)
            {
                var newMember = new AdditionalVerticalCreateData(mainGroupSegment);
                newMember.CopyFieldsFrom(mainGroupSegment);
                newMember.NumberInGroup = i;
                newMember.AdditionalElementTag = mainGroupSegment.AdditionalElementTag;
                added.Add(newMember);
            }

            _frameManager.Frame.AdditionalElementsManager.Vertical.AddRange(added);
            members.AddRange(added);
        }

        return members;
    }

    /// <summary>
    /// Builds or moves the beams of one member as a vertical block at the member's zero point.
    /// False when no zero point or insert line can be found.
    /// </summary>
    private bool CreateUpdate(AdditionalVerticalCreateData current, AdditionalVerticalCreateData mainGroupSegment)
    {
        var zero = GetZeroPoint(current, current.Settings.LockToElementSettings,
            mainGroupSegment.Settings.LockToElementSettings);
        if (zero == null)
        {
            return false;
        }

        var fv = _frameManager.Frame.CommonWallFrameInfo.FrameV;
        var items = new CustomJoinAnalyzer(mainGroupSegment.Settings.Block, _frameManager.Frame.GetCurrentLayerWidth(), _doc)
            .AnalyzeT(zero, fv.LeftToRight, fv.Normal, fv.Normal, 0d);
        if (items == null || items.Count == 0)
        {
            return false;
        }

        var centerLine = GetInsertLine(zero, out _, items[0].Symbol.Symbol);
        if (centerLine == null)
        {
            return false;
        }

        current.InitAndSetCurve(centerLine);
        UtilsWallPlus.RemoveAddSegmentFramingBeams(current.CreatedSegment.ProfileCurve,
            mainGroupSegment.Settings.Block.Definition.GetTotalBeamCount(), _doc);

        for (var index = 0; index < items.Count; index++)
        {
            CreateUpdate(items[index], index, zero, current);
        }

        CustomJoinUpdaterUtils.SetBuildInPlaceParameter(current.CreatedSegment, _doc, mainGroupSegment.Settings.Block);
        return true;
    }

    private void CreateUpdate(CustomJoinItemAnalyzed item, int index, XYZ zero, AdditionalVerticalCreateData current)
    {
        try
        {
            var line = GetInsertLine(zero.Add(item.TranslationFromZeroXAxis), out var verticalSegment, item.Symbol.Symbol);
            if (line != null && !item.TranslationFromXAxisToYAxis.IsZeroLength())
            {
                line = line.CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis)) as Line;
            }

            var beamsMngr = current.CreatedSegment.ProfileCurve.FramingBeamsMngr;
            var beam = beamsMngr.FramingBeams[index].GetBeam(_doc) as FamilyInstance;
            if (BeamCreator.IsBeamLocked(beam))
            {
                return;
            }

            var disallowJoins = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins == true;
            if (beam != null)
            {
                UtilsWallPlus.AssignLocationCurve(beam, line, item.Symbol.Symbol, beamsMngr, disallowJoins);
            }
            else
            {
                beam = BeamCreator.CreateBeam(_frameManager.Frame.GetCreateBeamData(), _frameManager.FrameHost.UniqueId,
                    _doc, item.Symbol.Symbol, _frameManager.FrameHostLevel, line, disallowJoins);
                beamsMngr.FramingBeams[index] = new FramingBeam(beam);
            }

            UpdateParameters(beam, item, verticalSegment, beamsMngr.FramingBeams[index], current.Settings.LockToElementSettings);
        }
        catch
        {
            //ignore
        }
    }

    private static AdditionalVerticalCreateData GetMainGroupSegment(IGrouping<string, AdditionalVerticalCreateData> group)
    {
        try
        {
            var minNumber = group.Min(x => x.NumberInGroup);
            return group.FirstOrDefault(x => x.NumberInGroup == minNumber);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>Each stud without a GroupUid becomes a group of one.</summary>
    private static void InitEmptyVerticalGroupValues(TotalFrame frame)
    {
        foreach (var single in frame.AdditionalElementsManager.Vertical.FindAll(x => string.IsNullOrWhiteSpace(x.GroupUid)))
        {
            single.Number = 1;
            single.NumberInGroup = 1;
            single.GroupUid = Guid.NewGuid().ToString();
        }
    }
}
