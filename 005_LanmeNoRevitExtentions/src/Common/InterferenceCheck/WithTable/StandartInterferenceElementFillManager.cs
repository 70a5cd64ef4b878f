/*
 * Collects the elements to check in each spatial element and records which space each one belongs
 * to. For every category entry of every space, a list that already holds more than one element is
 * taken as is. Otherwise the space is queried again for that single category id. Elements go into
 * the caller's selectedElements and elementSpaceDictionary (element id to space id).
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Utilities.Extensions;
using LanmeNo.ElementExtentions;

namespace LanmeNo.Revit.Extentions.Common.InterferenceCheck.WithTable
{
    public class StandartInterferenceElementFillManager : IInterferenceElementFillManager
    {
        public void FillSpatialElementCategoriesList(Dictionary<long, Dictionary<long, List<Element>>> spatialCategoryElements, Dictionary<long, SpatialElement> spatialElementsDictionary, 
            ref List<Element> selectedElements, ref Dictionary<long, long> elementSpaceDictionary, Document doc = null)
        {
            if (elementSpaceDictionary == null) elementSpaceDictionary = new Dictionary<long, long>();
            //fill all elements                
            foreach (KeyValuePair<long, Dictionary<long, List<Element>>> item in spatialCategoryElements)
            {
                // Spaces whose category map is null are skipped.
                if (item.Value != null)
                {
                    foreach (KeyValuePair<long, List<Element>> subitem in item.Value)
                    {
                        // A null list, or one with zero or one element, falls through to the space
                        // query. Example: an entry with three elements uses those three, while an
                        // entry with one element is replaced by whatever the query returns for
                        // that category.
                        if (subitem.Value != null && subitem.Value.Count > 1)
                        {
                            foreach (Element el in subitem.Value)
                            {
                                try
                                {
                                    selectedElements.Add(el);
                                    // Dictionary.Add throws on an element id already present, and
                                    // the catch absorbs it, so the space recorded first for an
                                    // element stays.
                                    elementSpaceDictionary.Add(el.Id.IntOrLong(), item.Key);
                                }
                                catch
                                {

                                }
                            }
                        }
                        else
                        {
                            List<long> local = new List<long> { subitem.Key };
                            // spatialElementsDictionary must hold every space key; a missing one
                            // throws here, outside the try.
                            List<Element> elements = SpatialElementExt.GetAllElementsInSpatialElements(spatialElementsDictionary[item.Key], local, true);
                            if (elements != null && elements.Count > 0)
                            {
                                foreach (Element el in elements)
                                {
                                    try
                                    {
                                        selectedElements.Add(el);
                                        elementSpaceDictionary.Add(el.Id.IntOrLong(), item.Key);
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
