/*
 * Extension methods on Revit Document and UIDocument that gather model elements with
 * FilteredElementCollector, turn them into categories, read or set the selection, and create
 * DirectShape elements. The element queries are lazy iterators that share one filter chain: skip
 * element types, keep elements whose category passes IsValidCategory with the optional category
 * predicate, drop transient elements, then apply the optional element predicate. The category
 * queries map those elements to their Category.
 */
using System.Diagnostics.CodeAnalysis;
using LanmeNo.ElementUtils.Comparers;
using LanmeNo.LoggingUtility;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace LanmeNo.ElementUtils.ExtensionMethods
{
    public static class DocumentExtensionMethods
    {
        /// <summary>
        /// Duplicates are removed with CategoryComparision, so several elements of one category
        /// give a single entry.
        /// </summary>
        public static IEnumerable<Category> GetAllAvailableCategoriesByElements(this Document doc, Predicate<Category>? categoryPredicate = null, Predicate<Element>? elementsFilter = null) =>
            doc.GetAllNotTypeValidCategoryElements(categoryPredicate, elementsFilter).Select(x => x.Category).Distinct(new CategoryComparision());
        public static IEnumerable<Element> GetAllNotTypeValidCategoryElements(this Document? doc, Predicate<Category>? categoryPredicate = null, Predicate<Element>? elementsFilter = null)
        {
            // This is an iterator, so the check runs only when the result is enumerated. A null
            // document then gives an empty sequence, not an exception.
            if (doc is null) yield break;

            FilteredElementCollector collector = new FilteredElementCollector(doc);

            foreach (Element? ele in collector.WhereElementIsNotElementType())
            {
                if (ele!=null && ele.IsValidCategory(categoryPredicate) && !ele.IsTransient)
                {
                    // A missing predicate counts as a pass. Leaving out elementsFilter keeps every
                    // element that cleared the category and transient checks.
                    if(elementsFilter?.Invoke(ele)??true) //if does not exist, it means that is not any filter or filter is null
                        yield return ele;
                }
            }
        }
        /// <summary>
        /// Yields selected elements that have a category with a valid id. When catsIds is given,
        /// only elements whose category id, converted with IntOrLong, appears in that list are
        /// yielded.
        /// </summary>
        public static IEnumerable<Element> GetSelectedElements(this UIDocument uidoc, List<long>? catsIds = null)
        {
            if (uidoc.Selection.GetElementIds() is not null && uidoc.Selection.GetElementIds().Any())
            {
                foreach (ElementId? id in uidoc.Selection.GetElementIds())
                {
                    if (id != ElementId.InvalidElementId)
                    {
                        Element? ele = uidoc.GetElement(id);
                        if (ele != null && ele.Category != null && ele.Category.Id != ElementId.InvalidElementId)
                        {
                            // The double negation means "some entry equals the category id". With
                            // catsIds [5, 7], an element whose category id is 7 passes. An empty
                            // list rejects every element, because All over an empty list is true.
                            if (catsIds == null || !((catsIds.All((long c) => c != ele.Category.Id.IntOrLong()))))
                            {
                                yield return ele;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any exception from SelectElements is caught and passed to WriteLine, so the caller never
        /// sees a failed selection.
        /// </summary>
        public static void SetSelection(this UIDocument uIDoc, List<ElementId> ids, bool clearSelection = true)
        {
            try
            {
                uIDoc.SelectElements(ids, clearSelection);
            }
            catch (Exception ex)
            {
                ex.WriteLine();
            }
        }
        /// <summary>
        /// Maps each matching element to its category without removing duplicates, so the sequence
        /// has one entry per element.
        /// </summary>
        public static IEnumerable<Category> GetAllDistinctCategoriesBeHiddenTemporaryByElements(this Document doc, Predicate<Category> categoryPredicate = null, Predicate<Element> elementsFilter = null)
            => doc.GetAllCategoriesBeHiddenTemporaryByElements(categoryPredicate, elementsFilter).Select(x => x.Category);
        public static IEnumerable<Element> GetAllCategoriesBeHiddenTemporaryByElements(this Document? doc, Predicate<Category>? categoryPredicate = null, Predicate<Element>? elementsFilter = null)
        {
            if (doc is null) yield break;

            // Keeps only views that allow temporary visibility modes and are not plan, section,
            // sheet or drafting views. If no view is left, no element is returned.
            List<View> views = new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>()
                .Where(w => w.CanUseTemporaryVisibilityModes() && w is not ViewPlan && w is not ViewSection && w is not ViewSheet && w is not ViewDrafting).ToList();

            foreach (Element e in new FilteredElementCollector(doc).WhereElementIsNotElementType().Where(w => w is not null && w.IsValidCategory(categoryPredicate) && !w.IsTransient && (elementsFilter?.Invoke(w)??true)))
            {
                // e.Category is not null here, because IsValidCategory returns true only for an
                // element with a category.
                if (views.Any(view => view.CanCategoryBeHiddenTemporary(e.Category.Id)))
                {
                    yield return e;
                }
            }
        }

        public static IEnumerable<Category> GetAllActiveViewAvailableCategoriesByElements(this Document? doc, ElementId viewId, Predicate<Category>? categoryPredicate = null, Predicate<Element>? elementsFilter = null) =>
            doc.GetAllActiveViewNotTypeValidCategoryElements(viewId, categoryPredicate, elementsFilter).Select(x => x.Category).Distinct(new CategoryComparision());

        public static IEnumerable<Element> GetAllActiveViewNotTypeValidCategoryElements(this Document? doc, ElementId viewId, Predicate<Category>? categoryPredicate = null, Predicate<Element>? elementsFilter = null)
        {
            if (doc is null) yield break;

            // The view-scoped collector limits the query to elements visible in that view, so
            // viewId must identify a view in doc.
            FilteredElementCollector collector = new FilteredElementCollector(doc, viewId);

            foreach (Element? ele in collector.WhereElementIsNotElementType())
            {
                if (ele != null && ele.IsValidCategory(categoryPredicate) && !ele.IsTransient)
                {
                    if (elementsFilter?.Invoke(ele)??true) //if does not exist, it means that is not any filter or filter is null
                        yield return ele;
                }
            }
        }

        /// <summary>
        /// The BuiltInCategory value is cast to long to build the category ElementId. Creating the
        /// shape changes the model, so Revit needs an open transaction.
        /// </summary>
        public static DirectShape CreateDirectShape(this Document document, GeometryObject geometryObject, BuiltInCategory builtInCategory = BuiltInCategory.OST_GenericModel)
        {
            DirectShape directShape = DirectShape.CreateElement(document, new ElementId((long)builtInCategory));
            directShape.SetShape(new List<GeometryObject> { geometryObject });
            return directShape;
        }

        /// <summary>
        /// Works like the single-geometry overload, but copies the sequence into a list for
        /// SetShape.
        /// </summary>
        public static DirectShape CreateDirectShape(this Document document, IEnumerable<GeometryObject> geometryObjects, BuiltInCategory builtInCategory = BuiltInCategory.OST_GenericModel)
        {
            DirectShape directShape = DirectShape.CreateElement(document, new ElementId((long)builtInCategory));
            directShape.SetShape(geometryObjects.ToList());
            return directShape;
        }
    }
}
