/*
 * Starts placement of a family type in the UI by posting a request to the UIDocument. Nothing
 * happens when the symbol is null.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.ElementUtils.ExtensionMethods
{
    public static class FamilySymbolExtensionMethods
    {
        public static void PostRequestForElementTypePlacement(this FamilySymbol familySymbol, UIDocument uiDoc)
        {
            if (familySymbol != null)
            {
                uiDoc.PostRequestForElementTypePlacement(familySymbol);
            }
        }
    }
}
