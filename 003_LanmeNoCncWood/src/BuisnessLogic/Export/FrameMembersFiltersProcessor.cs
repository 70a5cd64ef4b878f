/*
 * Checks and filters the members of the frames chosen for export, before they are analyzed:
 * members lacking their sort mark are skipped when the frame's export configuration says so,
 * else the export stops with a warning; members the configuration's element filters leave out
 * are dropped, after the user agreed unless the configuration skips them without asking.
 * Frames left without any member are dropped. False means the export must stop.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Utilities;
using Localization = Ac.Mui.Localization;

namespace LanmeNo.CncWood.BuisnessLogic.Export
{
    /// <summary>
    /// Both methods take the frame list by ref and trim each layer's LayerElements and LayerParts
    /// by replacing them with new lists. They then replace the caller's list with one that lacks
    /// the frames this trimming emptied.
    /// </summary>
    public static class FrameMembersFiltersProcessor
    {
        /// <summary>
        /// Elements whose category id value equals this are details. IsDetail sends them through
        /// FrameDetailsFiltering instead of FrameElementsFiltering.
        /// </summary>
        private const long StructConnectionsCategory = -2009030; //OST_StructConnections

        /// <summary>
        /// A null list returns false. Frames are checked in list order, and the first unmarked
        /// member that isn't skipped ends the call at once, so layers trimmed earlier in the same
        /// call stay trimmed when false is returned.
        /// </summary>
        public static bool CheckSelectedFramesForMemberMarkingParameters(ref List<ICncFrame> framesForExport, DocumentContainer docH)
        {
            if (framesForExport == null)
            {
                return false;
            }

            // Taken before trimming so that only frames emptied here are dropped. A frame holding
            // just two unmarked members is removed once they are skipped, while a frame that had
            // no members to begin with is kept.
            var framesWithMembers = framesForExport.Where(HasMembers).ToList();
            foreach (ICncFrame frame in framesForExport)
            {
                // A frame without an analyzer or export configuration counts as not skipping, so
                // any unmarked member of it stops the export.
                bool skipNotMarked = frame.FrameAnalyzerConfig?.ExportConfig?.AutomaticallySkipNotMarkedElements == true;
                foreach (FrameLayerM layer in frame.GetLayers() ?? new List<FrameLayerM>())
                {
                    // Elements and parts are searched together, and the first unmarked one is the
                    // member the warning names by family, type and id.
                    Element notMarked = layer.LayerElements.Concat(layer.LayerParts).FirstOrDefault(x => !IsMarked(x));
                    if (notMarked == null)
                    {
                        continue;
                    }

                    if (!skipNotMarked)
                    {
                        MessageBoxUtilities.ShowMessage1(string.Format(Localization.GetString("messageFrameElementsLacksSortMark"), ElementInfoUtils.GetFamilyAndTypeName(notMarked), notMarked.Id.ToString()),
                            MessageBoxIcon.Warning, true, false);
                        return false;
                    }

                    layer.LayerElements = layer.LayerElements.Where(IsMarked).ToList();
                    layer.LayerParts = layer.LayerParts.Where(IsMarked).ToList();
                }
            }

            framesForExport = framesForExport.Where(x => !framesWithMembers.Contains(x) || HasMembers(x)).ToList();
            return true;
        }

        /// <summary>
        /// Works in two passes. Every layer's kept members are worked out first without touching
        /// the layers, then the user is asked at most once, and the layers change only if the
        /// export goes on, so a refusal leaves every frame as it was.
        /// </summary>
        public static bool FilterFrameMembersByConfigurationFilter(ref List<ICncFrame> framesForExport, bool skipFilteredOutElements)
        {
            if (framesForExport == null)
            {
                return false;
            }

            var kept = new Dictionary<FrameLayerM, (List<Element> Elements, List<Part> Parts)>();
            bool anyFilteredOut = false;
            foreach (ICncFrame frame in framesForExport)
            {
                FrameAnalyzerConfiguration config = frame.FrameAnalyzerConfig;
                // Frames without an analyzer configuration keep all their members.
                if (config == null)
                {
                    continue;
                }

                // CLT panel frames filter their parts with the CLT panel filter, and other frames
                // with the part filter.
                IFilter<Element> partFilter = frame.IsCltPanels() ? config.FrameCltPanelsFiltering : config.FramePartFiltering;
                foreach (FrameLayerM layer in frame.GetLayers() ?? new List<FrameLayerM>())
                {
                    var elements = layer.LayerElements.Where(x => Belongs(IsDetail(x) ? config.FrameDetailsFiltering : config.FrameElementsFiltering, x)).ToList();
                    var parts = layer.LayerParts.Where(x => Belongs(partFilter, x)).ToList();
                    // Comparing counts is enough because Where only removes. One shorter list in
                    // any layer is enough to make the user be asked.
                    anyFilteredOut |= elements.Count != layer.LayerElements.Count || parts.Count != layer.LayerParts.Count;
                    kept[layer] = (elements, parts);
                }
            }

            // When nothing was left out, the list is returned unchanged, frames without members
            // included.
            if (!anyFilteredOut)
            {
                return true;
            }

            if (!skipFilteredOutElements
                && MessageBoxUtilities.ShowMessageYesNo(Localization.GetString("messageFrameMembersWereFilteredOutContinue",
                    "Some frame members are left out by the configuration's filters. Continue the export without them?")) != DialogResult.Yes)
            {
                return false;
            }

            var framesWithMembers = framesForExport.Where(HasMembers).ToList();
            foreach (var layer in kept)
            {
                layer.Key.LayerElements = layer.Value.Elements;
                layer.Key.LayerParts = layer.Value.Parts;
            }

            framesForExport = framesForExport.Where(x => !framesWithMembers.Contains(x) || HasMembers(x)).ToList();
            return true;
        }

        private static bool IsMarked(Element element) => !string.IsNullOrWhiteSpace(CNCElementCollection.GetFM_SortMark(element, false));

        private static bool IsDetail(Element element) => element.Category?.Id?.Value == StructConnectionsCategory;

        /// <summary>
        /// A missing filter admits every element.
        /// </summary>
        private static bool Belongs(IFilter<Element> filter, Element element) => filter == null || filter.Belongs(element);

        /// <summary>
        /// A frame whose layers are null counts as having no members.
        /// </summary>
        private static bool HasMembers(ICncFrame frame) =>
            frame.GetLayers()?.Any(x => x.LayerElements.Count > 0 || x.LayerParts.Count > 0) == true;
    }
}
