/*
 * Plain mutable record pairing a Revit Category with a FamilySymbol and a selection flag.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Forms.Moddles.ViewModels
{
    public class FamilyCatModel
    {
        public Category Category;
        public FamilySymbol FmSymbol;
        public bool IsSelected;
    }
}
