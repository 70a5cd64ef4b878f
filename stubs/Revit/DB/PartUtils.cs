// Stands in for Revit's Autodesk.Revit.DB.PartUtils: parts are the document's Part elements made from a source element.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class PartUtils
    {
        public static bool AreElementsValidForCreateParts(Document document, ICollection<ElementId> elementIds) =>
            elementIds.All(id => document.GetElement(id) is HostObject || document.GetElement(id) is Part);

        /// <summary>Makes one part (and its part maker) for each element.</summary>
        public static void CreateParts(Document document, ICollection<ElementId> elementIds)
        {
            foreach (ElementId id in elementIds)
            {
                Element source = document.GetElement(id);
                Part part = document.AddElement(new Part { Category = Category.GetCategory(document, BuiltInCategory.OST_Parts), Name = source?.Name });
                part.AddSourceElementId(id);
                PartMaker maker = document.AddElement(new PartMaker());
                maker.AddSourceElementId(id);
            }
        }

        public static bool HasAssociatedParts(Document document, ElementId elementId) => PartsOf(document, elementId).Any();

        public static ICollection<ElementId> GetAssociatedParts(Document document, ElementId elementId, bool includePartsWithAssociatedParts, bool includeAllChildren)
        {
            List<ElementId> result = new List<ElementId>();
            List<Part> level = PartsOf(document, elementId).ToList();
            while (level.Count > 0)
            {
                List<Part> next = new List<Part>();
                foreach (Part part in level)
                {
                    bool hasChildren = PartsOf(document, part.Id).Any();
                    if (!hasChildren || includePartsWithAssociatedParts) result.Add(part.Id);
                    if (includeAllChildren) next.AddRange(PartsOf(document, part.Id));
                }
                level = next;
            }
            return result;
        }

        public static PartMaker GetAssociatedPartMaker(Document document, ElementId elementId) =>
            document.Elements.OfType<PartMaker>().FirstOrDefault(m => m.GetSourceElementIds().Any(s => s.HostElementId == elementId));

        public static bool ArePartsValidForDivide(Document document, ICollection<ElementId> elementIdsToDivide) =>
            elementIdsToDivide.Count > 0 && elementIdsToDivide.All(id => document.GetElement(id) is Part);

        /// <summary>
        /// Records a division of the parts by the sketch curves: a part maker whose sources are the parts and whose
        /// division method keeps the curves. The stand-in has no geometry kernel, so no divided parts are made.
        /// </summary>
        public static PartMaker DivideParts(Document document, ICollection<ElementId> elementIdsToDivide, ICollection<ElementId> intersectingReferenceIds,
            IList<Curve> curveArray, ElementId sketchPlaneId)
        {
            PartMaker maker = document.AddElement(new PartMaker());
            foreach (ElementId id in elementIdsToDivide) maker.AddSourceElementId(id);
            maker.DivisionMethod = new PartMakerMethodToDivideVolumes(curveArray, sketchPlaneId);
            return maker;
        }

        public static PartMakerMethodToDivideVolumes GetPartMakerMethodToDivideVolumeFW(PartMaker partMaker) => partMaker?.DivisionMethod;

        public static bool ArePartsValidForMerge(Document document, ICollection<ElementId> partIds) =>
            partIds.Count > 1 && partIds.All(id => document.GetElement(id) is Part);

        /// <summary>Makes one part standing for the merged parts, with a part maker whose sources are the parts.</summary>
        public static PartMaker CreateMergedPart(Document document, ICollection<ElementId> partIds)
        {
            PartMaker maker = document.AddElement(new PartMaker());
            Part merged = document.AddElement(new Part { Category = Category.GetCategory(document, BuiltInCategory.OST_Parts) });
            foreach (ElementId id in partIds)
            {
                maker.AddSourceElementId(id);
                merged.AddSourceElementId(id);
            }
            return maker;
        }

        private static IEnumerable<Part> PartsOf(Document document, ElementId elementId) =>
            document.Elements.OfType<Part>().Where(p => p.GetSourceElementIds().Any(s => s.HostElementId == elementId));
    }
}
