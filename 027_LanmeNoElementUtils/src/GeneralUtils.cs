/*
 * Converts between Revit API collection types (ElementSet, CategorySet, CurveArray, ConnectorSet,
 * ElementArray) and generic lists, pulls element ids out of them, and filters element lists by id.
 * Every method is static and stateless, and GroupUtils calls GetElementIds(ElementSet) to build a
 * group's member id list. Most methods catch every exception and return whatever they collected
 * before the failure. The MergeElementArrays overloads, the ConnectorSet overload and the id-list
 * overloads that take List<Element> or List<FamilyInstance> have no catch, so their exceptions
 * reach the caller. Results differ on empty input: some overloads return null and others an empty
 * list, as noted on each method.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.ElementUtils
{
    public static class GeneralUtils
    {
        /// <summary>
        /// Verililen listede uniqueId referans olarak verilen eleman var mı kontrol eden metod
        /// </summary>
        public static bool ContainsElementByUniqueId(List<Element> elements, Element element)
        {
            try
            {
                // A null element, a null list or a null item makes a UniqueId access throw, and
                // the catch turns that into false, so false means either no match or a failed
                // check.
                string tempElementId = element.UniqueId;

                // The scan is linear and stops at the first item whose UniqueId equals the
                // reference string.
                foreach (var item in elements)
                {
                    if (item.UniqueId == tempElementId)
                        return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Returns null, not an empty list, when the set is null, empty or holds no element with a
        /// non-null Id, because the list is only created when the first id is added; callers must
        /// check for null.
        /// </summary>
        public static List<ElementId> GetElementIds(ElementSet elementSet)
        {
            List<ElementId> elementIds = null;

            try
            {
                if (elementSet != null && elementSet.Size > 0)
                {
                    foreach (Element el in elementSet)
                    {
                        if (el != null && el.Id != null)
                        {
                            if (elementIds == null)
                                elementIds = new List<ElementId>();

                            elementIds.Add(el.Id);
                        }
                    }
                }
            }
            catch { }

            return elementIds;
        }

        /// <summary>
        /// Has no null checks and no catch, so a null list or a null item throws to the caller; ids
        /// are stored through IntOrLong, and duplicates and input order are kept.
        /// </summary>
        public static List<long> GetElementIds(List<Element> selectedElements)
        {
            List<long> elementsIds = new List<long>();

            foreach (Element el in selectedElements)
            {
                elementsIds.Add(el.Id.IntOrLong());
            }

            return elementsIds;
        }

        /// <summary>
        /// Extension form that returns the ElementId objects themselves, with the same lack of null
        /// handling as the long overload above.
        /// </summary>
        public static List<ElementId> GetElementIdsAsElementId(this List<Element> selectedElements)
        {
            List<ElementId> elementsIds = new List<ElementId>();

            foreach (Element el in selectedElements)
            {
                elementsIds.Add(el.Id);
            }

            return elementsIds;
        }

        /// <summary>
        /// Same as the List&lt;Element&gt; overload, but typed for FamilyInstance lists.
        /// </summary>
        public static List<long> GetElementIds(List<FamilyInstance> selectedElements)
        {
            List<long> elementsIds = new List<long>();

            foreach (FamilyInstance el in selectedElements)
            {
                elementsIds.Add(el.Id.IntOrLong());
            }

            return elementsIds;
        }

        /// <summary>
        /// Drops null elements and skips an id that == finds already in the list; each Any call
        /// rescans the list, so n elements cost up to n*(n-1)/2 comparisons. An exception part way
        /// returns the ids gathered so far.
        /// </summary>
        public static List<ElementId> GetIds(List<Element> createdElements)
        {
            List<ElementId> ids = new List<ElementId>();

            try
            {
                foreach (var el in createdElements)
                {
                    if (el != null && !ids.Any(x => x == el.Id))
                        ids.Add(el.Id);
                }
            }
            catch
            {
            }

            return ids;
        }

        /// <summary>
        /// Returns an empty set for null or empty input and skips null items; null is returned only
        /// if building the set throws.
        /// </summary>
        public static ElementSet ConvertToElementSet(List<Element> elements)
        {
            try
            {
                ElementSet elementSet = new ElementSet();

                if (elements != null && elements.Count > 0)
                {
                    foreach (var item in elements)
                    {
                        if (item != null)
                            elementSet.Insert(item);
                    }
                }

                return elementSet;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Extension method that returns null, not an empty list, for a null or empty array, and
        /// skips null curves.
        /// </summary>
        public static List<Curve> ConvertToList(this CurveArray curveArray)
        {
            List<Curve> curves = null;

            try
            {
                if (curveArray != null && curveArray.Size > 0)
                {
                    curves = new List<Curve>();

                    foreach (Curve item in curveArray)
                    {
                        if (item != null)
                            curves.Add(item);
                    }
                }
            }
            catch
            {
            }

            return curves;
        }

        /// <summary>
        /// Follows the same rule as the CurveArray overload: null for a null or empty set, and null
        /// items skipped.
        /// </summary>
        public static List<Category> ConvertToList(CategorySet categorySet)
        {
            List<Category> cats = null;

            try
            {
                if (categorySet != null && categorySet.Size > 0)
                {
                    cats = new List<Category>();

                    foreach (Category item in categorySet)
                    {
                        if (item != null)
                            cats.Add(item);
                    }
                }
            }
            catch
            {
            }

            return cats;
        }

        public static CategorySet ConvertToSet(List<Category> categories)
        {
            // The set is created outside the try, so a null list, whose foreach throws, still
            // yields an empty set, and a failure part way keeps the categories inserted so far.
            CategorySet cats = new CategorySet();
            try
            {
                foreach (var cat in categories)
                {
                    // The Contains check keeps each category only once in the set.
                    if (!cats.Contains(cat))
                        cats.Insert(cat);
                }
            }
            catch
            {
            }

            return cats;
        }

        /// <summary>
        /// Unlike the CategorySet and CurveArray overloads, this one returns an empty list rather
        /// than null for null or empty input.
        /// </summary>
        public static List<Element> ConvertToList(ElementSet elementSet)
        {
            List<Element> elements = new List<Element>();

            try
            {
                if (elementSet != null && elementSet.Size > 0)
                {
                    foreach (Element item in elementSet)
                    {
                        if (item != null)
                            elements.Add(item);
                    }
                }
            }
            catch
            {
            }

            return elements;
        }

        /// <summary>
        /// Keeps only FamilyInstance items: [non-instance element, instance A, null, instance B]
        /// gives [A, B].
        /// </summary>
        public static List<FamilyInstance> ConvertToList(List<Element> elements)
        {
            List<FamilyInstance> familyInstances = new List<FamilyInstance>();

            try
            {
                if (elements != null && elements.Count > 0)
                {
                    foreach (Element item in elements)
                    {
                        if (item != null && item is FamilyInstance)
                            familyInstances.Add(item as FamilyInstance);
                    }
                }
            }
            catch
            {
            }

            return familyInstances;
        }

        public static List<ElementId> ConvertToListOfIds(ElementSet elementSet)
        {
            List<ElementId> elements = new List<ElementId>();

            try
            {
                if (elementSet != null && elementSet.Size > 0)
                {
                    foreach (Element item in elementSet)
                    {
                        // The inner catch skips only the item whose Id access failed, so the
                        // remaining items are still collected.
                        try
                        {
                            if (item != null)
                                elements.Add(item.Id);
                        }
                        catch { }
                    }
                }
            }
            catch
            {
            }

            return elements;
        }

        /// <summary>
        /// Same as the ElementSet overload, but for a list; duplicates and input order are kept.
        /// </summary>
        public static List<ElementId> ConvertToListOfIds(List<Element> elementSet)
        {
            List<ElementId> elements = new List<ElementId>();

            try
            {
                if (elementSet != null && elementSet.Count > 0)
                {
                    foreach (Element item in elementSet)
                    {
                        try
                        {
                            if (item != null)
                                elements.Add(item.Id);
                        }
                        catch { }
                    }
                }
            }
            catch
            {
            }

            return elements;
        }

        /// <summary>
        /// Appends all of the first array and then all of the second into a new array, keeping
        /// order and duplicates. There is no catch, so a null array throws to the caller.
        /// </summary>
        public static ElementArray MergeElementArrays(ElementArray oElementArray1, ElementArray oElementArray2)
        {
            ElementArray mergedElementArray = new ElementArray();

            foreach (Element element in oElementArray1)
            {
                mergedElementArray.Append(element);
            }

            foreach (Element element in oElementArray2)
            {
                mergedElementArray.Append(element);
            }

            return mergedElementArray;
        }

        public static ElementArray MergeElementArrays(ElementArray oElementArray1, ElementArray oElementArray2, ElementArray oElementArray3)
        {
            // Nests the two-array merge from the right, so the result order is array1, array2,
            // array3.
            return MergeElementArrays(oElementArray1, MergeElementArrays(oElementArray2, oElementArray3));
        }

        public static ElementArray MergeElementArrays(ElementArray oElementArray1, ElementArray oElementArray2, ElementArray oElementArray3, ElementArray oElementArray4)
        {
            // Gives array1 through array4 in order, building two intermediate arrays along the
            // way.
            return MergeElementArrays(oElementArray1, MergeElementArrays(oElementArray2, MergeElementArrays(oElementArray3, oElementArray4)));
        }

        /// <summary>
        /// Removes nulls and repeated ids and keeps the first occurrence, comparing ids by their
        /// IntOrLong values: [A, B, A] gives [A, B].
        /// </summary>
        public static List<Element> GetUniqe(List<Element> elements)
        {
            List<Element> uniqeElements = new List<Element>();

            if (!CollectionUtils.IsNullOrEmptyIList(elements))
            {
                foreach (Element item in elements)
                {
                    if (item != null && !uniqeElements.Any(x => x.Id.IntOrLong() == item.Id.IntOrLong()))
                        uniqeElements.Add(item);
                }
            }

            return uniqeElements;
        }

        /// <summary>
        /// Works like the single-list GetUniqe but also drops any element whose id appears in
        /// notInCollection: elements [A, B, A, C] with notInCollection [B] gives [A, C]. A null or
        /// empty exclusion list excludes nothing.
        /// </summary>
        public static List<Element> GetUniqe(List<Element> elements, List<Element> notInCollection)
        {
            List<Element> uniqeElements = new List<Element>();

            if (!CollectionUtils.IsNullOrEmptyIList(elements))
            {
                foreach (Element item in elements)
                {
                    try
                    {
                        if (item != null && !uniqeElements.Any(x => x.Id.IntOrLong() == item.Id.IntOrLong()))
                        {
                            if (!CollectionUtils.IsNullOrEmptyIList(notInCollection))
                            {
                                if (notInCollection.Any(x => x.Id.IntOrLong() == item.Id.IntOrLong()))
                                    continue;
                            }

                            uniqeElements.Add(item);
                        }
                    }
                    catch { }
                }
            }

            return uniqeElements;
        }

        /// <summary>
        /// Intersects the lists by id, without duplicates and in the order of the first list: [A,
        /// B, A] with [B, C] gives [B].
        /// </summary>
        public static List<Element> GetSame(List<Element> elements, List<Element> elements2)
        {
            List<Element> sameElements = new List<Element>();

            if (!CollectionUtils.IsNullOrEmptyIList(elements))
            {
                foreach (Element item in elements)
                {
                    try
                    {
                        if (item != null && !sameElements.Any(x => x.Id.IntOrLong() == item.Id.IntOrLong()))
                        {
                            // When elements2 is null or empty this filter is skipped, so every
                            // distinct non-null element of the first list is returned rather than
                            // an empty list.
                            if (!CollectionUtils.IsNullOrEmptyIList(elements2) && !elements2.Any(x => x.Id.IntOrLong() == item.Id.IntOrLong()))
                                continue;

                            sameElements.Add(item);
                        }
                    }
                    catch { }
                }
            }

            return sameElements;
        }

        public static List<ElementType> ExtractElementTypesFromList(List<Element> elements)
        {
            List<ElementType> elementTypes = new List<ElementType>();

            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(elements))
                {
                    foreach (var item in elements)
                    {
                        try
                        {
                            if (item != null)
                            {
                                // Items whose type lookup returns null or throws are skipped.
                                // Types are not de-duplicated, so three elements sharing one type
                                // give three entries.
                                var elementType = ElementInfoUtils.GetElementType(item);

                                if (elementType != null)
                                    elementTypes.Add(elementType);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }

            return elementTypes;
        }

        /// <summary>
        /// Returns an empty list for null or empty input and skips null connectors; there is no
        /// catch, so enumeration errors reach the caller.
        /// </summary>
        public static List<Connector> ConvertToList(ConnectorSet connectors)
        {
            List<Connector> connectors2 = new List<Connector>();

            if (connectors != null && connectors.Size > 0)
            {
                foreach (Connector item in connectors)
                {
                    if (item != null)
                        connectors2.Add(item);
                }
            }

            return connectors2;
        }
    }
}
