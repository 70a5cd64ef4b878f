/*
 * Collects the distinct categories of a set of BIM elements, compared by category id, and returns
 * an empty list when there are no elements.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.BimCore.Models.BimElement;

namespace LanmeNo.BimCore.Utils
{
    public class CategoryUtils
    {
        public static IEnumerable<Category> GetCategories(IEnumerable<IBimElement> elements)
        {
            if (elements.Any())
            {
                return elements.Select(x => x.E.Category)
                    .DistinctByExt(c => c.Id);
            }
            else
            {
                return new List<Category>();
            }
        }
    }
}
