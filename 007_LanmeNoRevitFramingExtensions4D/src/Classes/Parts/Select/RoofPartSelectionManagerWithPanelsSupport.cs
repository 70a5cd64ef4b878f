/*
 * Selects the parts on the frame layers of the hosts behind the user's chosen parts, and widens
 * the set of hosts to the other panels split from the same roof. Picked parts are reduced to their
 * top-most parent parts and then to their distinct hosts. A host that passes the global frame-host
 * predicate brings in the other valid panels recorded for its roof in the roof split data. The
 * Frame-type layer parts of every resulting host are gathered, deduplicated by id and selected,
 * and the method reports success whether or not anything was selected.
 */
using Ac.Mui;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Select;

public class RoofPartSelectionManagerWithPanelsSupport
{
    private readonly UIDocument _uiDoc;

    public RoofPartSelectionManagerWithPanelsSupport(UIDocument uiDoc)
    {
        _uiDoc = uiDoc;
    }

    public Result SelectPartsByLayer()
    {
        // Several picked parts can share one top-most parent, so the parents are deduplicated by
        // id before their hosts are looked up.
        var selectedParts = SelectionUtils
            .GetSelectedElementsOrPrompt(_uiDoc, new NonFramedMainLayerPartSelectionFilter(true), Localization.GetString("messageSelectPart"))
            .Cast<Part>()
            .ToList()
            .Select(PartUtilities.GetPartsMostParentPart)
            .DistinctByExt(x => x.Id)
            .ToList();

        if (selectedParts.Any())
        {
            var partsToGet = new List<Element>();

            var frameHosts = selectedParts.Select(PartUtilities.GetPartsHost).Where(x => x != null).DistinctByExt(x => x.Id).ToList();

            if (frameHosts.Any())
            {
                var megaRoofsInfos = SplitExtentions.Persistance.Schemas.HostInfoPersistanceSchema.CreateRoofSplitHostDataSchema().GetAll(_uiDoc.Document);

                // The loop walks backwards from the original count, so panels appended inside it
                // are never visited: with 2 hosts, j starts at 1, added panels raise the count to
                // 5, and the loop ends after j is 0, so only the original hosts are expanded.
                for (var j = frameHosts.Count - 1; j >= 0; j--)
                {
                    var frameHost = frameHosts[j];

                    var isValidFrameHost = GLOBAL_STATE.IsValidFrameHostPredicate(false);
                    if (!isValidFrameHost(frameHost)) continue;

                    // The first roof record with a side panel whose created-element GUID equals
                    // the host's unique id is used.
                    var hostInfo = megaRoofsInfos.Find(megaRoof => megaRoof.HostSides.Any(hs => hs.SidePanels.Any(sp => sp.CreatedElementGUID == frameHost.UniqueId)));
                    if (hostInfo != null)
                    {
                        
                        hostInfo.HostSides.SelectMany(x => x.AllCreatedPanelsGuids).Select(x => CollectorUtils.GetElement(_uiDoc.Document, x)).Where(x => GLOBAL_STATE.IsValidFrameHostPredicate(false).Invoke(x)).ForEachExt(x =>
                        {
                            frameHosts.Add(x);
                        });
                    }
                }

                // Expansion can add the host itself, or the same panel through several hosts, so
                // duplicates are removed before parts are collected.
                frameHosts = frameHosts.DistinctByExt(x => x.Id).ToList();
                

                foreach (var frameHost in frameHosts)
                {
                    var partsByLayers = AssemblyPartsByConfigUtilities.GetLayersWithLayerConfigAndParts(new FramingHost(frameHost), false);
                    partsToGet.AddRange(partsByLayers.Where(layerWithParts => layerWithParts.LayerWithLinkInfo.LayerWithLinkInfo.FramingLayerType == FrameLayerType.Frame).SelectMany(x => x.Parts));
                }
            }

            partsToGet = partsToGet.DistinctByExt(x => x.Id).ToList();
            SelectionUtils.SelectElements(_uiDoc, partsToGet, true);
        }

        return Result.Succeeded;
    }
}
