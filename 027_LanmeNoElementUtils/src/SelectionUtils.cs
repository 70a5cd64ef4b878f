/*
 * Wraps the Revit selection API in three groups of helpers: reading the current selection into
 * element lists, replacing or extending the selection from many kinds of input, and prompting the
 * user to pick elements, references, faces or points. Reads go through GetSelectionElements, which
 * drops invalid ids and elements without a category, so the category and filter overloads built on
 * it can read Category.Id directly. Writes end in Selection.SetElementIds, which replaces the
 * whole selection, so the setters merge in the prior selection only when clearSelection is false.
 * Prompts wrap PickObject and turn its cancellation exception into null, false or a partial list.
 */
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using Ac.Mui;
using static LanmeNo.ElementUtils.SelectionFilter;
using LanmeNo.LoggingUtility;
using LanmeNo;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Utilities;

namespace LanmeNo.ElementUtils
{
    /// <summary>
    /// Static and stateless. Every method works only on the UIDocument, UIApplication, Document or
    /// Selection passed in. Many methods swallow exceptions, so callers get an empty list, null or
    /// false instead of an error and must check for those results.
    /// </summary>
    public static class SelectionUtils
    {

        #region ================================   FROM SELECTION   ================================

        /// <summary>
        /// Get all selected elements and return them in a list
        /// </summary>
        /// <param name="uiDocument">Active document</param>
        /// <returns></returns>
        
