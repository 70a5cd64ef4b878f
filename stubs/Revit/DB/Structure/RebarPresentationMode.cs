// Stands in for Revit's Autodesk.Revit.DB.Structure.RebarPresentationMode.
namespace Autodesk.Revit.DB.Structure
{
    public enum RebarPresentationMode { All, FirstLast, Middle, Select }
}
