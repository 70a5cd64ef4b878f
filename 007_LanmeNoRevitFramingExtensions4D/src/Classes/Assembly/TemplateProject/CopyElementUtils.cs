using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject
{
    /// <summary>Copies elements between documents (the same copy as TransfferBetweenProjects).</summary>
    public static class CopyElementUtils
    {
        public static ICollection<ElementId> DuplicateElementsAcrossDocuments(Document sourceDocument, List<ElementId> elementIds,
            Document destinationDocument, bool useDestinationTypes)
        {
            return TransfferBetweenProjects.DuplicateElementsAcrossDocuments(sourceDocument, elementIds, destinationDocument, useDestinationTypes);
        }
    }
}
