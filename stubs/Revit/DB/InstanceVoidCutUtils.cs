// Stands in for Revit's Autodesk.Revit.DB.InstanceVoidCutUtils: remembers which family instances cut which elements with their voids.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public static class InstanceVoidCutUtils
    {
        private static readonly ConditionalWeakTable<Document, HashSet<(long, long)>> Cuts = new ConditionalWeakTable<Document, HashSet<(long, long)>>();

        public static bool CanBeCutWithVoid(Element element) => element is HostObject || element is FamilyInstance;

        public static bool IsVoidInstanceCuttingElement(Element element) => element is FamilyInstance && Pairs(element.Document).Any(p => p.Item2 == element.Id.Value);

        public static bool InstanceVoidCutExists(Element element, Element cuttingInstance) => Pairs(element.Document).Contains((element.Id.Value, cuttingInstance.Id.Value));

        public static void AddInstanceVoidCut(Document document, Element element, Element cuttingInstance) => Pairs(document).Add((element.Id.Value, cuttingInstance.Id.Value));

        public static void RemoveInstanceVoidCut(Document document, Element element, Element cuttingInstance) => Pairs(document).Remove((element.Id.Value, cuttingInstance.Id.Value));

        public static ICollection<ElementId> GetElementsBeingCut(Element cuttingInstance) =>
            Pairs(cuttingInstance.Document).Where(p => p.Item2 == cuttingInstance.Id.Value).Select(p => new ElementId(p.Item1)).ToList();

        private static HashSet<(long, long)> Pairs(Document document) => Cuts.GetValue(document, d => new HashSet<(long, long)>());
    

        /// <summary>The family instances recorded as cutting the element with their voids.</summary>
        public static ICollection<ElementId> GetCuttingVoidInstances(Element element) =>
            Pairs(element.Document).Where(p => p.Item1 == element.Id.Value).Select(p => new ElementId(p.Item2)).ToList();
    }
}
