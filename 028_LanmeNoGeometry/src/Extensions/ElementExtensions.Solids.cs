/*
 * The solids of several elements at once, as an extension of the element list.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.Extensions
{
    public static partial class ElementExtensions
    {
        /// <summary>The solids of every element in turn; with includeNotVisible the geometry not shown counts too.</summary>
        public static List<Solid> GetSolids(this List<Element> elements, bool includeNotVisible)
        {
            return SolidUtilities.GetSolids(elements, includeNotVisible);
        }
    }
}
