/*
 * Holds the additional framing members that belong to one wall frame: horizontal elements together
 * with their nested elements, vertical studs, vertical support studs, vertical blocks and detail
 * instances on the vertical face, each stored as a list of create-data records. Read helpers turn
 * these records into Revit FamilyInstances and swallow any failure, returning whatever they
 * collected. PromtToDeleteAdditionalElement maps a selected instance back to its record, resolves
 * the record to the main member of its group, flags that group for deletion and can then refresh
 * the frame. The refresh runs either as a full frame update or, when the global short-update
 * setting is on, as an update of only the affected group followed by persisting the frame.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    public class AdditionalElementManager
    {
        public AdditionalVerticalBlockManager AdditionalVerticalBlocksManager { get; set; } =
            new AdditionalVerticalBlockManager();


        /// <summary>
        /// Under the .NET ShouldSerialize naming convention, returning false means
        /// AdditionalHorElementSettings is never written out when the manager is serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAdditionalHorElementSettings()
        {
            return false;
        }

        private NoggingInfo _additionalHorElementSettings;

        public NoggingInfo AdditionalHorElementSettings
        {
            get
            {
                // Every read calls InitAdditionaTabs on the stored value; when that value is null,
                // null is returned and no call is made.
                _additionalHorElementSettings?.InitAdditionaTabs();
                return _additionalHorElementSettings;
            }

            set => _additionalHorElementSettings = value;
        }

        private NoggingSettings _additionalHorizontalElementSettings;

        public NoggingSettings AdditionalHorizontalElementSettings
        {
            get
            {
                // Built on first read from AdditionalHorElementSettings, which may be null, and
                // cached after that; assigning null makes the next read build it again.
                _additionalHorizontalElementSettings ??=
                    new NoggingSettings(AdditionalHorElementSettings, (TotalFrame)null);
                return _additionalHorizontalElementSettings;
            }
            set => _additionalHorizontalElementSettings = value;
        }


        public AdditionalVerticalInfo AdditionalVerElementSettings { get; set; }
        /// <summary>
        /// Holds UniqueId strings that the detail getters resolve in the document.
        /// </summary>
        public List<string> DetailsOnVericalFace { get; set; } = new List<string>();

        public List<AdditionalElementCreateData> Horizontal { get; set; } = new List<AdditionalElementCreateData>();

        public List<AdditionalVerticalCreateData> Vertical { get; set; } = new List<AdditionalVerticalCreateData>();

        public List<AdditionalVerticalAdditionalStudCreateData> VerticalSupportStuds { get; set; } =
            new List<AdditionalVerticalAdditionalStudCreateData>();

        public AdditionalElementManager()
        {
        }

        /// <summary>
        /// Returns the top-level records plus only one level of their nested elements. For example,
        /// two top-level records, one of which has three nested elements, give a list of five. When
        /// nothing is nested, the Horizontal list itself is returned, so a caller that changes the
        /// result changes Horizontal.
        /// </summary>
        public List<AdditionalElementCreateData> GetAllHorizontal()
        {
            if (Horizontal == null)
                return new List<AdditionalElementCreateData>();

            var dep = Horizontal.Where(x => x.NestedElements != null).SelectMany(x => x.NestedElements).ToList();
            if (dep.Any())
            {
                var a = new List<AdditionalElementCreateData>(Horizontal);
                a.AddRange(dep);
                return a;
            }

            return Horizontal;
        }

        /// <summary>
        /// Skips records that have no created segment or profile curve; any exception is swallowed
        /// and the beams gathered up to that point are returned.
        /// </summary>
        internal List<FamilyInstance> GetAllHorBeams(Document doc)
        {
            var beams = new List<FamilyInstance>();
            try
            {
                GetAllHorizontal()
                    ?.FindAll(x => x.CreatedSegment?.ProfileCurve != null).ForEach(x =>
                    {
                        beams.AddRange(x.CreatedSegment.GetAllBeams(doc));
                    });
            }
            catch
            {
            }

            return beams;
        }

        /// <summary>
        /// Works like GetAllHorBeams but on the Vertical list only, without expanding nested
        /// elements.
        /// </summary>
        internal List<FamilyInstance> GetAllVerBeams(Document doc)
        {
            var beams = new List<FamilyInstance>();
            try
            {
                Vertical?.FindAll(x => x.CreatedSegment?.ProfileCurve != null).ForEach(x =>
                {
                    beams.AddRange(x.CreatedSegment.GetAllBeams(doc));
                });
            }
            catch
            {
            }

            return beams;
        }

        /// <summary>
        /// IDs that do not resolve to a FamilyInstance are skipped; an exception ends the loop and
        /// returns the details found so far.
        /// </summary>
        internal List<FamilyInstance> GetAllDetailsOnVerticalFace(Document doc)
        {
            var details = new List<FamilyInstance>();
            try
            {
                foreach (var uid in DetailsOnVericalFace)
                {
                    if (CollectorUtils.GetElement(doc, uid) is FamilyInstance fi)
                    {
                        details.Add(fi);
                    }
                }
            }
            catch
            {
            }

            return details;
        }


        /// <summary>
        /// Returns Succeeded whether something was flagged or nothing matched, and Failed when an
        /// exception is caught; when frame or its CommonWallFrameInfo is null it does nothing.
        /// </summary>
        public static Result PromtToDeleteAdditionalElement(FamilyInstance selectedAdditionalElement,
            bool updateFrame,
            TotalFrame frame
            , FramingHost frameHost)
        {
            try
            {
                if (frame?.CommonWallFrameInfo != null)
                {
                    var uid = selectedAdditionalElement.UniqueId;
                    AdditionalElementCreateData hor = null;
                    AdditionalVerticalCreateData vert = null;
                    var all =
                        frame.FindAdditionalElementByStud(uid, out var type);
                    if (all is AdditionalElementCreateData dta)
                    {
                        hor = dta;
                        // Resolving to the group's main element means the flag below is set on the
                        // group, not on the selected member.
                        hor = AdditionalHorizontalGroupUpdater.GetMainGroupElementAdditionHorizontal(hor, frame);
                    }
                    else if (all is AdditionalVerticalCreateData vertb)
                    {
                        vert = GetMainGroupElementAdditionalStud(frame, vertb);
                    }
                    else if (all is AdditionalVerticalBlock.AdditionalVerticalBlock block)
                    {
                        // Vertical blocks are deleted by their own service, which receives
                        // updateFrame, and the method returns before the group flag and the update
                        // logic run.
                        AdditionalVerticalBlockServices.Delete(block, frame, frameHost, updateFrame);
                        return Result.Succeeded;
                    }

                    // The group is only flagged here; when updateFrame is false, the flag waits
                    // for a later frame update to act on it.
                    if (all != null)
                    {
                        if (hor != null)
                        {
                            hor.DeleteGroup = true;
                        }
                        else
                        {
                            vert.DeleteGroup = true;
                        }

                        if (updateFrame)
                            UpdateFrame(
                            hor,
                            vert,
                            frame
                             , frameHost);
                    }
                }
            }
            catch
            {
                return Result.Failed;
            }


            return Result.Succeeded;
        }

        /// <summary>
        /// Searches Vertical first and then VerticalSupportStuds, and returns the member of the
        /// group with the smallest NumberInGroup. For example, members numbered 2, 1 and 3 give the
        /// one numbered 1, and on a tie Find returns the first match. A blank GroupUid, or a group
        /// with only one member in a list, returns vert unchanged. frame.AdditionalElementsManager
        /// must not be null.
        /// </summary>
        public static AdditionalVerticalCreateData GetMainGroupElementAdditionalStud(TotalFrame frame,
            AdditionalVerticalCreateData vert)
        {
            if (!string.IsNullOrWhiteSpace(vert.GroupUid))
            {
                var groupMe =
                    frame.AdditionalElementsManager.Vertical.FindAll(x =>
                        x.GroupUid == vert.GroupUid);

                if (groupMe.Count > 1)
                {
                    var min = groupMe.Min(x => x.NumberInGroup);
                    return groupMe.Find(x => x.NumberInGroup == min);
                }

                // Reached only when Vertical holds at most one member of this group.
                var groupMeb =
                    frame.AdditionalElementsManager.VerticalSupportStuds.FindAll(x =>
                        x.GroupUid == vert.GroupUid);

                if (groupMeb.Count > 1)
                {
                    var min = groupMeb.Min(x => x.NumberInGroup);
                    return groupMeb.Find(x => x.NumberInGroup == min);
                }
            }

            return vert;
        }

        /// <summary>
        /// When both hor and vert are given, hor takes precedence. With
        /// GLOBAL_SETTINGS.UseShortUpdateWerePossible set, only the affected group is rebuilt using
        /// the opening boxes and the frame is then persisted on the updater's main layer; otherwise
        /// the whole frame is updated.
        /// </summary>
        private static void UpdateFrame( AdditionalElementCreateData hor,
            AdditionalVerticalCreateData vert, TotalFrame frame
            , FramingHost frameHost)
        {

            var updater =
                FramingUpdater.GetUpdaterForFrame(frameHost, frame);

            var shortUpdate = GLOBAL_SETTINGS.UseShortUpdateWerePossible;
            if (hor != null)
            {
                if (shortUpdate)
                {
                    new AdditionalHorizontalGroupUpdater(updater)
                        .UpdateSingleAdditionalHorizontalAdditionalElement(
                        hor.GroupUid, FrameBoxes.GetOpeningBoxesNoHeightWidth(updater._frameManager));
                    frame.PersistOn( frameHost,updater.MainLayer);
                    return;
                }

                updater.UpdateFrame(frame, true);
                return;
            }

            if (vert != null)
            {
                if (shortUpdate)
                {
                    // Support studs use their own group updater, which also receives the opening
                    // boxes taken from elements; every other vertical goes through
                    // AdditionalStudUpdater, which is built on the host document.
                    if (vert is AdditionalVerticalAdditionalStudCreateData additionalStudNoBlocking)
                        new AdditionalVerticalSupportStudGroupUpdater(updater)
                            .UpdateSingleAdditionalVerticalSupportStudAdditionalElement(additionalStudNoBlocking,
                            FrameBoxes.GetOpeningBoxesNoHeightWidth(updater._frameManager),
                            updater.GetOpeningBoxesFromElements());
                    else
                        new AdditionalStudUpdater(updater._frameManager.FrameHost.Document)
                            .UpdateSingleAdditionalVerticalAdditionalElement(
                            updater, vert, frame, updater._frameManager,
                            FrameBoxes.GetOpeningBoxesNoHeightWidth(updater._frameManager),
                            updater.GetOpeningBoxesFromElements());

                    frame.PersistOn( frameHost,updater.MainLayer);
                    return;
                }

                updater.UpdateFrame(frame, true);
            }
        }

        /// <summary>
        /// Unlike GetAllDetailsOnVerticalFace, this method does not filter: Cast throws if any
        /// resolved element is not a FamilyInstance, the exception is swallowed, and the result is
        /// then an empty list.
        /// </summary>
        public List<FamilyInstance> GetAdditionalDetailsOnVerticalFace(Document doc)
        {
            var details = new List<FamilyInstance>();
            try
            {
                details = CollectorUtils.GetElements(doc, DetailsOnVericalFace).Cast<FamilyInstance>().ToList();
            }
            catch
            {
            }

            return details;
        }
    }
}
