/*
 * Picks the sprinkler-system elements to check in each spatial element. Sprinklers found inside a
 * space are kept. Pipes, pipe fittings and pipe accessories in the same space are kept only when
 * their system classification matches one carried by a sprinkler in that space. A first pass,
 * GetSpaceSprinklerSystemClassifications, builds a set of sprinkler classification strings per
 * space. A second pass queries each space again for all four categories and filters against that
 * set, appending to the caller's selectedElements and elementSpaceDictionary (element id to space
 * id).
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.Utilities.Extensions;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.Extentions.Common.InterferenceCheck.WithTable
{
    public class SprinklerSystemInterferenceElementFillManager : IInterferenceElementFillManager
    {
        /// <summary>
        /// When doc is null this only creates elementSpaceDictionary. Spaces are taken from the
        /// keys of spatialCategoryElements, and each key must exist in spatialElementsDictionary,
        /// because the lookups there sit outside the try block and a missing key throws.
        /// </summary>
        public void FillSpatialElementCategoriesList(Dictionary<long, Dictionary<long, List<Element>>> spatialCategoryElements, Dictionary<long, SpatialElement> spatialElementsDictionary,
            ref List<Element> selectedElements, ref Dictionary<long, long> elementSpaceDictionary, Document doc = null)
        {
            if (elementSpaceDictionary == null) elementSpaceDictionary = new Dictionary<long, long>();
            if (doc != null)
            {
               
                // Maps a space id to the classification strings carried by the sprinklers in that
                // space. A space gets an entry, possibly empty, as soon as it contains any
                // sprinkler.
                Dictionary<long, HashSet<string>> sprinklerSystemClasificationDictionary = new Dictionary<long, HashSet<string>>();
                List<long> categoryIdSprinkler = new List<long> { -2008099 /*Sprinkler*/ };
                GetSpaceSprinklerSystemClassifications(spatialCategoryElements, spatialElementsDictionary, sprinklerSystemClasificationDictionary, categoryIdSprinkler);
                List<long> categoryIds = new List<long> { -2008099 /*Sprinkler*/, -2008044  /*Pipe Curves*/ , -2008055 /*Pipe Accessory*/, -2008049 /*Pipe Fitting*/  };
               
                foreach (KeyValuePair<long, Dictionary<long, List<Element>>> element in spatialCategoryElements)
                {
                    List<Element> elements = SpatialElementExt.GetAllElementsInSpatialElements(spatialElementsDictionary[element.Key], categoryIds, false);
                    if (elements != null && elements.Count > 0)
                    {
                        foreach (Element el in elements)
                        {
                            // An exception for one element, such as one without a category, skips
                            // only that element.
                            try
                            {
                                bool addNew = true;
                                // Only pipe curves, fittings and accessories are filtered here;
                                // sprinklers skip this block with addNew still true, so every
                                // sprinkler found is kept. Example: a space whose sprinklers are
                                // classified "Wet" gets {"Wet"}. A pipe there classified "Wet" is
                                // kept, one with an empty or different value is dropped, and a
                                // pipe in a space with no sprinklers is dropped.
                                if (el.Category.Id.IntOrLong() == -2008044 || el.Category.Id.IntOrLong() == -2008049 || el.Category.Id.IntOrLong() == -2008055)
                                {
                                    var par = el.GetParameter(BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM);
                                    if (par != null)
                                    {
                                        if (sprinklerSystemClasificationDictionary.ContainsKey(element.Key))
                                        {
                                            var cParamValue = par.AsString();
                                            // This reduces to dropping the element when its value
                                            // is empty or absent from this space's set.
                                            if (string.IsNullOrEmpty(cParamValue) || !string.IsNullOrEmpty(cParamValue) && !(sprinklerSystemClasificationDictionary[element.Key].Contains(cParamValue)))
                                            {
                                                addNew = false;
                                            }
                                        }
                                        else
                                        {
                                            addNew = false;
                                        }
                                    }
                                    else
                                    {
                                        addNew = false;
                                    }
                                }
                                // An element lying in several spaces is recorded once, under the
                                // first visited space that contains it.
                                if (addNew && !elementSpaceDictionary.ContainsKey(el.Id.IntOrLong()))
                                {
                                    selectedElements.Add(el);
                                    elementSpaceDictionary.Add(el.Id.IntOrLong(), element.Key);
                                }
                            }
                            catch
                            {

                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Fills sprinklerSystemClasificationDictionary in place. Only FamilyInstance elements with
        /// a non-empty classification contribute, and the HashSet keeps each string once per space.
        /// </summary>
        private static void GetSpaceSprinklerSystemClassifications(Dictionary<long, Dictionary<long, List<Element>>> spatialCategoryElements, Dictionary<long, SpatialElement> spatialElementsDictionary, Dictionary<long, HashSet<string>> sprinklerSystemClasificationDictionary, List<long> categoryIdSprinkler)
        {

            foreach (KeyValuePair<long, Dictionary<long, List<Element>>> element in spatialCategoryElements)
            {

                List<Element> elements = SpatialElementExt.GetAllElementsInSpatialElements(spatialElementsDictionary[element.Key], categoryIdSprinkler, false);
                if (elements != null && elements.Count > 0)
                {
                    // The entry is added before any parameter is read. So a space whose sprinklers
                    // all lack a classification still gets an empty set, and the second pass then
                    // drops every pipe element in it.
                    if (!sprinklerSystemClasificationDictionary.ContainsKey(element.Key))
                    {
                        sprinklerSystemClasificationDictionary.Add(element.Key, new HashSet<string>());
                    }
                    foreach (var el in elements)
                    {
                        if (el != null && el is FamilyInstance)
                        {
                            var par = el.GetParameter(BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM);
                            if (par != null)
                            {
                                var pValue = par.AsString();
                                if (!string.IsNullOrEmpty(pValue) && !sprinklerSystemClasificationDictionary[element.Key].Contains(pValue))
                                {
                                    sprinklerSystemClasificationDictionary[element.Key].Add(pValue);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
