/*
 * Pairs a name with a list of Revit elements and offers a filter that keeps, in input order, the
 * first non-null entry for each distinct name.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.ElementUtils.StorageClasses
{
    public class NameElementList
    {
        public string Name { get; set; }
        public List<Element> Elements { get; set; }
        public NameElementList() { }
        public NameElementList(string name, List<Element> elements)
        {
            Name = name;
            Elements = elements;
        }
        /// <summary>
        /// Returns a list where only the first NameElementList of each name is retained.
        /// </summary>
        /// <param name="forAssembly"></param>
        /// <returns></returns>
        public static List<NameElementList> GetUniqueNames(List<NameElementList> forAssembly)
        {
            List<NameElementList> fin = new List<NameElementList>();
            // If forAssembly is null the foreach throws, the empty catch absorbs it, and an empty
            // list is returned.
            try
            {
                foreach (NameElementList fa in forAssembly)
                {
                    // Names are compared with ==, so they must match exactly, including case, and
                    // two null names count as equal.
                    if (fa != null && !fin.Any(x => x.Name == fa.Name))
                    {
                        fin.Add(fa);
                    }
                }
            }
            catch { }
            return fin;
        }
    }
}
