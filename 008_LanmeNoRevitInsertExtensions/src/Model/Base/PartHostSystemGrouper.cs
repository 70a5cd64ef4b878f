/*
 * Groups part hosts into combined host systems by the element their parts come from and then by
 * layer. Parts flagged as excluded or lacking a parent host are dropped, and the rest are grouped
 * by that host's id. For each host, the layer-to-parts bindings of a FramingHost built from it
 * decide the split: the group's parts listed under one layer form one ElementHostSystem, and
 * layers listing none of them are skipped.
 */
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.InsertExtensions.Model.Hosts;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.InsertExtensions.Model.Base;
public class PartHostSystemGrouper : IElementHostSystemGrouper
    {
        private Document _currentProjectDocument;
        public PartHostSystemGrouper(Document currentProjectDocument)
        {
            _currentProjectDocument = currentProjectDocument;
        }
        public List<ElementHostSystem> GroupElementsIntoHostSystems(IEnumerable<ElementHost> elementHosts, double maximalDistance)
        {
            return GroupParts(elementHosts.Where((x) => x is PartHost), maximalDistance);
        }

        private List<ElementHostSystem> GroupParts(IEnumerable<ElementHost> elementHosts, double maximalDistance)
        {
            var elementHostSystems = new List<ElementHostSystem>();
            var groups = elementHosts.Where(x => !PartUtilities.IsPartExcluded(x.Element.Instance as Part)).Select(part => (part, partsMostParentElement: PartUtilities.GetPartsHost(part.Element.Instance as Part)))
                                     .Where(a => a.partsMostParentElement != null)
                                     .GroupBy(a => a.partsMostParentElement.Id, a => a.part)
                                     .Select(groupedByPartsHost => groupedByPartsHost);
            foreach(var group in groups)
            {
                // The host element is fetched by the grouping key from the document of the group's
                // first part.
                var doc = group.First().Element.Instance.Document;
                var mostParent = ElementUtils.CollectorUtils.GetElement(doc, group.Key);
                var framingHost = new FramingHost(mostParent);
                foreach(var frameHostsLayersWithPart in AssemblyPartsByConfigUtilities.GetLayersWithPartsBinding(framingHost))
                {
                    // Matching is by element id against the layer's part list, so a part listed
                    // under several layers ends up in several systems.
                    var currentElementHosts = group.Where(x => frameHostsLayersWithPart.Item2.Any(y => y.Id == x.Element.Instance.Id));
                    if(currentElementHosts.Any())
                    {
                        var elementHostSystem = new ElementHostSystem(currentElementHosts, _currentProjectDocument);
                        elementHostSystems.Add(elementHostSystem);
                    }
                }
            }
            return elementHostSystems;
        }
    }
