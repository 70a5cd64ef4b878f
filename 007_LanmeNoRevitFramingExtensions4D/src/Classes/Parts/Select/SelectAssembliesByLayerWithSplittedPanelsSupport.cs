/*
 * Selects in the Revit UI every framed-part assembly whose main part lies on the same layer as the
 * main parts of the assemblies the user picked, including assemblies on the other split panels of
 * the same roof. The picked assemblies come from the current selection or a prompt. They map to
 * main parts, then most-parent parts, then their hosts. For each host, layers bound to a picked
 * main part are gathered and matching assemblies collected. Then sibling panels are found through
 * the roof split schema, and their assemblies are collected on layers that LayerComparer treats as
 * equal. Select returns Succeeded after selecting, otherwise Cancelled.
 */
using Ac.Mui;

using LanmeNo.CollectionExtensions;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.SplitExtentions.Persistance.Schemas;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters.Assembly;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Select;

public class SelectAssembliesByLayerWithSplittedPanelsSupport
{
    private readonly UIDocument _uiDoc;

    public SelectAssembliesByLayerWithSplittedPanelsSupport(UIDocument uiDoc)
    {
        _uiDoc = uiDoc;
    }

    public Result Select()
    {
        var partAssemblyFilter = new FramedPartAssemblySelectionFilter();

        var pickedElements = SelectionUtils.GetElementsFromSelection(_uiDoc, partAssemblyFilter).Cast<AssemblyInstance>().ToList();
        // The user is prompted only when the current selection holds no matching assembly; a
        // prompt result that is not an AssemblyInstance leaves the list empty and leads to
        // Cancelled.
        if (pickedElements.Count == 0)
        {
            var pickResult = SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element, partAssemblyFilter, Localization.GetString("messageSelectAssembly"), true);
            var el = pickResult as AssemblyInstance;
            if (el != null)
            {
                pickedElements.Add(el);
            }
        }

