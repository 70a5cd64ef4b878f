using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Forms
{
    /// <summary>
    /// Asks how new types of a family are to be named; null when the user cancels.
    /// </summary>
    public interface ITypeNamingController
    {
        NewTypeNaming ShowForm(FamilySymbol familySymbol);
    }
}
