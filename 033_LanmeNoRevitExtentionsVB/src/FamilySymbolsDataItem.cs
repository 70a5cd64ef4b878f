using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.VB
{
    /// <summary>
    /// One condition on the offered family types: the family name and the type name a type must
    /// have, each left null to accept any.
    /// </summary>
    public class FamilySymbolsDataItem
    {
        public string FamilyName;

        public string SymbolName;

        /// <summary>The name of the category whose types are offered.</summary>
        public string Category;

        public bool AllowFamilySymbol(FamilySymbol familySymbol)
        {
            return (FamilyName == null || familySymbol.FamilyName == FamilyName) && (SymbolName == null || familySymbol.Name == SymbolName);
        }
    }
}
