/*
 * Gathers framed walls and other host objects for export from the current selection, and falls
 * back to a single pick in the model. Selected parts and selected hosts both become WallAndFrames,
 * one per parent host, and a host already reached through its parts is not added again.
 * FrameHostObjectMainLayerIsPart gates every path: it passes a host, or a part's parent, only if
 * one of its layers is a frame layer with parts. One instance of it is built per Provide call, and
 * its cache is shared by both selection reads and the prompt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Common;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using LanmeNo.Utilities;
using Autodesk.Revit.UI.Selection;
using static LanmeNo.ElementUtils.SelectionFilter;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.BimCore.Filtering.SelectionFilters;
using LanmeNo.BimCore.Filtering.ElementFilters;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Revit.FramingExtensions4D.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts;
using Ac;
namespace LanmeNo.CncWood.Service.Frame.CncFrameDataProvider
{
    public class SelectedHostPartsDataProvider : ICncFrameDataProvider<WallAndFrames>
    {
        /// <summary>
        /// Used for the fallback prompt and the filter, while the selection is read through the
        /// docH argument of Provide.
        /// </summary>
        private DocumentContainer _docH;

        public SelectedHostPartsDataProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public List<WallAndFrames> Provide(DocumentContainer docH)
        {

            List<WallAndFrames> selectedFrames = new List<WallAndFrames>();

            ISelectionFilter hostObjectSelectionFilter = new FrameHostObjectMainLayerIsPart(_docH);
            FramedPartSelectionFilter framedPartSelectionFilter = new FramedPartSelectionFilter(true);
            // A selected part counts only if it is a framed part and its parent passes the
            // main-layer check.
            var filter = new LogicalAndSelectionFilter(framedPartSelectionFilter, hostObjectSelectionFilter);
            List<Part> selectedParts = SelectionUtils.GetElementsFromSelection(docH.UiDoc, filter).Cast<Part>().ToList();

            if (!CollectionUtils.IsNullOrEmptyIList(selectedParts))
            {
                selectedFrames = ExtractFramesFromParts(selectedParts);
            }

            List<HostObject> hostObjects = FramedHostObjectSelectionManager.GetHostObjectsFromSelection(docH.UiDoc, hostObjectSelectionFilter);

            if (!CollectionUtils.IsNullOrEmptyIList(hostObjects))
            {
                List<WallAndFrames> selectedFramesFromHost = ExtractFramesFromHostObjects(hostObjects);
                // A host is added only if no part-derived frame has the same ParentHost UniqueId,
                // so selecting a wall together with one of its parts yields one entry.
                if (!CollectionUtils.IsNullOrEmptyIList(selectedFramesFromHost))
                    selectedFrames.AddRange(selectedFramesFromHost
                        .FindAll(f => !selectedFrames.Any(sf => sf.FrameHost.ParentHost.UniqueId == f.FrameHost.ParentHost.UniqueId)));
            }

            // Prompts only when both paths found nothing; the picked result then replaces the
            // empty list.
            if (CollectionUtils.IsNullOrEmptyIList(selectedFrames))
            {
                // Accepts a framed host object (invalid automated frames excluded) that passes the
                // main-layer check, or a part accepted by the part filter above.
                var anyorSelectedByUserFilter = new LogicalOrSelectionFilter(new LogicalAndSelectionFilter(new FramedHostObjectSelectionFilter(includeInvalidAutomatedFrames: false), hostObjectSelectionFilter), filter);

                Element selectedHostPart = SelectionUtils.PromptUserToSelectInModel(_docH.UiDoc, ObjectType.Element, anyorSelectedByUserFilter, Ac.Mui.Localization.GetString("messagePleaseSelectHostObjectOrPart"));
                if (selectedHostPart != null)
                {
                    if (selectedHostPart is Part)
                    {
                        selectedFrames = ExtractFramesFromParts(new List<Part>() { selectedHostPart as Part });
                    }
                    else if (selectedHostPart is HostObject)
                    {
                        selectedFrames = ExtractFramesFromHostObjects(new List<HostObject>() { selectedHostPart as HostObject });
                    }
                }
            }

            return selectedFrames;
        }

        /// <summary>
        /// Builds one entry per host in input order; if any construction throws, the exception
        /// propagates to the caller.
        /// </summary>
        List<WallAndFrames> ExtractFramesFromHostObjects(List<HostObject> hosts)
        {
            List<WallAndFrames> selectedFrames = new List<WallAndFrames>();
            try
            {
                foreach (var item in hosts)
                {
                    selectedFrames.Add(new WallAndFrames(new FramingHost(item)));

                }
            }
            catch (Exception e)
            {
                throw;
            }
            return selectedFrames;
        }

        /// <summary>
        /// Groups parts by parent UniqueId, so parts A1 and A2 of wall A and part B1 of wall B give
        /// two entries, built from A and B. An exception propagates to the caller.
        /// </summary>
        public List<WallAndFrames> ExtractFramesFromParts(List<Part> parts)
        {
            List<WallAndFrames> selectedFrames = new List<WallAndFrames>();
            try
            {
                foreach (var item in parts.GroupBy(p => p.GetPartParent().UniqueId))
                {
                    selectedFrames.Add(new WallAndFrames(new FramingHost(item.FirstOrDefault().GetPartParent())));
                }
            }
            catch (Exception e)
            {
                throw;
            }
            return selectedFrames;
        }

    }

    /// <summary>
    /// Verdicts are cached per UniqueId for the life of the instance, so a repeated check of the
    /// same element skips the layer analysis.
    /// </summary>
    public class FrameHostObjectMainLayerIsPart : ISelectionFilter
    {
        private DocumentContainer _docH;
        private Dictionary<string, bool> _validInvalidCachedElementsDic = new Dictionary<string, bool>();

        public FrameHostObjectMainLayerIsPart(DocumentContainer docH)
        {
            _docH = docH;
        }
        public bool AllowElement(Element elem)
        {
            try
            {
                if (elem != null)
                {
                    if (_validInvalidCachedElementsDic.ContainsKey(elem.UniqueId))
                    {
                        return _validInvalidCachedElementsDic[elem.UniqueId];
                    }

                    List<LayerWithLayerLinkInfoAndParts> elementLayersPartsAndLinkInfo = null;
                    if (elem is HostObject)
                    {
                        elementLayersPartsAndLinkInfo = AssemblyPartsByConfigUtilities.GetAllPartsWithLinkInfo(new FramingHost(elem));
                    }
                    else if (elem is Part)
                    {
                        elementLayersPartsAndLinkInfo = AssemblyPartsByConfigUtilities.GetAllPartsWithLinkInfo(new FramingHost((elem as Part).GetPartParent()));
                    }

                    // Also reached for elements that are neither host nor part, because the list
                    // stays null; this false is cached.
                    if (CollectionUtils.IsNullOrEmptyIList(elementLayersPartsAndLinkInfo))
                    {
                        _validInvalidCachedElementsDic[elem.UniqueId] = false;
                        return false;
                    }

                    // Takes the first layer that has parts and is a frame layer, matched either by
                    // its type string lowered and compared with "frame" or by the linked layer's
                    // FramingLayerType.
                    var wallAnalyzableHelper = elementLayersPartsAndLinkInfo.Find(x =>
                    {
                        if (!CollectionUtils.IsNullOrEmptyIList(x.Parts))
                        {
                            return x.LayerWithLinkInfo.Layer?.FrameLayerType?.ToLower() == "frame"
                            || x.LayerWithLinkInfo.LayerWithLinkInfo?.FramingLayerType == FrameLayerType.Frame;
                        }
                        return false;
                    });



                    // The frame layer's parts are cached as passing too, so later checks of them
                    // answer without rebuilding the host's layers.
                    if (wallAnalyzableHelper != null)
                    {
                        _validInvalidCachedElementsDic[elem.UniqueId] = true;

                        foreach (var item in wallAnalyzableHelper.Parts)
                        {
                            if (!_validInvalidCachedElementsDic.ContainsKey(item.UniqueId))
                            {
                                _validInvalidCachedElementsDic[item.UniqueId] = true;
                            }
                        }
                        return true;
                    }
                }
            }
            catch { }
            // Elements whose host has no frame layer carrying parts, and any exception, end here;
            // neither case is cached, so they are analysed again on the next call.
            return false;
        }
        /// <summary>
        /// References are never accepted, so only whole elements can be picked.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
