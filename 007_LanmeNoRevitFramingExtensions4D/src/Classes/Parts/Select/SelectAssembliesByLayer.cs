/*
 * Extends a selection of framed part assemblies to every assembly whose main part lies on a layer
 * shared with them. Assemblies come from the current selection through the framed-assembly filter,
 * or from a single prompted pick if none qualify. Their main parts lead to top-most parent parts
 * and then to distinct hosts. For each host, the layer bindings that contain a chosen main part
 * decide which assemblies in the whole document are added. The result is selected and the method
 * succeeds, or it returns Failed when a step leaves nothing.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters.Assembly;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Select;

public class SelectAssembliesByLayer
{
    private readonly UIDocument _uiDoc;

    public SelectAssembliesByLayer(UIDocument uiDoc)
    {
        _uiDoc = uiDoc;
    }

    public Result Select()
    {
        var partAssemblyFilter = new FramedPartAssemblySelectionFilter();
        var assemblies = SelectionUtils.GetElementsFromSelection(_uiDoc, partAssemblyFilter).Cast<AssemblyInstance>().ToList();

        if (assemblies.Count == 0)
        {
            // The prompt yields at most one assembly, and a result that is not an AssemblyInstance
            // leaves the list empty, so the method ends in Failed.
            if (SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element, partAssemblyFilter, Localization.GetString("messageSelectAssembly"), true) is AssemblyInstance assembly)
            {
                assemblies.Add(assembly);
            }
        }

        if (assemblies.Any())
        {
            var mainPartsOfAssemblies = assemblies.Select(AssemblyPartsByConfigUtilities.GetMainPartFromAssemblie).Where(x => x != null).ToList();

            var frameMainParts = mainPartsOfAssemblies.Select(PartUtilities.GetPartsMostParentPart).DistinctByExt(x => x.Id).ToList();

            if (frameMainParts.Any())
            {
                var frameHosts = frameMainParts.Select(PartUtilities.GetPartsHost).Where(x => x != null).DistinctByExt(x => x.Id).ToList();

                var assembliesToSelect = new List<Element>();

                if (frameHosts.Any())
                {
                    foreach (var frameHost in frameHosts)
                    {
                        // The document's assemblies are collected again for each host, using the
                        // same filter as the initial selection.
                        var otherAssemblies = new FilteredElementCollector(_uiDoc.Document)
                            .OfCategory(BuiltInCategory.OST_Assemblies)
                            .WhereElementIsNotElementType()
                            .Where(x => partAssemblyFilter.AllowElement(x))
                            .ToList();

                        if (!otherAssemblies.Any()) continue;
                        // Only layer bindings whose part list holds one of the chosen assemblies'
                        // main parts are kept, and parts are matched by element id.
                        var allLayersWithParts = AssemblyPartsByConfigUtilities.GetLayersWithPartsBinding(new FramingHost(frameHost)).FindAll(x =>
                        {
                            return x.Item2.Any(y =>
                            {
                                return mainPartsOfAssemblies.Any(z =>
                                {
                                    return y.Id == z.Id;
                                });
                            });
                        });

                        foreach (var otherAssembly in otherAssemblies)
                        {
                            var mainPart = AssemblyPartsByConfigUtilities.GetMainPartFromAssemblie(otherAssembly as AssemblyInstance);
                            // An assembly is added when its main part appears in any kept layer,
                            // so assemblies without a resolvable main part are skipped.
                            if (mainPart != null &&
                                allLayersWithParts.Any(x => x.Item2.Any(y => y.Id == mainPart.Id)))
                            {
                                assembliesToSelect.Add(otherAssembly);
                            }
                        }
                    }
                }

                // An assembly can match under several hosts, so the list is deduplicated before
                // selecting.
                assembliesToSelect = assembliesToSelect.DistinctByExt(x => x.Id).ToList();

                if (assembliesToSelect.Any())
                {
                    SelectionUtils.SelectElements(_uiDoc, assembliesToSelect, true);
                    return Result.Succeeded;
                }
            }
        }

        return Result.Failed;
    }
}
