/*
 * Finds the Family behind each element of a list: a Family counts as itself and a FamilySymbol
 * resolves to its Family, while every other element, nulls included, is reported separately.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;

namespace LanmeNo.ElementUtils.FamilyUtils
{
    public static class FamilyUtilities
    {
        public static List<Family> ExtractUniqueFamilies<T>(List<T> elements) where T: Element
        {
            // Non-family elements are discarded, and a family reached through several symbols is
            // reduced to one entry per Id.
            return ExtractFamilies(elements, out _).DistinctByExt(x => x.Id).ToList();
        }

        public static List<Family> ExtractFamilies<T>(List<T> elements, out List<Element> notBelongingToFamily) where T: Element
        {
            var families = new List<Family>();
            notBelongingToFamily = new List<Element>();
            // A null list gives two empty lists rather than an exception.
            if (elements != null)
            {
                foreach (var element in elements)
                {
                    var family = ExtractFamily(element);
                    if(family != null)
                    {
                        families.Add(family);
                        continue;
                    }
                    // Each element lands in exactly one of the two lists, so their counts add up
                    // to the input count.
                    notBelongingToFamily.Add(element);
                }
            }
            return families;
        }

        private static Family ExtractFamily(Element element)
        {
            Family family = null;
            if (element != null)
            {
                family = element as Family;
                if(family == null)
                {
                    if(element is FamilySymbol fs)
                    {
                        family = fs.Family;
                    }
                }
            }
            return family;
        }
    }
}
