/*
 * Picks the sprinklers and sprinkler piping in each space. First it gathers, per space, the system
 * classification values of the sprinkler family instances found there. Then it takes every
 * sprinkler, pipe, pipe accessory and pipe fitting in the space. Pipe-category elements are kept
 * only when their classification is one of the values gathered for that space. Each kept element
 * is appended to selectedElements and mapped to its space in elementSpaceDictionary. An element
 * already mapped, whether by an earlier space or before the call, is skipped.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.Utilities.InterferenceCheckUtilitiesSelectionMethods
{
    public class SprinklerSystemInterferenceElementFillManager : IInterferenceElementFillManager
    {
        public void
            FillSpatialElementCategoriesList(
                Dictionary<long, Dictionary<long, List<Element>>>
                    spatialCategoryElements,
                Dictionary<long, SpatialElement>
                    spatialElementsDictionary,
                ref List<Element> selectedElements,
                ref Dictionary<long, long> elementSpaceDictionary, Document doc = null,
                bool searchOnlyForElementsWithSameType = false)
        {
            // A null dictionary is replaced so that later lookups and adds cannot fail, even when
            // doc is null and nothing else runs.
            if (elementSpaceDictionary == null)
            {
                elementSpaceDictionary = new Dictionary<long, long>();
            }

            // When doc is null the method selects nothing.
            if (doc is not null)
            {
                Dictionary<long, HashSet<string>> sprinklerSystemClasificationDictionary = new Dictionary<long, HashSet<string>>();

                List<long> categoryIdSprinkler = new List<long>()
                {
                    (int)BuiltInCategory.OST_Sprinklers
                };

                // This must run before the selection loop, which reads the classification sets it
                // fills.
                GetSpaceSprinklerSystemClassifications(spatialCategoryElements, spatialElementsDictionary, sprinklerSystemClasificationDictionary, categoryIdSprinkler);

                List<long> categoryId =
                [
                    (int)BuiltInCategory.OST_Sprinklers,
                    (int)BuiltInCategory.OST_PipeCurves,
                    (int)BuiltInCategory.OST_PipeAccessory,
                    (int)BuiltInCategory.OST_PipeFitting
                ];

                foreach (var item in spatialCategoryElements)
                {
                    // Only the keys of spatialCategoryElements are used. This lookup is outside
                    // the try, so a key missing from spatialElementsDictionary throws to the
                    // caller.
                    List<Element> elementInSpace = spatialElementsDictionary[item.Key].GetAllElementsInSpatialElements(categoryId);

                    if (elementInSpace is not null && elementInSpace.Count > 0)
                    {
                        foreach (Element element in elementInSpace)
                        {
                            try
                            {
                                bool addElemen = true;
                                // Sprinklers skip this block and are always kept. Only pipe,
                                // fitting and accessory elements are tested against the space's
                                // classification set.
                                if (element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PipeCurves || element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PipeFitting || element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PipeAccessory)
                                {
                                    Parameter systemTypeParemeter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM);
                                    if (systemTypeParemeter is not null)
                                    {
                                        if (sprinklerSystemClasificationDictionary.ContainsKey(item.Key))
                                        {
                                            string systemClasification = systemTypeParemeter.AsString();

                                            // This rejects an empty classification or one not in
                                            // the set, so it reduces to "empty or not contained".
                                            // For example, with a set holding "Wet", a pipe marked
                                            // "Wet" is kept, while one marked "Dry" or left blank
                                            // is dropped.
                                            if (string.IsNullOrEmpty(systemClasification) || !string.IsNullOrEmpty(systemClasification) && !sprinklerSystemClasificationDictionary[item.Key].Contains(systemClasification))
                                            {
                                                addElemen = false;
                                            }
                                        }
                                        else
                                        {
                                            // A space without an entry had no sprinkler instances,
                                            // so all of its piping is rejected.
                                            addElemen = false;
                                        }
                                    }
                                    else
                                    {
                                        addElemen = false;
                                    }
                                }

                                // The first space to claim an element keeps it, so an element
                                // found in several spaces is added only once.
                                if (addElemen && !elementSpaceDictionary.ContainsKey(element.Id.IntOrLong()))
                                {
                                    selectedElements.Add(element);
                                    elementSpaceDictionary.Add(element.Id.IntOrLong(), item.Key);
                                }
                            }
                            catch
                            {
                                // A failure on one element, for example a null Category, skips
                                // only that element.
                                continue;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records one set of classification strings per space key that has at least one element of
        /// the given categories. The set can stay empty if none of them carries a non-empty value.
        /// Only FamilyInstance elements with the parameter contribute.
        /// </summary>
        private static void GetSpaceSprinklerSystemClassifications(Dictionary<long, Dictionary<long, List<Element>>> spatialCategoryElements, Dictionary<long, SpatialElement> spatialElementsDictionary, Dictionary<long, HashSet<string>> sprinklerSystemClasificationDictionary, List<long> categoryIdSprinkler)
        {
            foreach (var item in spatialCategoryElements)
            {
                List<Element> elementInSpace = spatialElementsDictionary[item.Key].GetAllElementsInSpatialElements(categoryIdSprinkler);

                if (elementInSpace is not null && elementInSpace.Count > 0)
                {
                    // Once created, the entry exists even if nothing is added. A space whose
                    // sprinklers all lack a value ends up with an empty set, and that rejects all
                    // of its piping.
                    if (!sprinklerSystemClasificationDictionary.ContainsKey(item.Key))
                    {
                        sprinklerSystemClasificationDictionary.Add(item.Key, new HashSet<string>());
                    }

                    foreach (Element element in elementInSpace)
                    {
                        if (element is not null && element is FamilyInstance)
                        {
                            Parameter systemClasificationParameter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM);

                            if (systemClasificationParameter is not null)
                            {
                                string systemClasification = systemClasificationParameter.AsString();

                                if (!string.IsNullOrEmpty(systemClasification) && !sprinklerSystemClasificationDictionary[item.Key].Contains(systemClasification))
                                {
                                    sprinklerSystemClasificationDictionary[item.Key].Add(systemClasification);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
