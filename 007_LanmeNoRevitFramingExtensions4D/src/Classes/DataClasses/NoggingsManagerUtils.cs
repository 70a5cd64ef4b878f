/*
 * Keeps a TotalFrame's nogging managers in line with the default configuration.
 * InitAllNoggingsManagers first resizes the manager lists to the configured counts, deleting the
 * beams of any surplus managers. It then fills in missing settings index by index and stamps each
 * manager's stud type. Finally RefreshNoggingsManagers flags external sources and enables
 * CrossVerticalCrippleStuds. The remaining helpers map a Revit beam back to its manager and its
 * array settings. Most steps swallow exceptions, so a failure leaves the frame partly updated
 * instead of throwing.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public static class NoggingsManagerUtils
    {
        /// <summary>
        /// With overrideSettings true, existing settings are replaced by the defaults.
        /// RefreshNoggingsManagers runs even when frame or defaultFrameInfo is null.
        /// </summary>
        public static void InitAllNoggingsManagers(FramingHost frameHost, TotalFrame frame, DefaultFrameInfo defaultFrameInfo, Document doc, bool overrideSettings = false)
        {
            if (frame != null && defaultFrameInfo != null)
            {
                SyncCount(doc, frame, defaultFrameInfo);
                // The private SyncCount resizes only the main and vertical lists; the cut-opening
                // list is not resized. Math.Min keeps each loop in range: with 3 cut-opening
                // managers and 2 configurations, only indexes 0 and 1 are initialised.
                for (int i = 0; i < Math.Min(frame.NoggingManagers.Managers.Count, defaultFrameInfo.NoggingsConfiguration.Noggings.Count); i++)
                {
                    frame.NoggingManagers.Managers[i] = InitNoggingManagerIfEmpty(frame.NoggingManagers.Managers[i], defaultFrameInfo.NoggingsConfiguration.Noggings[i], overrideSettings);
                    // The stud type is stamped on every call, whatever the value of
                    // overrideSettings.
                    frame.NoggingManagers.Managers[i].Settings.Settings.StudsType = StudType.NoggingStud;
                }
                for (int i = 0; i < Math.Min(frame.VerticalNoggingManagers.Managers.Count, defaultFrameInfo.VerticalNoggingsConfiguration.Noggings.Count); i++)
                {
                    frame.VerticalNoggingManagers.Managers[i] = InitNoggingManagerIfEmpty(frame.VerticalNoggingManagers.Managers[i], defaultFrameInfo.VerticalNoggingsConfiguration.Noggings[i], overrideSettings);
                    frame.VerticalNoggingManagers.Managers[i].Settings.Settings.StudsType = StudType.VerticalNoggingStud;
                }
                for (int i = 0; i < Math.Min(frame.CutOpeningNoggingManagers.Managers.Count, defaultFrameInfo.CutOpeningsConfiguration.Noggings.Count); i++)
                {
                    frame.CutOpeningNoggingManagers.Managers[i] = InitNoggingManagerIfEmpty(frame.CutOpeningNoggingManagers.Managers[i], defaultFrameInfo.CutOpeningsConfiguration.Noggings[i], overrideSettings);
                    frame.CutOpeningNoggingManagers.Managers[i].Settings.Settings.StudsType = StudType.CutOpeningStud;
                }
                try
                {
                    // Only the first vertical free configuration is used. If that list is empty,
                    // indexing throws and the catch leaves the manager unchanged.
                    frame.VerticalFreeNoggingManager = InitNoggingManagerIfEmpty(frame.VerticalFreeNoggingManager, defaultFrameInfo.VerticalFreeNoggingsConfiguration.Noggings[0], overrideSettings);
                    frame.VerticalFreeNoggingManager.Settings.Settings.StudsType = StudType.VerticalFreeNoggingStud;
                }
                catch { }
            }
            RefreshNoggingsManagers(frame, frameHost);
        }

        /// <summary>
        /// Both syncs share one try, so if the main sync throws, the vertical list is not synced.
        /// </summary>
        private static void SyncCount(Document doc, TotalFrame frame, DefaultFrameInfo defaultFrameInfo)
        {
            try
            {
                SyncCount(frame.NoggingManagers, defaultFrameInfo.NoggingsConfiguration, doc);
                SyncCount(frame.VerticalNoggingManagers, defaultFrameInfo.VerticalNoggingsConfiguration, doc);
            }
            catch { }
        }

        /// <summary>
        /// Public variant: it syncs only the main nogging managers, against the frame's own
        /// DefaultFrameInfo.
        /// </summary>
        public static void SyncCount(Document doc, TotalFrame frame)
        {
            try
            {
                SyncCount(frame.NoggingManagers, frame.DefaultFrameInfo.NoggingsConfiguration, doc);
            }
            catch { }
        }

        /// <summary>
        /// Trims from the end or appends at the end. For example, with 5 managers and 3
        /// configurations, indexes 4 and 3 have their beams deleted from the document and are then
        /// removed. With 2 managers and 4 configurations, new managers are appended for
        /// configurations 2 and 3.
        /// </summary>
        private static void SyncCount(NoggingManagers noggingManagers, DefaultConfig.ViewModel.Noggings.NoggingsConfiguration noggingsConfiguration, Document doc)
        {
            try
            {
                if (noggingManagers.Managers.Count != noggingsConfiguration.Noggings.Count)
                {
                    if (noggingManagers.Managers.Count > noggingsConfiguration.Noggings.Count)
                    {
                        // Walking backwards keeps RemoveAt from shifting the indexes the loop has
                        // not yet visited.
                        for (int i = noggingManagers.Managers.Count - 1; i >= noggingsConfiguration.Noggings.Count; i--)
                        {
                            DocumentUtils.DeleteElements(noggingManagers.Managers[i].GetAllBeams(doc), doc);
                            noggingManagers.Managers.RemoveAt(i);
                        }
                    }
                    else if (noggingManagers.Managers.Count < noggingsConfiguration.Noggings.Count)
                    {
                        for (int i = noggingManagers.Managers.Count; i < noggingsConfiguration.Noggings.Count; i++)
                        {
                            noggingManagers.Managers.Add(new NoggingsManager(noggingsConfiguration.Noggings[i]));
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// A null manager is replaced by a new one built from the defaults. An existing manager has
        /// its whole Settings object replaced only when its inner settings are missing or
        /// overrideSettings is set. A null defaultSettings returns nm as it came, which may be
        /// null.
        /// </summary>
        private static NoggingsManager InitNoggingManagerIfEmpty(NoggingsManager nm, DefaultConfig.ViewModel.Noggings.NoggingSettings defaultSettings, bool overrideSettings = false)
        {
            try
            {
                if (defaultSettings != null)
                {
                    if (nm == null)
                        return new NoggingsManager(defaultSettings);
                    else if (nm.Settings.Settings == null || overrideSettings)
                        nm.Settings = defaultSettings;
                }
            }
            catch { }
            return nm;
        }

        /// <summary>
        /// This NoggingInfo overload differs from the one above: on an existing manager it replaces
        /// only the inner Settings.Settings and keeps the wrapper.
        /// </summary>
        private static NoggingsManager InitNoggingManagerIfEmpty(NoggingsManager nm, DefaultConfig.ViewModel.Noggings.NoggingInfo defaultSettings, bool overrideSettings = false)
        {
            try
            {
                if (defaultSettings != null)
                {
                    if (nm == null)
                        return new NoggingsManager(new NoggingSettings(defaultSettings, (TotalFrame)null));
                    else if (nm.Settings.Settings == null || overrideSettings)
                        nm.Settings.Settings = defaultSettings;
                }
            }
            catch { }
            return nm;
        }

        /// <summary>
        /// A curtain-wall host gets its first main manager flagged as external. The vertical free
        /// manager is flagged for any non-null host.
        /// </summary>
        public static void RefreshNoggingsManagers(TotalFrame result, FramingHost frameHost)
        {
            try
            {
                if (frameHost != null)
                {
                    if (CurtainWallAnalyzer.IsCurtainWall(frameHost))
                    {
                        var firstManager = result.NoggingManagers.Managers.FirstOrDefault();
                        if (firstManager != null)
                            firstManager.IsNoggingsFromExternalSource = true;
                    }
                    if(result?.VerticalFreeNoggingManager!=null)
                    {
                        result.VerticalFreeNoggingManager.IsNoggingsFromExternalSource = true;
                    }
                }
            }
            catch { }
            // Runs outside the try and even when frameHost is null. Unless OPEN_ALL_TREE is set,
            // every manager returned by GetNoggingManagers gets CrossVerticalCrippleStuds set.
            if (!GLOBAL_SETTINGS.OPEN_ALL_TREE && result != null)
            {
                result.GetNoggingManagers(true, true).ForEach(SetCrossVertical);
            }
        }

        /// <summary>
        /// Reading Settings may create the wrapper lazily; any exception is ignored.
        /// </summary>
        private static void SetCrossVertical(NoggingsManager nm)
        {
            try
            {
                if (nm?.Settings.Settings != null)
                {
                    nm.Settings.Settings.CrossVerticalCrippleStuds = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Appends to the caller's list one entry for each beam of each segment in both arrays.
        /// Every entry carries the owning segment's UID and StudType.NoggingStud. A null manager
        /// adds nothing.
        /// </summary>
        public static void GetHozizontalLinesFromNoggingManager(NoggingsManager nm, Document doc, ref List<LineBeamAndSegmentUID> horizontal)
        {
            if (nm != null && nm.Noggings != null)
                foreach (var nogging in nm.Noggings)
                {
                    foreach (var noggingBeam in nogging.GetAllBeams(doc))
                    {
                        horizontal.Add(new LineBeamAndSegmentUID(noggingBeam.GetLocationCurveLineAsCopy(), nogging.UID, noggingBeam, StudType.NoggingStud));
                    }
                }

            if (nm != null && nm.Noggings2 != null)
                foreach (var nogging in nm.Noggings2)
                {
                    foreach (var noggingBeam in nogging.GetAllBeams(doc))
                    {
                        horizontal.Add(new LineBeamAndSegmentUID(noggingBeam.GetLocationCurveLineAsCopy(), nogging.UID, noggingBeam, StudType.NoggingStud));
                    }
                }
        }

        /// <summary>
        /// Returns the first manager, in GetNoggingManagers order, whose segments hold the beam. It
        /// returns null when the frame is null, nothing matches, or the search throws.
        /// </summary>
        public static NoggingsManager GetNoggingManagerByBeam(TotalFrame totalWallFrame, Element beam)
        {
            try
            {
                if (totalWallFrame != null)
                    foreach (var nm in totalWallFrame.GetNoggingManagers(true, true, true))
                    {
                        if (nm != null && NoggingSegmentsContainsBeam(beam, nm.GetAllSegments()))
                            return nm;
                    }
            }
            catch { }
            return null;
        }

        public static bool NoggingSegmentsContainsBeam(Element beam, List<HorizontalFrameSegment> segments)
        {
            // Compares each framing beam's UID on the profile curve with the element's UniqueId,
            // without reading the document. A null beam or a null segment list gives false.
            return beam != null && segments != null && segments.Any(x => x.ProfileCurve.GetAllFramingBeams().Any(y => y.UID == beam.UniqueId));
        }

        /// <summary>
        /// Beams in Noggings map to Array1 and beams in Noggings2 map to Array2. Noggings is
        /// checked first, so a beam found in both arrays returns Array1.
        /// </summary>
        public static ArrayNoggings GetArraySettingsByBeam(NoggingsManager nm, Element beam)
        {
            if (nm != null)
            {
                if (NoggingSegmentsContainsBeam(beam, nm.Noggings))
                    return nm.Settings.Settings.Array1;
                if (NoggingSegmentsContainsBeam(beam, nm.Noggings2))
                    return nm.Settings.Settings.Array2;
            }
            return null;
        }

        /// <summary>
        /// Null-safe counterparts of the instance HasNoggings methods; a null manager gives false.
        /// </summary>
        public static bool HasAnyNoggings(NoggingsManager nm)
        {
            return HasNoggings(nm) || HasNoggings2(nm);
        }

        public static bool HasNoggings(NoggingsManager nm)
        {
            return nm?.Noggings != null && nm.Noggings.Count > 0;
        }

        public static bool HasNoggings2(NoggingsManager nm)
        {
            return nm?.Noggings2 != null && nm.Noggings2.Count > 0;
        }
    }
}