        public static List<Element> GetSelectionElements(this UIDocument uiDocument)
        {
            // Starts empty, so an empty selection yields an empty list rather than null, and so
            // does a failure before any element is added.
            List<Element> selElements = new List<Element>();
            try
            {
                // The ids are visited in the order the returned collection enumerates them, and
                // that order carries through to the result list.
                ICollection<ElementId> selElementIds = uiDocument.Selection.GetElementIds();
                // A null or empty id collection skips the loop and returns the empty list.
                if (!CollectionUtils.IsNullOrEmpty(selElementIds))
                {
                    foreach (var id in selElementIds)
                    {
                        // Invalid ids are skipped before any lookup is attempted.
                        if (id != ElementId.InvalidElementId)
                        {
                            // Each lookup has its own try, so an id that fails to resolve drops
                            // only that element and the rest of the selection is still returned.
                            try
                            {
                                Element element = CollectorUtils.GetElement(uiDocument, id);
                                // Elements with no category, or with a category whose id is
                                // invalid, are left out. Callers below that read
                                // element.Category.Id without a null check depend on this filter.
                                if (element != null && element.Id != ElementId.InvalidElementId && element.Category != null && element.Category.Id != ElementId.InvalidElementId)
                                {
                                    selElements.Add(element);
                                    continue;
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            catch
            {
                // A failure while reading the selection itself discards any partial result and
                // returns a fresh empty list.
                selElements = new List<Element>();

            }
            return selElements;
        }
        /// <summary>
        /// Skips the category checks of GetSelectionElements. The result is the element for the
        /// first id the selection collection enumerates, or null for a null document or an empty
        /// selection.
        /// </summary>
        public static Element GetElementSelectedFirst(UIDocument uiDocument)
        {
            if (uiDocument != null)
            {
                ICollection<ElementId> ids = uiDocument.Selection.GetElementIds();
                // ElementAt(0) takes the first id in enumeration order. The collection is a set of
                // ids, so this order is not the order in which the user clicked.
                if (!ids.IsNullOrEmpty())
                {
                    return CollectorUtils.GetElement(uiDocument, ids.ElementAt(0));
                }
            }
            return null;
        }

        /// <summary>
        /// Gives the same result as GetSelectionElements. The extra try only guards the call
        /// itself.
        /// </summary>
        public static List<Element> GetElementsFromSelection(this UIDocument activeUiDocument)
        {
            List<Element> elements = new List<Element>();
            try
            {
                elements = GetSelectionElements(activeUiDocument);
            }
            catch { }
            return elements;
        }

        /// <summary>
        /// Applies additionalFilter first, through the ISelectionFilter overload, then keeps only
        /// elements whose category id value is in catIds. Example: with catIds {7}, only elements
        /// whose Category.Id.IntOrLong() equals 7 remain.
        /// </summary>
        public static List<Element> GetElementsFromSelection(this UIDocument activeUiDocument, ICollection<long> catIds, ISelectionFilter additionalFilter = null)
        {
            // additionalFilter may be null. In that case the ISelectionFilter overload returns the
            // selection unfiltered.
            List<Element> elements = GetElementsFromSelection(activeUiDocument, additionalFilter);
            if (!elements.IsNullOrEmptyIList())
            {
                try
                {
                    // Category cannot be null here, because GetSelectionElements has already
                    // removed elements without a category.
                    elements.RemoveAll(x => !catIds.Contains(x.Category.Id.IntOrLong()));
                }
                catch { }
            }

            return elements;
        }

        /// <summary>
        /// Returns the selection minus every element that filter.AllowElement rejects. A null
        /// filter returns the whole selection unchanged.
        /// </summary>
        public static List<Element> GetElementsFromSelection(this UIDocument activeUiDocument, ISelectionFilter filter)
        {
            List<Element> elements = GetSelectionElements(activeUiDocument);
            try
            {
                if (!elements.IsNullOrEmptyIList() && filter != null)
                {
                    // RemoveAll edits only this freshly built list. The document's selection is
                    // not touched.
                    elements.RemoveAll(x => !filter.AllowElement(x));
                }
            }
            catch { }
            return elements;
        }

        /// <summary>
        /// Keeps selected FamilyInstances whose category id value is in catIds. Other element
        /// classes in the same categories are skipped. This overload has no try, so exceptions
        /// reach the caller.
        /// </summary>
        public static List<FamilyInstance> GetFamilyInstancesFromSelection(UIDocument activeUiDocument, ICollection<long> catIds)
        {
            List<FamilyInstance> familyInsts = new List<FamilyInstance>();
            List<Element> elements = GetSelectionElements(activeUiDocument);

            if (!elements.IsNullOrEmptyIList())
            {
                foreach (var element in elements)
                {
                    // The is check runs before the cast, so the as cast always yields a non-null
                    // FamilyInstance here.
                    if (element != null && element.Category != null && catIds.Contains(element.Category.Id.IntOrLong()) && element is FamilyInstance)
                    {
                        familyInsts.Add(element as FamilyInstance);
                    }
                }
            }
            return familyInsts;
        }

        /// <summary>
        /// Same as the category overload, but membership is decided by filter.AllowElement. A null
        /// filter throws on the first element, before anything is added, and the catch returns an
        /// empty list.
        /// </summary>
        public static List<FamilyInstance> GetFamilyInstancesFromSelection(UIDocument activeUiDocument, ISelectionFilter filter)
        {
            List<FamilyInstance> familyInsts = new List<FamilyInstance>();
            try
            {
                List<Element> elements = GetSelectionElements(activeUiDocument);

                if (!elements.IsNullOrEmptyIList())
                {
                    foreach (var element in elements)
                    {
                        if (element != null && element.Category != null && filter.AllowElement(element) && element is FamilyInstance)
                        {
                            familyInsts.Add(element as FamilyInstance);
                        }
                    }
                }
            }
            catch { }
            return familyInsts;

        }

        public static bool IsMultipleCategoriesSelected(UIApplication uiApp)
        {
            // Delegates to the UIDocument overload through the application's active document.
            return IsMultipleCategoriesSelected(uiApp.ActiveUIDocument);
        }

        public static bool IsMultipleCategoriesSelected(this UIDocument activeUiDocument)
        {
            // An empty selection counts as one category and returns false.
            List<Element> selectionList = GetSelectionElements(activeUiDocument);
            if (!selectionList.IsNullOrEmptyIList())
                return IsMultipleCategoriesSelected(selectionList);
            return false;
        }

        /// <summary>
        /// Compares each element with the category of the first element that has one, and returns
        /// true at the first different category id. Null elements and null categories are ignored.
        /// Example: categories A, A, B return true at the third element; A, null, A return false.
        /// </summary>
        public static bool IsMultipleCategoriesSelected(List<Element> selElementSet)
        {
            Category currentCategory = null;
            if (!selElementSet.IsNullOrEmptyIList())
            {
                foreach (Element el in selElementSet)
                {
                    if ((el != null) && (el.Category != null))
                    {
                        if (currentCategory == null)
                        {
                            currentCategory = el.Category;
                        }
                        else if (currentCategory.Id != el.Category.Id)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        #endregion

        #region ================================   SELECT   ================================


        /// <summary>
        /// Set selection as list of Elements
        /// </summary>
        /// <param name="uiDocument">Active document</param>
        /// <param name="elementSet"></param>
        public static void SelectElements(UIDocument uiDocument, ElementSet elementSet, bool clearSelection = true)
        {
            // Any failure ends the call silently. The selection may already have been cleared at
            // that point.
            try
            {
                if (clearSelection)
                {
                    ClearSelection(uiDocument);
                }

                // A null or empty set leaves the selection as it stands after the optional clear.
                if (elementSet != null && elementSet.Size > 0)
                {
                    List<ElementId> selIds = new List<ElementId>();
                    foreach (Element element in elementSet)
                    {
                        try
                        {
                            // Elements that DocumentUtils.IsElementLinked reports as linked to
                            // uiDocument.Document are not added. Each element has its own try, so
                            // one failure drops only that element.
                            if (element != null && !DocumentUtils.IsElementLinked(element, uiDocument.Document))
                            {
                                selIds.Add(element.Id);
                            }
                        }
                        catch { }
                    }
                    // SetElementIds replaces the selection, so the prior selection is appended to
                    // keep it when not clearing. An id that was already selected can then appear
                    // twice in the list.
                    if (!clearSelection)
                    {
                        selIds.AddRange(uiDocument.Selection.GetElementIds());
                    }
                    uiDocument.Selection.SetElementIds(selIds);
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Optionally clears the selection, then selects the non-type elements of cat through the
        /// collector overload. That overload merges with whatever selection remains, so with
        /// clearPreviuosSelection false the old selection is extended rather than replaced.
        /// </summary>
        public static void SelectElementsByCategory(UIDocument uiDocument, Category cat, bool clearPreviuosSelection = true)
        {
            if (clearPreviuosSelection)
            {
                ClearSelection(uiDocument);
            }
            FilteredElementCollector fecElements = new FilteredElementCollector(uiDocument.Document);
            // WhereElementIsNotElementType leaves out type elements, such as family types, so they
            // are never selected.
            fecElements.OfCategoryId(cat.Id).WhereElementIsNotElementType();
            SelectElements(uiDocument, fecElements);
        }

        /// <summary>
        /// Set selection as Element
        /// </summary>
        /// <param name="uiDocument">Active document</param>
        /// <param name="element"></param>
        public static void SelectElement(this UIDocument uiDocument, Element element, bool clearSelection = true)
        {
            try
            {
                // A null or linked element adds nothing. When clearSelection is true, the
                // selection is still cleared, so the call still leaves no stale selection.
                if (uiDocument != null && element != null && !DocumentUtils.IsElementLinked(element, uiDocument.Document))
                {
                    SelectElements(uiDocument, new List<ElementId> { element.Id }, clearSelection);
                }
                else if (clearSelection && uiDocument != null)
                {
                    ClearSelection(uiDocument);
                }
            }
            catch { }
        }

        /// <summary>
        /// Core id-based setter. The unique id, int and beam system overloads resolve their ids and
        /// then call this method with false, after doing their own optional clear.
        /// </summary>
        public static void SelectElements(this UIDocument uiDocument, List<ElementId> elementIds, bool clearSelection = true)
        {
            try
            {
                if (clearSelection)
                {
                    ClearSelection(uiDocument); 
                }
                // With a null document or no ids, nothing more happens. The selection may already
                // have been cleared above.
                if (uiDocument != null && !elementIds.IsNullOrEmptyIList())
                {
                    // Copies the caller's list, so appending the current selection never changes
                    // the list that was passed in.
                    List<ElementId> ids = new List<ElementId>(elementIds);
                    if (!clearSelection)
                    {
                        ids.AddRange(uiDocument.Selection.GetElementIds());
                    }
                    uiDocument.Selection.SetElementIds(ids);
                }
                
            }
            catch { }
        }

        /// <summary>
        /// Resolves each unique id string through CollectorUtils.GetElement. Strings that fail or
        /// that map to no element are dropped one at a time.
        /// </summary>
        public static void SelectElements(UIDocument uiDocument, List<string> uids, bool clearSelection = true)
        {
            try
            {
                if (clearSelection)
                {
                    ClearSelection(uiDocument);
                }
                if (!uids.IsNullOrEmptyIList())
                {
                    List<ElementId> ids = new List<ElementId>();
                    foreach (string uid in uids)
                    {
                        try
                        {
                            Element element = CollectorUtils.GetElement(uiDocument.Document, uid);
                            if (element != null && element.Id != ElementId.InvalidElementId)
                            {
                                ids.Add(element.Id);
                            }
                        }
                        catch { }
                    }
                    if (!ids.IsNullOrEmptyIList())
                    {
                        // Passes false so the resolved ids are merged with the current selection.
                        // If clearSelection was true, that selection was just emptied and the
                        // result is only the new ids. If it was false, the prior selection is kept
                        // and extended.
                        SelectElements(uiDocument, ids, false); 
                    }
                }
            }
            catch { }
        }

        public static void SelectElements(UIDocument uiDocument, List<int> ids, bool clearSelection = true)
        {
            try
            {
                if (clearSelection)
                {
                    ClearSelection(uiDocument);
                }
                if (!ids.IsNullOrEmptyIList())
                {
                    List<ElementId> newIds = new List<ElementId>();
                    // Each int widens implicitly to long, so the lookup uses the long-keyed
                    // CollectorUtils.GetElement.
                    foreach (long id in ids)
                    {
                        try
                        {
                            Element element = CollectorUtils.GetElement(uiDocument.Document, id);
                            if (element != null && element.Id != ElementId.InvalidElementId)
                            {
                                newIds.Add(element.Id);
                            }
                        }
                        catch { }
                    }
                    if (!newIds.IsNullOrEmptyIList())
                    {
                        // Uses the same clear-then-merge pattern as the unique id overload. Ids
                        // that resolve to nothing leave the selection as it was after the optional
                        // clear.
                        SelectElements(uiDocument, newIds, false); 
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Beam systems are already elements, so their ids are taken directly without any lookup.
        /// Null entries and entries with an invalid id are skipped.
        /// </summary>
        public static void SelectElements(UIDocument uiDocument, List<BeamSystem> beamSystems, bool clearSelection = true)
        {
            try
            {
                if (clearSelection)
                {
                    ClearSelection(uiDocument);
                }
                if (!beamSystems.IsNullOrEmptyIList())
                {
                    List<ElementId> ids = new List<ElementId>();
                    foreach (BeamSystem bs in beamSystems)
                    {
                        try
                        {
                            if (bs != null && bs.Id != ElementId.InvalidElementId)
                            {
                                ids.Add(bs.Id);
                            }
                        }
                        catch { }
                    }
                    if (!ids.IsNullOrEmptyIList())
                    {
                        // As in the other resolving overloads, false merges the new ids with what
                        // remains of the selection.
                        SelectElements(uiDocument, ids, false);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Set selection as FilteredElement
        /// </summary>
            /// <param name="uiDocument">Active document</param>
            /// <param name="fc"></param>
        public static void SelectElements(UIDocument uiDocument, FilteredElementCollector fc)
        {
            try
            {
                if ((uiDocument != null) && (fc != null))
                {
                    // ToList runs the collector and returns its elements as a list. Passing false
                    // merges them into the current selection, so a caller that wants only these
                    // elements must clear first, as SelectElementsByCategory does.
                    SelectElements(uiDocument, fc.ToList(), false);
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        public static void SelectElements(UIDocument doc, IList<Element> elements, bool clearSelection = true)
        {
            try
            {
                // ToList copies the elements into a List<Element>, so this call binds to the
                // List<Element> overload below and not back to this one.
                SelectElements(doc, elements.ToList(), clearSelection);
                
            }
            catch (Exception)
            {
                return;
            }
        }
        /// <summary>
        /// Set selection as piece of Elements
        /// </summary>
        /// <param name="doc">Active document</param>
        /// <param name="elements"></param>
        public static void SelectElements(UIDocument doc, List<Element> elements, bool clearSelection = true)
        {

            // Unlike the ElementSet and FamilyInstance overloads, this one calls SetElementIds
            // even when no ids survive. An empty or all-linked input with clearSelection true
            // leaves nothing selected; with false it keeps just the prior selection.
            try
            {
                if (clearSelection)
                {
                    ClearSelection(doc);
                }
                List<ElementId> elementIds = new List<ElementId>();

                foreach (Element element in elements)
                {
                    try
                    {
                        // Null elements, elements with an invalid id and elements reported as
                        // linked are each skipped individually.
                        if (element != null && element.Id != ElementId.InvalidElementId && !DocumentUtils.IsElementLinked(element, doc.Document))
                        {
                            elementIds.Add(element.Id);
                        }
                    }
                    catch { }
                }   

                if (!clearSelection)
                {
                    // The selection is read only after the id list is built. No clear happened on
                    // this path, so it is still the caller's prior selection.
                    ICollection<ElementId> prevSelection = doc.Selection.GetElementIds();
                    if (prevSelection != null && prevSelection.Count > 0)
                    {
                        elementIds.AddRange(prevSelection);
                    }
                }
                doc.Selection.SetElementIds(elementIds);
                
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Set selection as list of Elements
        /// </summary>
        /// <param name="doc">Active document</param>
        /// <param name="elements"></param>
        public static void SelectElements(UIDocument doc, IList<FamilyInstance> elements, bool clearSelection = true)
        {
            // Same as the List<Element> overload, except that ids are not checked for validity and
            // nothing is set when no ids survive.
            try
            {
                if(clearSelection)
                ClearSelection(doc);
                List<ElementId> elementIds = new List<ElementId>();
                foreach (Element element in elements)
                {
                    try
                    {
                        if (element != null && !DocumentUtils.IsElementLinked(element, doc.Document))
                        {
                            elementIds.Add(element.Id);
                        }
                    }
                    catch { }
                }
                if (!elementIds.IsNullOrEmptyIList())
                {
                    if (!clearSelection)
                    {
                        elementIds.AddRange(doc.Selection.GetElementIds());
                    }
                    // Sets the selection only when at least one id remains, so an empty result
                    // keeps the selection as it stands after the optional clear.
                    doc.Selection.SetElementIds(elementIds);
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Set selection in **Document** as Elements in Categories
        /// </summary>
        /// <param name="initSelection"></param>
        public static void SelectElementsInDocument(UIDocument uIDocument, List<Category> categories, bool initSelection)
        {
            // Gathers the elements of each category through CollectorUtils.GetElementsOfCategory.
            // A category whose lookup throws is skipped and the remaining categories still count.
            try
            {
                if (initSelection)
                {
                    ClearSelection(uIDocument);
                }
                List<ElementId> selectionElements = new List<ElementId>();
                foreach (var cat in categories)
                {
                    try
                    {
                        foreach (var elementOfCat in CollectorUtils.GetElementsOfCategory(uIDocument.Document, cat))
                        {
                            try
                            {
                                selectionElements.Add(elementOfCat.Id);
                            }
                            catch { }
                        }   
                    }
                    catch {}
                }
                if (!selectionElements.IsNullOrEmptyIList())
                {
                    // SetElementIds replaces the selection. With initSelection false, the earlier
                    // selection is therefore still dropped once any element is found. When nothing
                    // is found, the selection is left alone.
                    uIDocument.Selection.SetElementIds(selectionElements);
                }
            }
            catch (Exception)
            {
                return;
            }
        }
        /// <summary>
        /// Same as the Category overload, but keyed by BuiltInCategory values.
        /// </summary>
        public static void SelectElementsInDocument(UIDocument uIDocument, List<BuiltInCategory> categories, bool initSelection)
        {
            try
            {
                if (initSelection)
                {
                    ClearSelection(uIDocument);
                }
                List<ElementId> selectionElements = new List<ElementId>();
                foreach (BuiltInCategory cat in categories)
                {
                    try
                    {
                        foreach (var elementOfCat in CollectorUtils.GetElementsOfCategory(uIDocument.Document, cat))
                        {
                            try
                            {
                                selectionElements.Add(elementOfCat.Id);
                            }
                            catch { }
                        }   
                    }
                    catch {}
                }
                if (!selectionElements.IsNullOrEmptyIList())
                {
                    uIDocument.Selection.SetElementIds(selectionElements);
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Generic setter whose clearSelection defaults to false, unlike the SelectElements
        /// overloads, which default to true. There is no try per element, so an exception from one
        /// element ends the whole call before anything is set.
        /// </summary>
        public static void SelectElementsInDocument<T>(this UIDocument uidocument, List<T> elements, bool clearSelection= false) where T : Element
        {
            try
            {
                if(clearSelection)
                    ClearSelection(uidocument);
                List<ElementId> selectionElements = new List<ElementId>();
                foreach (var element in elements)
                {
                    if (element != null && !DocumentUtils.IsElementLinked(element, uidocument.Document))
                    {
                        selectionElements.Add(element.Id);
                    }
                }
                // Replaces the selection with the collected ids. The prior selection is not merged
                // in, even when clearSelection is false.
                if (!selectionElements.IsNullOrEmptyIList())
                {
                    uidocument.Selection.SetElementIds(selectionElements);
                }
            }
            catch { }
        }

        /// <summary>
        /// Always clears first and has no option to keep the prior selection. An empty or
        /// all-linked list therefore leaves nothing selected.
        /// </summary>
        public static void SelectElementsInDocument(UIDocument uidocument, List<FamilyInstance> elements)
        {
            try
            {
                ClearSelection(uidocument);
                List<ElementId> selectionElements = new List<ElementId>();
                foreach (var element in elements)
                {
                    try
                    {
                        if (element != null && !DocumentUtils.IsElementLinked(element, uidocument.Document))
                        {
                            selectionElements.Add(element.Id);
                        }
                    }
                    catch { }
                }
                if (!selectionElements.IsNullOrEmptyIList())
                {
                    uidocument.Selection.SetElementIds(selectionElements);
                }
            }
            catch { }
        }

        /// <summary>
        /// Reset active Selection
        /// </summary>
        /// <param name="uiDocument">Active document</param>
        public static void ClearSelection(this UIDocument uiDocument)
        {
            try
            {
                if (uiDocument != null)
                {
                    // Clears the selection by setting an empty id list. Exceptions are swallowed,
                    // so callers can clear without checking the document's state first.
                    uiDocument.Selection.SetElementIds(new List<ElementId>());
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Overload for callers that already hold a Selection object. A null selection does
        /// nothing.
        /// </summary>
        public static void ClearSelection(Selection selection)
        {
            try
            {
                if (selection != null)
                {
                    selection.SetElementIds(new List<ElementId>());
                }
            }
            catch (Exception)
            {
                return;
            }
        }
        #endregion

        #region ================================   PICK   ================================

        /// <summary>
        /// Prompts for one element and makes it the only selected element. Returns false when the
        /// user cancels, because PickObject throws OperationCanceledException on Escape, or when
        /// the reference resolves to no element.
        /// </summary>
        public static bool PickOne(UIDocument uidoc)
        {
            var uiDoc = uidoc;
            var selection = uiDoc.Selection;
            try
            {
                Reference selectionRef = selection.PickObject(ObjectType.Element);
                if (selectionRef != null)
                {
                    Element selEl = uiDoc.Document.GetElement(selectionRef);
                    if (selEl != null)
                    {
                        uidoc.Selection.SetElementIds(new List<ElementId> { selEl.Id });
                        return true;
                    }
                }
                    
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Same flow as the prompt-less PickOne, with statusPrompt shown while the user picks.
        /// </summary>
        public static bool PickOne(UIDocument uidoc, string statusPrompt)
        {
            var uiDoc = uidoc;
            var selection = uiDoc.Selection;
            try
            {
                
                Reference selectionRef = selection.PickObject(ObjectType.Element, statusPrompt);
                if (selectionRef != null)
                {
                    Element selEl = uiDoc.Document.GetElement(selectionRef);
                    if (selEl != null)
                    {
                        uidoc.Selection.SetElementIds(new List<ElementId> { selEl.Id });
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Optionally clears the selection, then picks the overload by prompt: a null, empty or
        /// whitespace prompt uses the prompt-less PickOne. A null document returns false without
        /// prompting.
        /// </summary>
        public static bool PickOne(UIDocument uidoc, string statusPrompt, bool clearSelection)
        {
            try
            {
                if (uidoc != null)
                {
                    if (clearSelection)
                    {
                        SelectionUtils.ClearSelection(uidoc);
                    }
                    if (string.IsNullOrWhiteSpace(statusPrompt))
                    {
                        return PickOne(uidoc);
                    }
                    return PickOne(uidoc, statusPrompt);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Restricts the pick to what selectionFilter allows, and the picked element then replaces
        /// the selection. uidoc.Selection is read before the try, so a null uidoc throws to the
        /// caller instead of returning false.
        /// </summary>
        public static bool PickOneToSelection(UIDocument uidoc, ISelectionFilter selectionFilter, string statusPrompt)
        {
            Selection selection = uidoc.Selection;
            try
            {
                Reference selectionRef = selection.PickObject(ObjectType.Element, selectionFilter, statusPrompt);
                if (selectionRef != null)
                {
                    Element selEl = uidoc.Document.GetElement(selectionRef);
                    if (selEl != null)
                    {
                        uidoc.Selection.SetElementIds(new List<ElementId> { selEl.Id });
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Rectangle pick whose elements are appended to the current selection, because false is
        /// passed. Returns true only when at least one element was boxed, and false for an empty
        /// box, a cancel or a failure.
        /// </summary>
        public static bool WindowSelect(UIDocument uidoc, string prompt = "")
        {
            try
            {
                IList<Element> elementList = uidoc.Selection.PickElementsByRectangle(prompt);
                if (elementList.Count == 0)
                    return false;
                else if (elementList.Count > 0)
                {
                    SelectElements(uidoc, elementList, false);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Single pick with no filter and no clearing of the selection. Any exception, including
        /// cancel, returns null.
        /// </summary>
        public static Element PromptUserToSelectInModel(this UIDocument uiDoc, ObjectType objectType, string statusPrompt)
        {
            try
            {
                var reference = uiDoc.Selection.PickObject(objectType, statusPrompt);
                if (reference != null)
                {
                    return uiDoc.Document.GetElement(reference);
                }
            }
            catch (Exception)
            {
                return (null);
            }
            return (null);
        }

        /// <summary>Lets the user pick only elements that pass the element filter.</summary>
        public static Element PromptUserToSelectInModel(this UIDocument uiDoc, ObjectType objectType,
            ElementFilter elementFilter, string statusPrompt, bool clearBeforeSelection = true) =>
            PromptUserToSelectInModel(uiDoc, objectType,
                new SelectionFilter.PredicateSelectionFilter(elementFilter.PassesFilter), statusPrompt, clearBeforeSelection);

        /// <summary>
        /// The only single-pick overload that resolves linked picks. It optionally clears the
        /// selection, prompts with the filter, and returns the element from the host document
        /// unless the pick points into a link.
        /// </summary>
        public static Element PromptUserToSelectInModel(this UIDocument uiDoc, ObjectType objectType,
            ISelectionFilter selectionFilter, string statusPrompt, bool clearBeforeSelection = true)
        {
            try
            {
                if (clearBeforeSelection)
                {
                    ClearSelection(uiDoc);
                }
                var reference = uiDoc.Selection.PickObject(objectType, selectionFilter, statusPrompt);
                if (reference != null)
                {
                    var element = uiDoc.Document.GetElement(reference);
                    // A valid LinkedElementId means the pick points inside a link. If the
                    // host-side element is a RevitLinkInstance, the element is looked up again in
                    // that link's document, so the returned element belongs to the link document
                    // and not to uiDoc.Document.
                    if (reference.LinkedElementId != ElementId.InvalidElementId)
                    {
                        RevitLinkInstance rvLink = element as RevitLinkInstance;
                        if (rvLink != null)
                        {
                            element = rvLink.GetLinkDocument().GetElement(reference.LinkedElementId);
                        }
                    }
                    return element;
                }
            }
            catch (Exception)
            {
                return (null);
            }
            return (null);
        }

        /// <summary>
        /// Resolves each reference from the multi-pick against uiDoc.Document and skips nulls. A
        /// cancel or a failure returns an empty list, never null.
        /// </summary>
        public static List<Element> PromptUserToSelectInModelMulti(UIDocument uiDoc, ObjectType objectType,
            ISelectionFilter selectionFilter, string statusPrompt)
        {
            List<Element> elements = new List<Element>();
            try
            {

                // This call clears the selection before prompting and returns null on cancel,
                // which is handled just below.
                List<Reference> references = PromptUserToSelectInModelReferenceMulti(uiDoc, objectType, selectionFilter, statusPrompt);
                if (references == null)
                {
                    return elements;
                }
                foreach (Reference reference in references)
                {
                    if (reference != null)
                    {
                        var element = uiDoc.Document.GetElement(reference);
                        if (element != null)
                        {
                            elements.Add(element);
                        }
                    }
                }

            }
            catch (Exception)
            {
                return (new List<Element>());
            }
            return (elements);
        }

        /// <summary>
        /// Clears the selection, then runs PickObjects, where the user picks many objects and
        /// confirms once. A cancel or any error returns null rather than an empty list.
        /// </summary>
        public static List<Reference> PromptUserToSelectInModelReferenceMulti(UIDocument uiDoc, ObjectType objectType,
            ISelectionFilter selectionFilter, string statusPrompt)
        {
            List<Reference> references = null;
            try
            {
                SelectionUtils.ClearSelection(uiDoc);
                // The cast expects PickObjects to hand back a List<Reference>. Any other list type
                // would throw here and also end in null.
                references = (List<Reference>)uiDoc.Selection.PickObjects(objectType, selectionFilter, statusPrompt);
            }
            catch (Exception)
            {
                return (null);
            }
            return (references);
        }

        /// <summary>
        /// Repeats single picks until the user presses Escape, which makes PickObject throw and the
        /// loop break. When elementsCount is above zero, the loop also stops once that many
        /// distinct elements are collected. Re-picking an element already in the list is ignored
        /// and does not count.
        /// </summary>
        public static List<Element> PromptUserToSelectInModelMultiEscape(UIDocument uiDoc, ObjectType objectType,
            ISelectionFilter selectionFilter, string statusPrompt, bool highlightLastElement = false, int elementsCount=0, bool addDistinctElementsFilter=false)
        {
            List<Element> elements = new List<Element>();
            try
            {
                ClearSelection(uiDoc);
                while (true)
                {
                    try
                    {
                        ISelectionFilter sf = selectionFilter;

                        // With addDistinctElementsFilter, a DistinctElementFiler is built each
                        // round from the unique ids picked so far plus selectionFilter, so every
                        // prompt sees the latest list.
                        if (addDistinctElementsFilter)
                        {
                            sf = new DistinctElementFiler(elements?.Select(x => x.UniqueId).ToList(), selectionFilter);
                        }

                        Reference reference = null;
                        // A null filter, as passed by the three-argument overload when
                        // addDistinctElementsFilter is false, falls back to the unfiltered
                        // PickObject.
                        if (sf != null)
                        {
                            reference = uiDoc.Selection.PickObject(objectType, sf, statusPrompt);
                        }
                        else
                        {
                            reference = uiDoc.Selection.PickObject(objectType, statusPrompt);
                        }
                        var selectedElement = uiDoc.Document.GetElement(reference);
                        // Duplicates are detected by element id.
                        if (!elements.Any(x => x.Id == selectedElement.Id))
                        {
                            elements.Add(selectedElement);
                            // Example: with elementsCount 2 and picks A, A, B, the second A is
                            // skipped, B brings the count to 2, and the loop ends without another
                            // prompt.
                            if(elementsCount>0 && elements.Count == elementsCount)
                            {
                                break;
                            }
                        }
                        // Highlighting replaces the selection with only the most recent pick each
                        // round.
                        if (highlightLastElement)
                        {
                            uiDoc.Selection.SetElementIds(new List<ElementId> { selectedElement.Id });
                        }
                        
                    }
                    catch (Exception)
                    {
                        // Any exception, not only cancellation, ends the loop and keeps what was
                        // picked so far. The highlight is cleared on the way out.
                        if (highlightLastElement)
                        {
                            ClearSelection(uiDoc);
                        }
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return (elements);
            }
            return (elements);
        }

        /// <summary>
        /// Reference version of the Escape loop, with no count limit and no highlighting.
        /// Duplicates are detected by ElementId, so a second reference to another face or point of
        /// the same element is dropped and only the first is kept.
        /// </summary>
        public static List<Reference> PromptUserToSelectInModelReferenceMultiEscape(UIDocument uiDoc, ObjectType objectType,
            ISelectionFilter selectionFilter, string statusPrompt)
        {
            List<Reference> references = new List<Reference>();
            try
            {
                ClearSelection(uiDoc);
                
                while (true)
                {
                    try
                    {
                        Reference selectedReference = null;
                        if (selectionFilter != null)
                        {
                            selectedReference = uiDoc.Selection.PickObject(objectType, selectionFilter, statusPrompt);
                        }
                        else
                        {
                            selectedReference = uiDoc.Selection.PickObject(objectType, statusPrompt);
                        }
                        if (!references.Any(k => k.ElementId == selectedReference.ElementId))
                        {
                            references.Add(selectedReference);
                        }
                    }
                    catch (Exception)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return (references);
            }
            return (references);
        }

        /// <summary>
        /// Convenience overload with no filter, no count limit, no highlighting and no distinct
        /// filter.
        /// </summary>
        public static List<Element> PromptUserToSelectInModelMultiEscape(UIDocument uiDoc, ObjectType objectType,
             string statusPrompt)
        {
            return PromptUserToSelectInModelMultiEscape(uiDoc, objectType, null, statusPrompt);
        }

        /// <summary>
        /// canceled is set to true only on OperationCanceledException and is never reset here, so
        /// the caller must initialise it. Other failures return null and leave canceled unchanged.
        /// </summary>
        public static Element PromptUserToSelectInModel(UIApplication uiApp, ObjectType objectType,
            ISelectionFilter selectionFilter, string statusPrompt, ref bool canceled)
        {
            try
            {
                ClearSelection(uiApp.ActiveUIDocument);
                Reference reference = null;
                if (selectionFilter != null)
                {
                    reference = uiApp.ActiveUIDocument.Selection.PickObject(objectType, selectionFilter, statusPrompt);
                }
                else
                {
                    reference = uiApp.ActiveUIDocument.Selection.PickObject(objectType, statusPrompt);
                }
                if (reference != null)
                {
                    return uiApp.ActiveUIDocument.Document.GetElement(reference);
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                canceled = true;
                return (null);
            }
            catch (Exception)
            {
                return (null);
            }
            return (null);
        }

        /// <summary>
        /// Same as the UIDocument overload, but works on the active document and does not resolve
        /// linked elements.
        /// </summary>
        public static Element PromptUserToSelectInModel(UIApplication uiApp, ObjectType objectType,
            ISelectionFilter selectionFilter, string statusPrompt, bool clearBeforeSelection = true)
        {
            try
            {
                if (clearBeforeSelection)
                {
                    ClearSelection(uiApp.ActiveUIDocument);
                }
                var reference = uiApp.ActiveUIDocument.Selection.PickObject(objectType, selectionFilter, statusPrompt);
                if (reference != null)
                {
                    return uiApp.ActiveUIDocument.Document.GetElement(reference);
                }
            }
            catch (Exception)
            {
                return (null);
            }
            return (null);
        }

        /// <summary>
        /// Also reports where the pick landed through Reference.GlobalPoint. pickedPoint is
        /// assigned null up front, so it stays null on cancel or failure.
        /// </summary>
        public static Element PromptUserToSelectInModel(UIApplication uiApp, ObjectType objectType,
            ISelectionFilter selectionFilter, string statusPrompt, out XYZ pickedPoint, bool clearBeforeSelection = true)
        {
            pickedPoint = null;
            try
            {
                if (clearBeforeSelection)
                {
                    ClearSelection(uiApp.ActiveUIDocument);
                }
                var reference = uiApp.ActiveUIDocument.Selection.PickObject(objectType, selectionFilter, statusPrompt);
                if (reference != null)
                {
                    pickedPoint = reference.GlobalPoint;
                    return uiApp.ActiveUIDocument.Document.GetElement(reference);
                }
            }
            catch (Exception)
            {
                return (null);
            }
            return (null);
        }

        /// <summary>
        /// UIDocument counterpart of the overload above: optional clear, filtered pick, point and
        /// element out.
        /// </summary>
        public static Element PromptUserToSelectInModel(this UIDocument uiDoc, ObjectType objectType,
            ISelectionFilter selectionFilter, string statusPrompt, out XYZ pickedPoint, bool clearBeforeSelection = true)
        {
            pickedPoint = null;
            try
            {
                if (clearBeforeSelection)
                {
                    ClearSelection(uiDoc);
                }
                var reference = uiDoc.Selection.PickObject(objectType, selectionFilter, statusPrompt);
                if (reference != null)
                {
                    pickedPoint = reference.GlobalPoint;
                    return uiDoc.Document.GetElement(reference);
                }
            }
            catch (Exception)
            {
                return (null);
            }
            return (null);
        }

        /// <summary>
        /// Clears the selection, then prompts without a filter.
        /// </summary>
        public static Element PromptUserToSelectInModel(UIApplication uiApp, ObjectType objectType,
            string statusPrompt)
        {
            try
            {
                ClearSelection(uiApp.ActiveUIDocument);
                var reference = uiApp.ActiveUIDocument.Selection.PickObject(objectType, statusPrompt);
                if (reference != null)
                {
                    return uiApp.ActiveUIDocument.Document.GetElement(reference);
                }
            }
            catch (Exception)
            {
                return (null);
            }
            return (null);
        }

        /// <summary>
        /// Returns the raw reference without clearing the selection or resolving it to an element.
        /// Returns null on cancel or failure.
        /// </summary>
        public static Reference PromptUserToSelectInModelReference(UIApplication uiApp, ObjectType objectType,
            ISelectionFilter selectionFilter, string statusPrompt)
        {
            try
            {
                return uiApp.ActiveUIDocument.Selection.PickObject(objectType, selectionFilter, statusPrompt);
            }
            catch (Exception)
            {
                return (null);
            }
        }

        /// <summary>
        /// Uses a local cancel flag and discards it. Callers that must tell a cancel apart from a
        /// failure use the ref overload.
        /// </summary>
        public static Reference PromptUserToSelectInModelReference(UIDocument uiDoc, ObjectType objectType,
            ISelectionFilter selectionFilter, string statusPrompt)
        {
            bool canceled = false;
            return PromptUserToSelectInModelReference(uiDoc, objectType, selectionFilter, statusPrompt, ref canceled);
        }

        public static Reference PromptUserToSelectInModelReference(UIApplication uiApp, ObjectType objectType,
            ISelectionFilter selectionFilter, string statusPrompt, ref bool canceled)
        {
            // Delegates through the active UIDocument.
            return PromptUserToSelectInModelReference(uiApp.ActiveUIDocument, objectType, selectionFilter, statusPrompt,
                ref canceled);
        }

        public static Reference PromptUserToSelectInModelReference(Document document, ObjectType objectType,
            ISelectionFilter selectionFilter, string statusPrompt, ref bool canceled)
        {
            // Builds a UIDocument over document before delegating.
            return PromptUserToSelectInModelReference(new UIDocument(document), objectType, selectionFilter, statusPrompt, ref canceled);
        }

        /// <summary>
        /// Prompts the user to select something in the model
        /// </summary>
        /// <param name="uiDocument">The document in which to select something.</param>
        /// <param name="objectType">The type of object which is to be selected.</param>
        /// <param name="selectionFilter">Limits the selectability of objects.</param>
        /// <param name="statusPrompt">The prompt to display in the status bar.</param>
        /// <param name="canceled">Information about whether the user has cancelled the selection operation.</param>
        /// <returns>The reference selected in the model.</returns>
        public static Reference PromptUserToSelectInModelReference(UIDocument uiDocument, ObjectType objectType,
            ISelectionFilter selectionFilter, string statusPrompt, ref bool canceled)
        {
            // Does not clear the selection. canceled is set only when the user cancels; any other
            // exception just returns null.
            try
            {
                var reference =
                    uiDocument.Selection.PickObject(objectType, selectionFilter, statusPrompt);
                return reference;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                canceled = true;
                return (null);
            }
            catch (Exception)
            {
                return (null);
            }
        }

        /// <summary>
        /// Keeps prompting until the user picks an element whose string parameter builtInParameter
        /// equals valueForCheck, ignoring case. The element's own parameter is checked first and,
        /// for a FamilyInstance, the type's parameter second. Picks that do not match are ignored
        /// and the prompt repeats. Escape throws, which returns null.
        /// </summary>
        public static Element PromptUserToSelectInModelWithParameterCheck(UIApplication uiApp, ObjectType objectType,
            ISelectionFilter selectionFilter, string statusPrompt, BuiltInParameter builtInParameter, string valueForCheck)
        {
            try
            {
                while (true)
                {
                    var reference = uiApp.ActiveUIDocument.Selection.PickObject(objectType, selectionFilter, statusPrompt);
                    if (reference != null)
                    {
                        var element = uiApp.ActiveUIDocument.Document.GetElement(reference);
                        if (element != null)
                        {
                            Parameter param = ParameterUtilsAc.GetParameter(element, builtInParameter);
                            // The parameter must be string-typed and non-null, and ToLower on both
                            // sides makes the comparison case-insensitive. Example: a
                            // valueForCheck of "Type A" matches a parameter holding "type a".
                            if (param != null && (param.StorageType == StorageType.String && param.AsString() != null && param.AsString().ToLower().Equals(valueForCheck.ToLower())))
                            {
                                return element;
                            }
                            else if (element is FamilyInstance)
                            {
                                // The family type's parameter is consulted when the instance's
                                // parameter is missing or does not match.
                                param = ParameterUtilsAc.GetParameter((element as FamilyInstance).Symbol, builtInParameter);
                                if (param != null && (param.StorageType == StorageType.String && param.AsString() != null && param.AsString().ToLower().Equals(valueForCheck.ToLower())))
                                {
                                    return element;
                                }
                            }
                        }
                    }
                    else
                        break;
                }
            }
            catch (Exception)
            {
                return (null);
            }
            return (null);
        }

        public static List<FamilyInstance> GetSelectedFamilyInsatncesOrPrompt(UIDocument uiDoc, BuiltInCategory builtinCategory, string message)
        {
            // (long)builtinCategory is the enum's numeric value. The category overload compares it
            // against each selected element's category id value.
            List<FamilyInstance> familyInstances = GetFamilyInstancesFromSelection(uiDoc, new List<long>{ (long)builtinCategory});
            int familyInstancesCount = familyInstances.Count;
            // Prompts only when no matching FamilyInstance is selected. A pick that is not a
            // FamilyInstance leaves the list empty.
            if (familyInstancesCount == 0)
            {
                // The prompt clears the selection first and limits picks through an
                // ElementCategoryFilter built for builtinCategory.
                var element1 = PromptUserToSelectInModel(uiDoc, ObjectType.Element, new SelectionFilter.ElementCategoryFilter(new BuiltInCategory[] { builtinCategory}, true, null), message, true);
                if (element1 != null && element1 is FamilyInstance)
                {
                    familyInstances.Add(element1 as FamilyInstance);
                }
            }
            return familyInstances;
        }
        /// <summary>
        /// Same fallback pattern, driven by an ISelectionFilter for both the selection check and
        /// the prompt.
        /// </summary>
        public static List<FamilyInstance> GetSelectedFamilyInstancesOrPrompt(UIDocument uiDoc, ISelectionFilter filter, string message)
        {
            List<FamilyInstance> familyInstances = GetFamilyInstancesFromSelection(uiDoc, filter);
            int familyInstancesCount = familyInstances.Count;
            if (familyInstancesCount == 0)
            {
                var element1 = PromptUserToSelectInModel(uiDoc, ObjectType.Element, filter, message, true);
                if (element1 != null && element1 is FamilyInstance)
                {
                    familyInstances.Add(element1 as FamilyInstance);
                }
            }
            return familyInstances;
        }

        public static List<Element> GetSelectedElementsOrPrompt(this UIDocument uiDoc, ISelectionFilter filter, string message)
        {
            // Defaults the pick to whole elements.
            return GetSelectedElementsOrPrompt(uiDoc, filter, message, ObjectType.Element);
        }
        /// <summary>
        /// Returns the filtered selection when it is non-empty. Otherwise it returns one prompted
        /// element, or an empty list on cancel. The result never mixes selected and picked
        /// elements.
        /// </summary>
        public static List<Element> GetSelectedElementsOrPrompt(this UIDocument uiDoc, ISelectionFilter filter, string message, ObjectType objectType)
        {
            List<Element> elements = GetElementsFromSelection(uiDoc, filter);
            int elementsCount = elements.Count;
            if (elementsCount == 0)
            {
                // The prompt clears the selection before picking, so the prior selection is lost
                // whenever this branch runs.
                var element1 = PromptUserToSelectInModel(uiDoc, objectType, filter, message, true);
                if (element1 != null)
                {
                    elements.Add(element1);
                }
            }
            return elements;
        }

        /// <summary>
        /// Keeps, rather than removes, the selected elements whose category id value is in
        /// categoryIds. The result follows the selection order.
        /// </summary>
        public static List<Element> FilterOutElementsFromSelection(UIApplication uiApp, ICollection<long> categoryIds)
        {
            List<Element> elements = new List<Element>();
            List<Element> selectedElements = GetSelectionElements(uiApp.ActiveUIDocument);

            foreach (var element in selectedElements)
            {
                if (element != null && element.Category != null && categoryIds.Contains(element.Category.Id.IntOrLong()))
                {
                    elements.Add(element);
                }
            }

            return elements;
        }

        /// <summary>
        /// UIDocument counterpart of the overload above, with the same keep-if-listed rule.
        /// </summary>
        public static List<Element> FilterOutElementsFromSelection(UIDocument uiDoc, ICollection<long> categoryIds)
        {
            List<Element> elements = new List<Element>();
            List<Element> selectedElements = GetSelectionElements(uiDoc);

            foreach (var element in selectedElements)
            {
                if (element != null && element.Category != null && categoryIds.Contains(element.Category.Id.IntOrLong()))
                {
                    elements.Add(element);
                }
            }

            return elements;
        }

        /// <summary>
        /// Snapping defaults to none. A null document, a cancel or a failure returns null.
        /// </summary>
        public static XYZ PromptUserToPickPoint(UIDocument uiDocument, string statusPrompt = "", ObjectSnapTypes objectSnapType = ObjectSnapTypes.None)
        {
            try
            {
                if (uiDocument != null)
                {
                    return (uiDocument.Selection.PickPoint(objectSnapType, statusPrompt));
                }
                else
                    return null;
            }
            catch (Exception)
            {
                return (null);
            }
        }
        /// <summary>
        /// GetSelectionElements never adds null, so this is simply the first qualifying selected
        /// element, or null when there is none.
        /// </summary>
        public static Element GetElementSelected(UIApplication uiApp)
        {
            List<Element> selectedElements = GetSelectionElements(uiApp.ActiveUIDocument);
            if (!selectedElements.IsNullOrEmptyIList())
            {
                return (selectedElements.Find(x => x != null));
            }
            return (null);
        }

        public static List<Element> GetElementsSelected(UIApplication uiApp, BuiltInCategory category)
        {
            try
            {
                // Delegates through the active document. Returns null only if that call throws.
                return GetElementsSelected(uiApp.ActiveUIDocument, category);
            }
            catch (Exception)
            {
                return (null);
            }
        }

        public static List<Element> GetElementsSelected(UIDocument uiDoc, BuiltInCategory category)
        {
            try
            {
                // The enum's numeric value is compared with each element's category id value.
                long bICategoryInDecimal = (long)category;
                List<Element> elements = new List<Element>();
                foreach (var element in GetSelectionElements(uiDoc))
                {
                    // A try per element means an element whose check throws is skipped. The list
                    // is empty, not null, when nothing matches.
                    try
                    {
                        if (element.Category.Id.IntOrLong() == bICategoryInDecimal)
                        {
                            elements.Add(element);
                        } 
                    }
                    catch { }    
                }
                return elements;
            }
            catch (Exception)
            {
                return (null);
            }
        }

        public static List<Element> GetElementsSelected(UIApplication uiApp, BuiltInCategory category, Type type)
        {
            try
            {
                long bICategoryInDecimal = (long)category;
                List<Element> elements = new List<Element>();
                foreach (var element in GetSelectionElements(uiApp.ActiveUIDocument))
                {
                    try
                    {
                        // The type must equal the element's runtime type exactly. For example,
                        // typeof(FamilyInstance) matches FamilyInstance objects but not objects of
                        // classes derived from it.
                        if (type.Equals(element.GetType()) && element.Category.Id.IntOrLong() == bICategoryInDecimal)
                        {
                            elements.Add(element);
                        }
                    }
                    catch { }
                }
                return elements;
            }
            catch (Exception)
            {
                return (null);
            }
        }

        public static List<Element> GetElementsSelected(UIApplication uiApp, BuiltInCategory[] categories)
        {
            try
            {
                // Converts the enum values to long once, before scanning the selection.
                List<long> bICategoryInDecimals = new List<long>();
                foreach (BuiltInCategory c in categories)
                {
                    long lngBICategoryInDecimal = (long)c;
                    bICategoryInDecimals.Add(lngBICategoryInDecimal);
                }

                List<Element> elements = new List<Element>();
                foreach (var element in GetSelectionElements(uiApp.ActiveUIDocument))
                {
                    foreach (long id in bICategoryInDecimals)
                    {
                        try
                        {
                            if (element.Category.Id.IntOrLong() == id)
                            {
                                elements.Add(element);
                                // The break stops at the first matching category, so an element is
                                // added at most once even if categories repeats a value.
                                break;
                            }  
                        }
                        catch { }
                    }
                }
                return elements;
            }
            catch (Exception)
            {
                return (null);
            }
        }

        public static List<Element> GetElementsSelected(UIApplication uiApp)
        {
            try
            {
                return GetElementsSelected(uiApp.ActiveUIDocument);
            }
            catch (Exception)
            {
                return (null);
            }
        }

        /// <summary>
        /// Gets the selected elements.
        /// </summary>        
        /// <returns></returns>
        public static List<Element> GetElementsSelected(Document document)
        {
            // Builds a UIDocument over document, so the selection that is read is that document's.
            return GetElementsSelected(new UIDocument(document));
        }

        /// <summary>
        /// Gets the selected elements.
        /// </summary>
        /// <returns></returns>
        public static List<Element> GetElementsSelected(UIDocument uiDocument)
        {
            // Copies the GetSelectionElements result into a new list. Returns an empty list when
            // nothing is selected, and null only if the copy throws.
            try
            {
                List<Element> elements = new List<Element>();
                foreach (var element in GetSelectionElements(uiDocument))
                {
                    try
                    {
                        elements.Add(element);
                        continue;
                    }
                    catch { }
                }
                return elements;
            }
            catch (Exception)
            {
                return (null);
            }
        }
        /// <summary>
        /// Get a list of all selected Categories
        /// </summary>
        /// <param name="uiDocument">Active document</param>
        /// <returns></returns>
        public static List<Category> GetSelectedCategories(UIDocument uiDocument)
        {
            // Collects distinct categories in first-seen order, comparing them by id value.
            // Example: a selection of wall, door, wall yields [walls category, doors category].
            List<Category> categories = new List<Category>();
            List<Element> selectedElements = GetSelectionElements(uiDocument);

            if (!selectedElements.IsNullOrEmptyIList())
            {
                foreach (var el in selectedElements)
                {
                    bool includeInList = false;
                    // The inner loop scans every category collected so far; any match sets the
                    // flag.
                    foreach (Category cat in categories)
                    {
                        if (cat.Id.IntOrLong() == el.Category.Id.IntOrLong())
                        {
                            includeInList = true;
                        }
                    }
                    if (!includeInList)
                    {
                        string strCatName = el.Category.Name;
                        categories.Add(el.Category);
                    }
                }
            }
            return categories;
        }
        /// <summary>
        /// Check that only build Skylights selected
        /// </summary>
        /// <param name="_selectedElementsIds">Selected list</param>
        /// <param name="_uiApp">How to get</param>
        /// <returns></returns>
        public static bool isAllSelectedSkylights(List<long> _selectedElementsIds, UIApplication _uiApp)
        {
            // An element counts as a skylight when it is a FamilyInstance hosted by a RoofBase.
            // The first element that is not one ends the scan with false. An empty id list returns
            // true. An id that resolves to nothing is not a FamilyInstance, so it returns false.
            try
            {
                bool isOnlySkylights = true;
                foreach (long elId in _selectedElementsIds)
                {
                    // Each id is looked up in the active document, not in the current selection.
                    Element element = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, elId);
                    if (element is FamilyInstance)
                    {
                        if ((element as FamilyInstance).Host is RoofBase)
                        {
                            continue;
                        }
                        else
                        {
                            isOnlySkylights = false;
                            break;
                        }
                    }
                    else
                    {
                        isOnlySkylights = false;
                        break;
                    }
                }
                return isOnlySkylights;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Check if at least one skylight and one window selected
        /// </summary>
        /// <param name="_selectedElementsIds">Selected list</param>
        /// <param name="_uiApp">How to get</param>
        /// <returns></returns>
        public static bool isAtLeastOneSkylightAndOneWindow(List<long> _selectedElementsIds, UIApplication _uiApp)
        {
            try
            {
                // A roof-hosted FamilyInstance sets the skylight flag and any other FamilyInstance
                // sets the window flag. Other elements are ignored. Example: one roof-hosted and
                // one wall-hosted instance give true; two roof-hosted instances give false.
                bool isAtLeastOneSkylight = false;
                bool isAtLeastOneSelectedWindow = false;
                foreach (long elId in _selectedElementsIds)
                {
                    Element element = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, elId);
                    if (element is FamilyInstance)
                    {
                        if ((element as FamilyInstance).Host is RoofBase)
                        {
                            isAtLeastOneSkylight = true;
                        }
                        else
                        {
                            isAtLeastOneSelectedWindow = true;
                        }
                    }
                }
                // True only when both flags are set.
                return isAtLeastOneSelectedWindow ? isAtLeastOneSkylight : false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Uses the selection only when exactly one qualifying element is selected. With none or
        /// several, it prompts with a localized message without clearing the selection, and returns
        /// null on cancel.
        /// </summary>
        public static Element GetElementInSpace(UIDocument uiDoc)
        {
            Element result = null;
            List<Element> elements = GetElementsFromSelection(uiDoc);
            if(elements.Count == 1)
            {
                result = elements[0];
            }
            if (result == null)
            {
                var element1 = PromptUserToSelectInModel(uiDoc, ObjectType.Element, Localization.GetString("messageSelectElementInSpace"));
                if (element1 != null)
                {
                    result = element1;
                }
            }
            return result;
        }

        /// <summary>
        /// Get single element
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="filter"></param>
        /// <param name="promtMessage"></param>
        /// <param name="returnNullIfSelectionMoreThanOne"></param>
        /// <returns></returns>
        public static Element GetElementFromSelectionOrPrompt(Document doc, ISelectionFilter filter,
            string promtMessage = null, bool returnNullIfSelectionMoreThanOne = true)
        {
            try
            {
                List<Element> elements = GetElementsSelected(doc);

                // With returnNullIfSelectionMoreThanOne, a selection of two or more returns null
                // without prompting and without consulting the filter.
                if (returnNullIfSelectionMoreThanOne && elements.Count> 1)
                {
                    return null;
                }

                Element element = null;
                if (elements != null && elements.Count > 0)
                {
                    // Returns the first selected element the filter allows. If none passes,
                    // control falls through to the prompt.
                    foreach (var e in elements)
                    {
                        if (filter.AllowElement(e))
                        {
                            return e;
                        }
                    }

                }

                // element is still null whenever this point is reached, so the prompt always runs
                // here.
                if (element == null)
                {
                    // The localized caption is used unless the caller supplies a non-empty prompt.
                    string message = Ac.Mui.Localization.GetString("globalCaptionSelectElement");
                    if (!string.IsNullOrEmpty(promtMessage))
                    {
                        message = promtMessage;
                    }


                    // Prompts through a new UIDocument over doc, clearing the selection first. A
                    // cancel returns null.
                    var element1 = SelectionUtils.PromptUserToSelectInModel(new UIDocument(doc), ObjectType.Element,
                        filter,
                        message, true);
                    if (element1 != null)
                    {
                        element = element1;
                    }
                }
                return element;
            }
            catch (Exception)
            {

            }
            return null;
            
        }

        /// <summary>
        /// Keeps every selected element the filter allows. Only when none passes does it open a
        /// multi-pick, which returns an empty list on cancel. Any exception returns null rather
        /// than an empty list.
        /// </summary>
        public static List<Element> GetElementsFromSelectionOrPrompt(Document doc, ISelectionFilter filter, string promtMessage = null)
        {
            List<Element> elements = new List<Element>();

            try
            {
                
                var selected = GetElementsSelected(doc);
                if(selected != null && selected.Count > 0)
                {
                    foreach (var e in selected)
                    {
                        if (filter.AllowElement(e))
                        {
                            elements.Add(e);
                        }
                    }
                }
                // elements is never null here, so in practice this only tests for an empty result.
                if (elements == null || elements.Count() == 0)
                {
                    string message = Localization.GetString("globalCaptionSelectElement");
                    if (!string.IsNullOrEmpty(promtMessage))
                    {
                        message = promtMessage;
                    }


                    elements = SelectionUtils.PromptUserToSelectInModelMulti(new UIDocument(doc), ObjectType.Element,
                        filter,
                        message);
                }
                return elements;
            }

            catch (Exception)
            {

            }
            return null;
        }

        public static bool IsSelectionEmpy(UIApplication uiApp)
        {
            // Delegates to the Selection overload through the active document.
            return IsSelectionEmpy(uiApp.ActiveUIDocument.Selection);
        }

        public static bool IsSelectionEmpy(UIDocument uiDocument)
        {
            return IsSelectionEmpy(uiDocument.Selection);
        }
        /// <summary>
        /// Reads the raw id collection without the category filter of GetSelectionElements, so a
        /// selection made only of category-less elements still counts as not empty.
        /// </summary>
        public static bool IsSelectionEmpy(Selection selection)
        {
            // A null selection is treated as empty.
            if (selection == null)
            {
                return true;
            }

            return selection.GetElementIds().IsNullOrEmpty();
        }

        #region Selections
        /// <summary>
        /// Get all Trusses selected
        /// </summary>
        /// <param name="activeUiDocument">Active document</param>
        /// <returns></returns>
        public static List<Truss> GetAllTrussesFromSelection(UIDocument activeUiDocument)
        {
            // Takes Truss objects by runtime type from the category-filtered selection, in
            // selection order.
            List<Truss> trusses = new List<Truss>();

            foreach (var element in GetSelectionElements(activeUiDocument))
            {
                if ((element != null) && (element is Truss))
                {
                    trusses.Add(element as Truss);
                }
            }

            return trusses;
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Clears the selection, then returns the picked reference unresolved. Returns null on
        /// cancel or failure.
        /// </summary>
        public static Reference PromptUserToSelectAndGetReference(UIApplication uiApp, ObjectType objectType, string statusPrompt)
        {
            try
            {
                ClearSelection(uiApp.ActiveUIDocument);
                return uiApp.ActiveUIDocument.Selection.PickObject(objectType, statusPrompt);
            }
            catch (Exception)
            {
                return (null);
            }
        }

        /// <summary>
        /// Filtered version of the overload above, with the same clearing and null-on-cancel rules.
        /// </summary>
        public static Reference PromptUserToSelectAndGetReference(UIApplication uiApp, ObjectType objectType, ISelectionFilter filter, string statusPrompt)
        {
            try
            {
                ClearSelection(uiApp.ActiveUIDocument);
                return uiApp.ActiveUIDocument.Selection.PickObject(objectType, filter, statusPrompt);
            }
            catch (Exception)
            {
                return (null);
            }
        }

        /// <summary>
        /// Clears the selection, prompts for a face that PlanarFaceSelectionFilter accepts, then
        /// asks the same filter instance to turn the reference into a FaceAndTransfom. The
        /// reference passed on is null when the user cancels.
        /// </summary>
        public static FaceAndTransfom PromptToSelectPlanarFace(UIDocument uiDoc, string statusPrompt)
        {
            ClearSelection(uiDoc);
            PlanarFaceSelectionFilter planarFaceSelFilt = new PlanarFaceSelectionFilter(uiDoc.Document);
            Reference refFace = PromptUserToSelectInModelReference(uiDoc, ObjectType.Face, planarFaceSelFilt, statusPrompt);
            return planarFaceSelFilt.GetFaceFromReference(refFace);
        }
        #endregion
    }
}
