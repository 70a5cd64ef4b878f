/*
 * Mirrors annotation elements from one sheet onto another, or clears earlier copies. Process
 * either copies text notes, detail lines, generic annotations and additional title blocks from the
 * source sheet to the destination, or, when copying is off, deletes the stamped copies of those
 * elements on the destination. Each copy it makes is stamped through
 * CopiedElementFromViewToViewProvider with the UniqueIds of the source sheet and the source
 * element. Later runs use that stamp to match destination copies to their sources, to delete
 * orphans and to avoid duplicates. Elements without a stamp, such as ones placed by hand, are
 * never deleted here.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate
{
    using LanmeNo.CollectionExtensions;
    using LanmeNo.ElementUtils;

    public class AnnotationCopyBetweenViews
    {
        /// <summary>
        /// Reads and writes the source-link stamp in each copied element's extended data; the stamp
        /// is the only way this class recognizes its own copies.
        /// </summary>
        private readonly CopiedElementFromViewToViewProvider _copiedElementPersistence;
        /// <summary>
        /// May be null; every position check then falls back to true, which means delete and
        /// recopy.
        /// </summary>
        private readonly AssemblyPartialUpdateSettings _updateSettings;

        public AnnotationCopyBetweenViews(AssemblyPartialUpdateSettings updateSettings)
        {
            _copiedElementPersistence = new CopiedElementFromViewToViewProvider();
            _updateSettings = updateSettings;
        }

        public void Process(ViewSheet source, ViewSheet destination, bool copyAnnotationViewsFromTemplate)
        {
            if (copyAnnotationViewsFromTemplate)
            {
                // When source and destination are the same sheet nothing happens, so a sheet is
                // never copied onto itself.
                if (source.Id != destination.Id)
                {
                    CopyTextNotes(source, destination);
                    CopyDetailLines(source, destination);
                    CopyGenericAnnotations(source, destination);
                    CopyAdditionalTitleBlocks(source, destination);
                }
            }
            else
            {
                // With copying off, the stamped annotations and stamped additional title blocks on
                // the destination are removed, and unstamped ones stay.
                var annotationsOnDestination = GetAnnotationElementsFromSheet(destination);
                var additionalTitleBlocksOnDestination = GetAdditionalTitleBlocksFromSheet(destination);
                DeleteCopiedElements(annotationsOnDestination.Concat(additionalTitleBlocksOnDestination).ToList());
            }
        }

        private void CopyTextNotes(ViewSheet sourceSheet, ViewSheet destinationSheet)
        {
            // The setting is decided per destination sheet: true deletes the existing copies and
            // copies everything again at source positions, while false keeps existing copies where
            // they are and only adds and removes copies.
            var shouldChangeTextNotesPositionsOnSheet =
                _updateSettings?.ShouldChangeTextNotesPositionsOnSheet(destinationSheet) ?? true;
            var elementsFromSourceSheet = GetSheetElements(sourceSheet, BuiltInCategory.OST_TextNotes);
            var elementsFromDestinationSheet = GetSheetElements(destinationSheet, BuiltInCategory.OST_TextNotes);
            CopyElements(sourceSheet, destinationSheet, elementsFromSourceSheet, elementsFromDestinationSheet,
                shouldChangeTextNotesPositionsOnSheet);
        }

        private void CopyDetailLines(ViewSheet sourceSheet, ViewSheet destinationSheet)
        {
            var shouldChangeDetailLinesPositionsOnSheet =
                _updateSettings?.ShouldChangeDetailLinesPositionsOnSheet(destinationSheet) ?? true;
            var elementsFromSourceSheet = GetSheetElements(sourceSheet, BuiltInCategory.OST_Lines);
            var elementsFromDestinationSheet = GetSheetElements(destinationSheet, BuiltInCategory.OST_Lines);
            CopyElements(sourceSheet, destinationSheet, elementsFromSourceSheet, elementsFromDestinationSheet,
                shouldChangeDetailLinesPositionsOnSheet);
        }

        private void CopyGenericAnnotations(ViewSheet sourceSheet, ViewSheet destinationSheet)
        {
            var shouldChangeGenericAnnotationsPositionsOnSheet =
                _updateSettings?.ShouldChangeGenericAnnotationsPositionsOnSheet(destinationSheet) ?? true;
            var elementsFromSourceSheet = GetSheetElements(sourceSheet, BuiltInCategory.OST_GenericAnnotation);
            var elementsFromDestinationSheet = GetSheetElements(destinationSheet, BuiltInCategory.OST_GenericAnnotation);
            CopyElements(sourceSheet, destinationSheet, elementsFromSourceSheet, elementsFromDestinationSheet,
                shouldChangeGenericAnnotationsPositionsOnSheet);
        }

        private void CopyAdditionalTitleBlocks(ViewSheet sourceSheet, ViewSheet destinationSheet)
        {
            var shouldChangeTitleBlocksPositionsOnSheet =
                _updateSettings?.ShouldChangeTitleBlocksPositionsOnSheet(destinationSheet) ?? true;
            // Uses the helper that excludes the sheet's main title block, so only the additional
            // ones are copied or replaced.
            var elementsFromSourceSheet = GetAdditionalTitleBlocksFromSheet(sourceSheet);
            var elementsFromDestinationSheet = GetAdditionalTitleBlocksFromSheet(destinationSheet);
            CopyElements(sourceSheet, destinationSheet, elementsFromSourceSheet, elementsFromDestinationSheet,
                shouldChangeTitleBlocksPositionsOnSheet);
        }

        /// <summary>
        /// Reconcile example for the false branch: the source has notes A and B, and the
        /// destination holds a copy stamped with A and one stamped with C, which is no longer on
        /// the source. The C copy is deleted, the A copy is left in place, and only B is copied.
        /// </summary>
        private void CopyElements(
            ViewSheet sourceSheet,
            ViewSheet destinationSheet,
            IList<Element> elementsFromSourceSheet,
            IList<Element> elementsFromDestinationSheet,
            bool shouldChangeElementsPositions)
        {
            if (shouldChangeElementsPositions)
            {
                // Deleting first keeps the fresh copies from sitting beside the old ones.
                DeleteCopiedElements(elementsFromDestinationSheet);
                CopyElementsBetweenSheets(sourceSheet, destinationSheet, elementsFromSourceSheet);
            }
            else
            {
                foreach (var elementOnDestination in elementsFromDestinationSheet)
                {
                    var infoEntity = _copiedElementPersistence.Provide(elementOnDestination);
                    // A destination element with no stamp is kept. A stamped one whose source
                    // UniqueId is missing from the source list is treated as an orphan and
                    // deleted.
                    if (infoEntity != null && elementsFromSourceSheet.Any(t => t.UniqueId == infoEntity.SourceElementUid) == false)
                    {
                        DeleteCopiedElements(new[] { elementOnDestination });
                    }
                }

                foreach (var element in elementsFromSourceSheet)
                {
                    // Matching is by stamped source UniqueId, so a source element that already has
                    // a copy on the destination is not copied again.
                    if (elementsFromDestinationSheet.Any(t => _copiedElementPersistence.Provide(t)?.SourceElementUid == element.UniqueId) == false)
                    {
                        CopyElementsBetweenSheets(
                            sourceSheet,
                            destinationSheet,
                            new[] { element });
                    }
                }
            }
        }

        private void DeleteCopiedElements(IList<Element> elements)
        {
            // A null or empty list returns at once.
            if (elements == null || elements.Count == 0)
            {
                return;
            }

            // Only elements that carry a stamp are deleted, so elements placed directly on the
            // destination survive.
            elements
                .Where(e => _copiedElementPersistence.HasInfo(e))
                .ForEachExt(e => DocumentUtils.DeleteElement(e.Document, e));
        }

        private void CopyElementsBetweenSheets(
            ViewSheet sourceSheet,
            ViewSheet destinationSheet,
            IList<Element> elementsToCopy)
        {
            // Copies one element per call so each returned id can be paired with its own source;
            // the identity transform keeps the source's sheet coordinates.
            foreach (var element in elementsToCopy)
            {
                var copiedElementIds =
                    ElementTransformUtils.CopyElements(
                        sourceSheet,
                        new[] { element.Id },
                        destinationSheet,
                        Transform.Identity,
                        new CopyPasteOptions());
                // Only the first returned id is stamped; if the lookup yields null, no stamp is
                // written.
                var elementId = copiedElementIds.FirstOrDefault();
                var copiedElement = CollectorUtils.GetElement(destinationSheet.Document, elementId);
                if (copiedElement != null)
                {
                    // The stamp stores the source sheet and source element UniqueIds that later
                    // runs compare against.
                    _copiedElementPersistence.SetValue(copiedElement,
                        new CopiedElementFromViewToViewInfo(sourceSheet.UniqueId, element.UniqueId));
                }
            }
        }

        /// <summary>
        /// Used only on the delete path; it gathers in one pass the same three categories that the
        /// three annotation copy methods handle.
        /// </summary>
        private static IList<Element> GetAnnotationElementsFromSheet(View sheet)
        {
            var collector = new FilteredElementCollector(sheet.Document, sheet.Id);
            var filter = new ElementMulticategoryFilter(new List<BuiltInCategory>
                { BuiltInCategory.OST_GenericAnnotation, BuiltInCategory.OST_Lines, BuiltInCategory.OST_TextNotes });

            // OwnedByView keeps only view-specific elements owned by the sheet itself.
            return collector.OwnedByView(sheet.Id).WherePasses(filter).ToElements();
        }

        private static IList<Element> GetSheetElements(ViewSheet sheet, BuiltInCategory category)
        {
            var collector = new FilteredElementCollector(sheet.Document, sheet.Id);

            return collector.OwnedByView(sheet.Id).OfCategory(category).ToElements();
        }

        /// <summary>
        /// Public and null-tolerant: a null sheet gives an empty list.
        /// </summary>
        public static IList<Element> GetAdditionalTitleBlocksFromSheet(ViewSheet sheet)
        {
            if (sheet is null)
            {
                return new List<Element>();
            }

            ElementFilter filter = new ElementMulticategoryFilter(
                new List<BuiltInCategory> { BuiltInCategory.OST_TitleBlocks });
            // The title block returned by SheetUtilities is excluded; when none is found, every
            // title block on the sheet counts as additional.
            var titleBlockInstance = SheetUtilities.GetTitleBlockInstance(sheet);
            if (titleBlockInstance != null)
            {
                var exclusionFilter = new ExclusionFilter(new List<ElementId> { titleBlockInstance.Id });
                filter = new LogicalAndFilter(filter, exclusionFilter);
            }

            var collector = new FilteredElementCollector(sheet.Document, sheet.Id);

            return collector.OwnedByView(sheet.Id).WherePasses(filter).ToElements();
        }
    }
}
