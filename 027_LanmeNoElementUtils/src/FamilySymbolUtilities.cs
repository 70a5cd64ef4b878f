using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils
{
    /// <summary>
    /// Checks on the type names of a family.
    /// </summary>
    public static class FamilySymbolUtilities
    {
        /// <summary>Whether a new type of the family may take the name: not blank and not the name of one of its types already.</summary>
        public static bool IsFamilyTypeNameValid(string typeName, Family family)
        {
            if (string.IsNullOrWhiteSpace(typeName))
                return false;
            return family == null || !ElementInfoUtils.Symbols(family).Any(s => s.Name == typeName);
        }
    }
}
