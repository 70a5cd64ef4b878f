/*
 * Selects elements per space and category. It either keeps the elements already listed or searches
 * the space for more of the same category. When a category's list holds more than one element,
 * those elements are taken as they are. Otherwise, every element of that category found in the
 * space is taken, optionally only those whose type matches the listed element. Every pick is
 * appended to selectedElements and mapped to its space in elementSpaceDictionary.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.Utilities.InterferenceCheckUtilitiesSelectionMethods
{
    public class StandartInterferenceElementFillManager : IInterferenceElementFillManager
    {
        public void
            FillSpatialElementCategoriesList(
                Dictionary<long, Dictionary<long, List<Element>>>
                    spatialCategoryElements,
                Dictionary<long, SpatialElement>
                    spatialElementsDictionary,
                ref List<Element> selectedElements,
                ref Dictionary<long, long> elementSpaceDictionary, Document doc = null, bool searchOnlyForElementsWithSameType = false)
        {
            if (elementSpaceDictionary == null)
            {
                elementSpaceDictionary = new Dictionary<long, long>();
            }

            foreach (var item in spatialCategoryElements)
            {
                if (item.Value != null)
                {
                    foreach (var itemCategory in item.Value)
                    {
                        // Lists with two or more elements are used directly. Null lists, empty
                        // lists and single-element lists fall to the search below.
                        if (itemCategory.Value != null && itemCategory.Value.Count > 1)
                        {
                            foreach (var element in itemCategory.Value)
                            {
                                try
                                {
                                    // The element is appended before the dictionary Add. If its id
                                    // is already mapped, the Add throws and the catch swallows it.
                                    // The element stays in the list, and the map keeps the earlier
                                    // space.
                                    selectedElements.Add(element);
                                    elementSpaceDictionary.Add(element.Id.IntOrLong(), item.Key);
                                }
                                catch
                                {
                                }
                            }
                        }
                        else
                        {
                            List<long> categoryIds =
                            [
                                itemCategory.Key
                            ];

                            // This lookup is outside any try, so a space key missing from
                            // spatialElementsDictionary throws to the caller.
                            List<Element> elementInSpace = spatialElementsDictionary[item.Key].GetAllElementsInSpatialElements(categoryIds, true);

                            ElementId typeId = null;
                            if (searchOnlyForElementsWithSameType)
                            {
                                try
                                {
                                    // For an empty or null list, Value[0] throws and typeId stays
                                    // null. The search then takes every element of the category
                                    // with no type filter.
                                    typeId = itemCategory.Value[0].GetTypeId();
                                }
                                catch
                                {
                                }
                            }

                            if (elementInSpace != null && elementInSpace.Count > 0)
                            {
                                foreach (Element elementInSapce in elementInSpace)
                                {
                                    try
                                    {
                                        // The type filter applies only when it was requested and a
                                        // reference type was read. An element whose type id cannot
                                        // be read is skipped.
                                        if (searchOnlyForElementsWithSameType && typeId is not null)
                                        {
                                            try
                                            {
                                                if (elementInSapce.GetTypeId().IntOrLong() != typeId.IntOrLong())
                                                {
                                                    continue;
                                                }
                                            }
                                            catch
                                            {
                                                continue;
                                            }
                                        }

                                        // The same append-then-Add order applies here. An element
                                        // already mapped to a space is still appended, and the
                                        // failed Add is swallowed.
                                        selectedElements.Add(elementInSapce);
                                        elementSpaceDictionary.Add(elementInSapce.Id.IntOrLong(), item.Key);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
