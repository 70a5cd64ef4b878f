/*
 * Records nogging splits at a chosen stud in a wall frame, rebuilds the frame, and can also clear
 * those records. PromptToSplitNogging runs the interactive path: the first nogging pick fixes the
 * frame, further noggings are picked until the prompt returns null, and then a stud is picked and
 * everything is handed to Split. Split adds one SegmentSplitInfo to the nogging manager that owns
 * each picked beam and runs FramingUpdater once at the end. PromtToDeleteSplits and
 * DeleteNoggingSplits empty every split list of a frame's nogging managers and update only the
 * frames that changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.NoggingSplit
{
    [Serializable]
    public class NoggingSplitManager
    {
        public NoggingSplitManager() { }
        /// <summary>
        /// Does nothing unless frame, plates and stud are all non-null. Plates for which no owning
        /// nogging manager is found are skipped. The frame is rebuilt once, after the loop, and
        /// only if at least one split record was added.
        /// </summary>
        public void Split(FramingHost frameHost, TotalFrame frame, FamilyInstance stud, List<FamilyInstance> plates)
        {
            if (frame != null && plates != null && stud != null)
            {
                bool isChangedNogging = false;

                foreach (FamilyInstance plate in plates)
                {
                    // Only the out manager decides whether this plate is split; the returned
                    // segment supplies the nogging number stored in the record.
                    HorizontalFrameSegment nogging = frame.FindNoggingsByBeamUid(plate.UniqueId, out NoggingsManager nogsManagerOfNogging);
                    if (nogsManagerOfNogging != null)
                    {
                        // The stud's first end point becomes the origin of the split plane below.
                        Line line = stud.GetLocationCurveLineAsCopy();

                        SegmentSplitInfo split = new SegmentSplitInfo()
                        {
                            SplitPlateType = SplitPlateTypes.OneWithNumber,
                            SplitReason = SplitReasons.NoggingSplit
                        };

                        split.Settings.Add(SettingsConstants.SplitingStudUID, stud.UniqueId);
                        split.Settings.Add(SettingsConstants.PlateNumber, -99);
                        split.Settings.Add(SettingsConstants.NoggingNumber, nogging.Number);

                        // Index 2 is stored when a nogging in Noggings2 has a profile curve
                        // holding this plate's beam, and 1 otherwise. A null Noggings2 makes the
                        // conditional access yield null, so it also falls to 1.
                        if (nogsManagerOfNogging.Noggings2?.Find(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(plate.UniqueId)) != null)
                        {
                            split.Settings.Add(SettingsConstants.IndexOfNoggingsInNoggingManager, 2);
                        }
                        else
                        {
                            split.Settings.Add(SettingsConstants.IndexOfNoggingsInNoggingManager, 1);
                        }

                        // The plane is built from the frame's start-to-end direction and the stud
                        // line's first end point, so every plate in this call shares the same
                        // plane.
                        split.SplitPlane = new FrameDatumPlane(frameHost, PlaneUtils.NewPlane(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), CurveUtils.GetEndPoint(line, 0)));

                        // The record is only queued on the manager; nothing in the model changes
                        // until the update below.
                        nogsManagerOfNogging.Splits.Splits.Add(split);

                        isChangedNogging = true;
                    }
                }

                if (isChangedNogging)
                {
                    FramingUpdater frameUpdater = new FramingUpdater(frameHost, frame);
                    frameUpdater.UpdateFrame(frame, true);
                }
            }
        }

        /// <summary>
        /// Returns Succeeded when no frame is picked, the frame is an arc, or no stud is picked,
        /// and no split is made in those cases. Returns Cancelled only when the frame has no main
        /// layer.
        /// </summary>
        public static Result PromptToSplitNogging(UIDocument uiDoc, Action<FramingHost> hostObjectStructureChanged)
        {
            XYZ pickedPoint;
            bool amountOfFramesGreater = true;

            WallAndFrames frameFromPickedNogging = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc,
                out FamilyInstance firstSelectedNogging,
                out pickedPoint, amountOfFramesGreater,
                FramingLocalizationUtils.GetString("messageSelectNoggingForSplit"),
                new OnlyNoggingsSelectionFilter());

            SelectionUtils.ClearSelection(uiDoc);

            if (frameFromPickedNogging != null)
            {
                if (!frameFromPickedNogging.IsArc(false))
                {
                    if (frameFromPickedNogging.Frames[0].LayerInfo.MainLayer == null)
                    {
                        // Before cancelling, the caller's callback receives the host whose
                        // structure lacks a main layer.
                        hostObjectStructureChanged(frameFromPickedNogging.FrameHost);
                        return Result.Cancelled;
                    }

                    // The first pick seeds the list. Each later pick is appended, and the loop
                    // ends on the first null result.
                    List<FamilyInstance> noggings = new List<FamilyInstance>() { firstSelectedNogging };
                    FamilyInstance selectedNogging;
                    do
                    {
                        selectedNogging = SelectionUtils.PromptUserToSelectInModel(
                            uiDoc, ObjectType.Element,
                            new OnlyNoggingsSelectionFilter(frameFromPickedNogging.Frames[0]),
                            FramingLocalizationUtils.GetString("messageSelectMultipleNoggingForSplit"),
                            true) as FamilyInstance;

                        if (selectedNogging != null)
                        {
                            noggings.Add(selectedNogging);
                        }

                    } while (selectedNogging != null);

                    // The stud is picked last. The split plane comes from its location line, not
                    // from the picked point.
                    FamilyInstance stud = WallStudSelectionManager.GetSingleStud(uiDoc, out pickedPoint, FramingLocalizationUtils.GetString("messagePickStudForNoggingSplit"),
                        new VerticalJoistOrStudLineSelectionFilter(uiDoc.Document), true);

                    if (stud != null)
                    {
                        NoggingSplitManager nsm = new NoggingSplitManager();
                        nsm.Split(frameFromPickedNogging.FrameHost, frameFromPickedNogging.Frames[0], stud, noggings);
                    }
                }
            }
            return Result.Succeeded;
        }

        public static Result PromtToDeleteSplits(UIDocument uiDoc)
        {
            // Hosts and frames come from the current selection or picks. An empty result returns
            // Succeeded with no changes.
            List<WallAndFrames> wafs = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "", false, false, false, false, false, true);

            if (wafs.Any())
            {
                foreach (var waf in wafs)
                {
                    foreach (var frame in waf.Frames)
                    {
                        if (DeleteNoggingSplits(frame))
                        {
                            FramingUpdater frameUpdater = FramingUpdater.GetUpdaterForFrame(waf.FrameHost, frame);

                            // A true result returns Cancelled at once, so later frames and hosts
                            // are left unprocessed.
                            if (frameUpdater.UpdateFrame(frame, true))
                            {
                                return Result.Cancelled;
                            }
                        }
                    }
                }
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Returns true if any manager had a non-empty split list that was cleared. Returns false
        /// for a null frame, a null manager collection, or a frame with nothing to clear.
        /// </summary>
        public static bool DeleteNoggingSplits(TotalFrame frame)
        {
            bool existingSplitsCleared = false;
            if (frame != null)
            {
                var noggingManagers = frame.GetNoggingManagers(true, true, true);

                if (noggingManagers == null)
                {
                    return existingSplitsCleared;
                }

                noggingManagers.ForEachExt(nm =>
                {
                    // Null managers, null split containers and empty lists are all skipped without
                    // changing the flag.
                    if (nm != null && nm.Splits?.Splits?.Any() == true)
                    {
                        nm.Splits.Splits.Clear();
                        existingSplitsCleared = true;
                    }
                });
            }
            return existingSplitsCleared;
        }
    }
}
