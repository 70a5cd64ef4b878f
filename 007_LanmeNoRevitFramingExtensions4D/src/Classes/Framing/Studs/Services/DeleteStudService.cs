/*
 * Deletes selected wall framing members and records each deletion on the frame data so the member
 * stays gone when the framing is rebuilt. The three public prompts differ only in the selection
 * filter; all of them pass the selected members, grouped by host and frame, to DeleteElements. For
 * each member, two special kinds (external free studs and additional vertical stud groups) are
 * removed directly; any other member has its segment looked up, gets the delete flag on its
 * framing beam, and its Revit element is deleted. GetVerticalFrameSegment is a shared segment
 * lookup, and the last two methods let other code act on the flag or copy it.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;

public class DeleteStudService
{
    /// <summary>
    /// Settings key for the delete flag: set to true here, read by DeleteStudIfHasDeleteSetting and
    /// copied by TransferDeleteStudSettings.
    /// </summary>
    public const string DeletedStudSettingKey = "DeleteThisElement";

    /// <summary>
    /// The filter limits the pick to vertical studs or joists.
    /// </summary>
    public static Result PromtToDeleteStuds(UIDocument uiDoc)
    {
        var framedHosts = WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc, new OnlyVerticalStudOrJoistSelectionFilter(), FramingLocalizationUtils.GetString("messageSelectStud", ""));
        return DeleteElements(uiDoc, framedHosts);
    }

    /// <summary>
    /// The filter accepts any frame element, so the special cases in SecialCasesDeleteElement can
    /// be reached from here as well.
    /// </summary>
    public static Result PromtToDeleteFrameElements(UIDocument uiDoc)
    {
        var framedHosts = WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc, new AnyFrameElementSelectionFilter(), FramingLocalizationUtils.GetString("messageSelectStud", ""));
        return DeleteElements(uiDoc, framedHosts);
    }

    /// <summary>
    /// Selection is limited by PromptToGetFrameElement to plates and noggings.
    /// </summary>
    public static Result PromtToDeletePlatesAndBnb(UIDocument uiDoc)
    {
        var framedHosts = PromptToGetFrameElement(uiDoc);
        return DeleteElements(uiDoc, framedHosts);
    }

    private static Result DeleteElements(UIDocument uiDoc, List<WallStudSelectionManager.FrameHostAndStudsWithFrame> selectedStudsByFrame)
    {
        foreach (var framedHost in selectedStudsByFrame)
        {
            foreach ((List<FamilyInstance> studs, TotalFrame frame) in framedHost.StudsInFrames)
            {
                // A null frame is skipped entirely, including the persist step below.
                if (frame != null)
                {
                    foreach (FamilyInstance selectedStud in studs)
                    {
                        // Members handled as special cases are already removed and must not also
                        // be flagged and deleted here.
                        if (SecialCasesDeleteElement(uiDoc, frame, selectedStud))
                        {
                            continue;
                        }
                        // A stud with no matching segment is neither flagged nor deleted, but its
                        // frame is still persisted.
                        VerticalFrameSegment? segmentByStud = frame.FindAnySegmentByBeamUid(selectedStud.UniqueId);
                        if (segmentByStud is not null)
                        {
                            // When no framing beam has the stud's unique id, every beam of the
                            // segment is flagged instead, so the whole segment is treated as
                            // deleted.
                            var framingBeam = segmentByStud?.ProfileCurve?.FramingBeamsMngr?.Find(selectedStud.UniqueId);
                            if (framingBeam != null)
                            {
                                framingBeam.SetSetting(DeletedStudSettingKey, true);
                            }
                            else if (segmentByStud?.ProfileCurve?.FramingBeamsMngr?.FramingBeams is not null)
                            {
                                segmentByStud.ProfileCurve.FramingBeamsMngr.FramingBeams.ForEach(x => x.SetSetting(DeletedStudSettingKey, true));
                            }
                            // The flag is written to the frame data before the element is deleted,
                            // so the choice outlives the element once the frame is persisted.
                            DocumentUtils.DeleteElement(uiDoc.Document, selectedStud);
                            // With short updates off, the frame is regenerated after each stud; a
                            // true return ends the command with Failed, which skips the remaining
                            // studs and this frame's persist.
                            if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible && FramingUpdater.GetUpdaterForFrame(framedHost.FrameHost, frame).UpdateFrame(frame, true))
                            {
                                return Result.Failed;
                            }
                        }
                    }
                    // Writes the edited frame data, flags included, back onto the host's main
                    // layer.
                    frame.PersistOn(framedHost.FrameHost, frame.LayerInfo.MainLayer);
                }
            }
        }

        // Succeeded depends only on something having been selected, not on whether anything was
        // actually deleted.
        return selectedStudsByFrame.Any() ? Result.Succeeded : Result.Failed;
    }

    /// <summary>
    /// Returns true when the stud was fully handled here, so the caller skips its normal
    /// flag-and-delete path.
    /// </summary>
    private static bool SecialCasesDeleteElement(UIDocument uiDoc, TotalFrame selectedFrame, FamilyInstance selectedStud)
    {
        // A stud found among the externally copied free studs is dropped from that list, and all
        // beams of its profile curve are removed from the document.
        VerticalFrameSegment? externalFreeStud = selectedFrame.FindExternalFreeStudSegmentByBeamUid(selectedStud.UniqueId, selectedFrame.ExternalAdditionalFrameElements?.CopiedFrameElements);
        if(externalFreeStud is not null)
        {
            selectedFrame.ExternalAdditionalFrameElements?.CopiedFrameElements.Remove(selectedStud);
            externalFreeStud.ProfileCurve.RemoveAllBeams(uiDoc.Document);
            return true;
        }

        // For an additional vertical stud, the group's main create data is marked DeleteGroup, and
        // all vertical create data sharing that group uid is gathered into a grouping that is
        // passed to AdditionalStudUpdater.DeleteAdditionalVerticalGroupIfDeleteNeeded.
        var vertStudCreateData = selectedFrame.SearchAdditionalVerticalStudCreateData(selectedStud.UniqueId);
        if (vertStudCreateData != null)
        {
            AdditionalVerticalCreateData? mainData = AdditionalElementManager.GetMainGroupElementAdditionalStud(selectedFrame, vertStudCreateData);
            mainData.DeleteGroup = true;
            var list = selectedFrame.AdditionalElementsManager?.Vertical?.FindAll(x => x.GroupUid == mainData!.GroupUid);
            MyGrouping<string, AdditionalVerticalCreateData> grouping = new(vertStudCreateData!.GroupUid, list!);
            AdditionalStudUpdater.DeleteAdditionalVerticalGroupIfDeleteNeeded(selectedFrame, grouping, uiDoc.Document);
            return true;
        }
        return false;
    }

    /// <summary>
    /// An element qualifies when its unique id matches a nogging or a plate segment in one of the
    /// cached frames.
    /// </summary>
    private static List<WallStudSelectionManager.FrameHostAndStudsWithFrame> PromptToGetFrameElement(UIDocument uiDoc)
    {
        return WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc, new CachedFramesFilterWithExistsInFramePredicate((TotalFrame frame, Element element) =>
        {
            return frame.FindNoggingsByBeamUid(element.UniqueId) != null || frame.SearchAnyPlateSegmentByBeamUid(element.UniqueId) != null;
        }), FramingLocalizationUtils.GetString("messageSelectPlate", ""));
    }

    /// <summary>
    /// Convenience overload that discards isSimpleMoveAndPin and never searches vertical support
    /// studs.
    /// </summary>
    public static IProfileCurve? GetVerticalFrameSegment(TotalFrame selectedFrame, FamilyInstance selectedStud, bool acceptSplitedStuds = false, bool acceptRidges = false, bool acceptVerticalNoggings = false)
    {
        return GetVerticalFrameSegment(selectedFrame, selectedStud, out _, acceptSplitedStuds, acceptVerticalSupportStuds: false, acceptRidges, acceptVerticalNoggings);
    }

    /// <summary>
    /// Lookup order: regular vertical studs, then bottom and top cripple studs, then each optional
    /// category in parameter order; the first match wins. isSimpleMoveAndPin tells the caller to
    /// pin the stud after changing it.
    /// </summary>
    public static IProfileCurve? GetVerticalFrameSegment(TotalFrame selectedFrame, FamilyInstance selectedStud, out bool isSimpleMoveAndPin,
        bool acceptSplitedStuds = false, bool acceptVerticalSupportStuds = false, bool acceptRidges = false, bool acceptVerticalNoggings = false)
    {
        isSimpleMoveAndPin = false;

        IProfileCurve? result = selectedFrame.SearchVerticalStud(selectedStud.UniqueId);
        result ??= selectedFrame.SearchBottomCrippleStuds(selectedStud.UniqueId);
        result ??= selectedFrame.SearchTopCrippleStuds(selectedStud.UniqueId);
        // The non-short-circuit & evaluates both bools, which gives the same result as && here.
        if (result is null & acceptSplitedStuds)
        {
            HorizontalFrameSegment? splittedSegment = VerticalFreeNoggingsFromHorSplitter.GetSplitedBeamSegmentBySplitedBeamSplitUid(selectedFrame, selectedStud.UniqueId);
            if (splittedSegment != null)
            {
                // A split horizontal segment is wrapped as a vertical segment around the selected
                // stud, so callers can treat it like any other stud.
                result = VerticalFrameSegment.Convert(selectedStud, splittedSegment);
                isSimpleMoveAndPin = true;
            }
        }
        if (result is null & acceptVerticalSupportStuds)
        {
            VerticalFrameSegment? addSegment = selectedFrame.SearchAdditionalVerticalSupportStud(selectedStud.UniqueId, returnCreatedSegment: true);
            if (addSegment is not null)
            {
                result = VerticalFrameSegment.Convert(selectedStud, addSegment);
            }

            isSimpleMoveAndPin = true;
        }
        if (result is null & acceptRidges)
        {
            result = selectedFrame.SearchTopRidgeStudsByBeamUid(selectedStud.UniqueId);
            result ??= selectedFrame.SearchBottomRidgeStudsByBeamUid(selectedStud.UniqueId);
            if (result is not null)
            {
                // Ridge segments are converted with the stud's unique id, so the result refers to
                // this specific stud.
                result = VerticalFrameSegment.Convert(selectedStud, result, selectedStud.UniqueId);
            }
        }
        if (result is null & acceptVerticalNoggings)
        {
            result = selectedFrame.SearchVerticalNoggingsByBeamUid(selectedStud.UniqueId);
        }
        return result;
    }

    /// <summary>
    /// Returns true only when the beam carries a true delete flag and something was removed. With
    /// onlyFramingBeam set, only that beam is removed; otherwise the whole profile curve is
    /// cleared. A flagged beam with onlyFramingBeam false and a null profileCurve returns false and
    /// removes nothing.
    /// </summary>
    public static bool DeleteStudIfHasDeleteSetting(FramingBeam? fb, Document doc, ProfileCurve? profileCurve, bool onlyFramingBeam = false)
    {
        if (fb != null && fb.GetBoolSetting(DeletedStudSettingKey))
        {
            if (onlyFramingBeam)
            {
                fb.RemoveAll(doc);
                return true;
            }
            if(profileCurve is not null)
            {
                profileCurve.RemoveAllBeams(doc);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The flag is copied only when the source has the key, and its stored value is copied even
    /// when it is false. The target's settings dictionary is created first if it is missing.
    /// </summary>
    public static void TransferDeleteStudSettings(FramingBeam? from, FramingBeam? to)
    {
        if (from?.HasSetting(DeletedStudSettingKey) == true && to != null)
        {
            to.Settings ??= new Utilities.SerializationUtils.SerializableDictionary<string, object>();
            to.SetSetting(DeletedStudSettingKey, from.GetBoolSetting(DeletedStudSettingKey));
        }
    }
}
