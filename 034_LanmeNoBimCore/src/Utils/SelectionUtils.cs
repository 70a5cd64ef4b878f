/*
 * Reads the current selection of a Revit UI document and wraps each selected element as a BIM
 * element. A filtering variant keeps only entries that have an element, a valid id and a valid
 * category.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Utilities;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.ElementUtils;

namespace LanmeNo.BimCore.Utils
{
    public class SelectionUtils
    {
        public static IEnumerable<IBimElement> GetValidSelectedElements(UIDocument uiDocument)
        {
            return GetSelectedElements(uiDocument)
                .Where(e => e?.E != null && e.E.Id != ElementId.InvalidElementId)
                    .Where(e => e.E.Category != null && e.E.Category.Id != ElementId.InvalidElementId);
        }

        public static IEnumerable<IBimElement> GetSelectedElements(UIDocument uiDocument)
        {
            ICollection<ElementId> selectedElementIds = uiDocument.Selection.GetElementIds();
            if (!CollectionUtils.IsNullOrEmpty(selectedElementIds))
            {
                foreach (ElementId id in selectedElementIds)
                {
                    // Invalid ids are skipped before lookup, but the wrapped element is not
                    // checked here, so callers needing usable elements call
                    // GetValidSelectedElements.
                    if (id != ElementId.InvalidElementId)
                    {
                        yield return ElementAndDocInstance.Create(
                            CollectorUtils.GetElement(uiDocument, id), null
                        );
                    }
                }
            }
        }
    }
}
