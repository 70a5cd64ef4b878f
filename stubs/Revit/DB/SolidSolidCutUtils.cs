// Stands in for Revit's Autodesk.Revit.DB.SolidSolidCutUtils: remembers which elements cut which (solid-solid cuts).
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public static class SolidSolidCutUtils
    {
        private static readonly ConditionalWeakTable<Document, HashSet<(long, long)>> Cuts = new ConditionalWeakTable<Document, HashSet<(long, long)>>();

        public static bool IsAllowedForSolidCut(Element element) => element is FamilyInstance || element is HostObject;

        public static bool CanElementCutElement(Element cuttingElement, Element cutElement, out CutFailureReason reason)
        {
            reason = CutFailureReason.CutAllowed;
            if (cuttingElement.Id == cutElement.Id || !IsAllowedForSolidCut(cuttingElement) || !IsAllowedForSolidCut(cutElement))
                reason = CutFailureReason.CutNotAllowed;
            else if (Pairs(cuttingElement.Document).Contains((cutElement.Id.Value, cuttingElement.Id.Value)))
                reason = CutFailureReason.CutAlreadyExists;
            return reason == CutFailureReason.CutAllowed;
        }

        public static bool CutExistsBetweenElements(Element first, Element second, out bool firstCutsSecond)
        {
            HashSet<(long, long)> pairs = Pairs(first.Document);
            firstCutsSecond = pairs.Contains((second.Id.Value, first.Id.Value));
            return firstCutsSecond || pairs.Contains((first.Id.Value, second.Id.Value));
        }

        /// <summary>
        /// Only the id pair is recorded here, without any check, and no geometry changes, whereas
        /// Revit actually cuts the solids.
        /// </summary>
        public static void AddCutBetweenSolids(Document document, Element solidToBeCut, Element cuttingSolid) => Pairs(document).Add((solidToBeCut.Id.Value, cuttingSolid.Id.Value));

        /// <summary>
        /// This stub ignores splitFacesOfCuttingSolid, which Revit uses to decide whether the
        /// cutting solid's faces are split.
        /// </summary>
        public static void AddCutBetweenSolids(Document document, Element solidToBeCut, Element cuttingSolid, bool splitFacesOfCuttingSolid) => AddCutBetweenSolids(document, solidToBeCut, cuttingSolid);

        public static void RemoveCutBetweenSolids(Document document, Element first, Element second)
        {
            Pairs(document).Remove((first.Id.Value, second.Id.Value));
            Pairs(document).Remove((second.Id.Value, first.Id.Value));
        }

        private static HashSet<(long, long)> Pairs(Document document) => Cuts.GetValue(document, d => new HashSet<(long, long)>());
    

        /// <summary>The elements recorded as cutting the element.</summary>
        public static ICollection<ElementId> GetCuttingSolids(Element element) =>
            Pairs(element.Document).Where(p => p.Item1 == element.Id.Value).Select(p => new ElementId(p.Item2)).ToList();

        /// <summary>The elements recorded as cut by the element.</summary>
        public static ICollection<ElementId> GetSolidsBeingCut(Element element) =>
            Pairs(element.Document).Where(p => p.Item2 == element.Id.Value).Select(p => new ElementId(p.Item1)).ToList();
    }
}