        if (pickedElements.Any())
        {
            // This query is lazy, so GetMainPartFromAssemblie runs again every time it is
            // enumerated, including inside the layer filter below for each bound part.
            var mainPartsOfAssemblies = pickedElements
                .Select(AssemblyPartsByConfigUtilities.GetMainPartFromAssemblie)
                .Where(x => x != null);
            // Assemblies sharing a parent part count once because of the Id deduplication.
            var mostParentParts = mainPartsOfAssemblies
                .Select(PartUtilities.GetPartsMostParentPart)
                .DistinctByExt(x => x.Id)
                .ToList();

            if (mostParentParts.Any())
            {
                var distinctFrameHosts = mostParentParts
                    .Select(PartUtilities.GetPartsHost)
                    .Where(x => x != null)
                    .DistinctByExt(x => x.Id)
                    .ToList();

                var elementsOnSameLayer = new List<Element>();
                var allValidLayers = new List<CompoundStructureLayerInfo>();


                if (distinctFrameHosts.Any())
                {
                    foreach (var frameHost in distinctFrameHosts)
                    {
                        // The collector returns every assembly in the document that passes the
                        // filter; the restriction to this host comes only from similarLayers,
                        // which holds this host's layers.
                        var assembliesToSelect = new FilteredElementCollector(_uiDoc.Document)
                            .OfCategory(BuiltInCategory.OST_Assemblies)
                            .WhereElementIsNotElementType()
                            .Where(x => partAssemblyFilter.AllowElement(x))
                            .ToList();

                        if (assembliesToSelect.Any())
                        {
                            // Item2 lists the parts bound to the layer in Item1; a layer is kept
                            // when one of its parts is a picked main part, and its Item1 is saved
                            // to match layers on sibling panels.
                            var similarLayers = AssemblyPartsByConfigUtilities.GetLayersWithPartsBinding(new LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingHost(frameHost))
                                .FindAll(x => x.Item2.Any(y => mainPartsOfAssemblies.Any(z => y.Id == z.Id)));
                            allValidLayers.AddRange(similarLayers.Select(x => x.Item1));

                            foreach (var element in assembliesToSelect)
                            {
                                var mainPart = AssemblyPartsByConfigUtilities.GetMainPartFromAssemblie(element as AssemblyInstance);

                                if (mainPart is not null && similarLayers.Any(x => x.Item2.Any(y => y.Id == mainPart.Id)))
                                {
                                    elementsOnSameLayer.Add(element);
                                }
                            }
                        }
                    }



                    // Split records of all roofs in the document, searched per host below.
                    var allSplittedPanelsOfMainRoof = HostInfoPersistanceSchema.CreateRoofSplitHostDataSchema().GetAll(_uiDoc.Document);

                    var otherSplitedPanelsOfMainRoof = new List<Element>();
                    for (int k = distinctFrameHosts.Count - 1; k >= 0; k--)
                    {
                        var frameHost = distinctFrameHosts[k];
                        if (GLOBAL_STATE.IsValidFrameHostPredicate(false)(frameHost))
                        {
                            // The record whose side panels include one created with this host's
                            // UniqueId; all panels created for that record that pass the same
                            // predicate are then gathered.
                            var rfInfo = allSplittedPanelsOfMainRoof.Find(megaRoof => megaRoof.HostSides.Any(hs => hs.SidePanels.Any(sp => sp.CreatedElementGUID == frameHost.UniqueId)));
                            if (rfInfo is not null)
                            {
                                rfInfo.HostSides.SelectMany(x => x.AllCreatedPanelsGuids).Select(x => CollectorUtils.GetElement(_uiDoc.Document, x)).Where(x => GLOBAL_STATE.IsValidFrameHostPredicate(false)(x)).ForEachExt(x => otherSplitedPanelsOfMainRoof.Add(x));
                            }
                        }
                    }
                    // Drops the picked hosts, already handled above, and duplicates that arise
                    // when several picked hosts belong to the same split roof.
                    otherSplitedPanelsOfMainRoof = otherSplitedPanelsOfMainRoof
                        .Where(x => distinctFrameHosts.All(y => y.Id != x.Id))
                        .DistinctByExt(x => x.Id).ToList();

                    foreach (var otherSplitedRoofPart in otherSplitedPanelsOfMainRoof)
                    {
                        var assembliesToSelect = new FilteredElementCollector(_uiDoc.Document)
                            .OfCategory(BuiltInCategory.OST_Assemblies)
                            .WhereElementIsNotElementType()
                            .Where(x => partAssemblyFilter.AllowElement(x))
                            .ToList();

                        if (assembliesToSelect.Any())
                        {
                            // On sibling panels parts are not matched by Id; a layer qualifies
                            // when LayerComparer.IsEqual finds it equal to any layer collected
                            // from the picked hosts.
                            var similarLayers = AssemblyPartsByConfigUtilities.GetLayersWithPartsBinding(new LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingHost(otherSplitedRoofPart))
                                .FindAll(x => allValidLayers.Any(y => LanmeNo.Revit.FramingExtensions4D.Frame.Layers.LayerComparer.IsEqual(_uiDoc.Document, x.Item1, y)));

                            foreach (var element in assembliesToSelect)
                            {
                                var mainPart = AssemblyPartsByConfigUtilities.GetMainPartFromAssemblie(element as AssemblyInstance);

                                if (mainPart is not null && similarLayers.Any(x => x.Item2.Any(y => y.Id == mainPart.Id)))
                                {
                                    elementsOnSameLayer.Add(element);
                                }
                            }
                        }
                    }
                }

                // One assembly can be added by several hosts or panels, so the list is
                // deduplicated by Id before selecting.
                elementsOnSameLayer = elementsOnSameLayer.DistinctByExt(x => x.Id).ToList();
                if (elementsOnSameLayer.Any())
                {
                    SelectionUtils.SelectElements(_uiDoc, elementsOnSameLayer, true);
                    return Result.Succeeded;
                }
            }
        }

        return Result.Cancelled;
    }
}
