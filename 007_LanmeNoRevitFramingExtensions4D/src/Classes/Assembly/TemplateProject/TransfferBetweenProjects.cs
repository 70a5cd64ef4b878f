using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.CopyUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject
{
    /// <summary>Copies elements from the template project into the project, or from one view into another.</summary>
    public static class TransfferBetweenProjects
    {
        /// <summary>Copies the elements into the destination document; with useDestinationTypes, same-named types already there are used.</summary>
        public static ICollection<ElementId> DuplicateElementsAcrossDocuments(Document sourceDocument, List<ElementId> elementIds,
            Document destinationDocument, bool useDestinationTypes)
        {
            if (sourceDocument == null || destinationDocument == null || elementIds == null || elementIds.Count == 0)
                return new List<ElementId>();
            return ElementTransformUtils.CopyElements(sourceDocument, elementIds, destinationDocument, Transform.Identity, GetOptions(useDestinationTypes));
        }

        /// <summary>Copies the view-specific elements of the source view into the destination view.</summary>
        public static ICollection<ElementId> DuplicateElementsAcrossViews(View destinationView, List<ElementId> elementIds,
            View sourceView, bool useDestinationTypes)
        {
            if (destinationView == null || sourceView == null || elementIds == null || elementIds.Count == 0)
                return new List<ElementId>();
            return ElementTransformUtils.CopyElements(sourceView, elementIds, destinationView, Transform.Identity, GetOptions(useDestinationTypes));
        }

        private static CopyPasteOptions GetOptions(bool useDestinationTypes)
        {
            var options = new CopyPasteOptions();
            if (useDestinationTypes)
                options.SetDuplicateTypeNamesHandler(new HideAndAcceptDuplicateTypeNamesHandler());
            return options;
        }
    }
}
