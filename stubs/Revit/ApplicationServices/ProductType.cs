// Stands in for Revit's Autodesk.Revit.ApplicationServices.ProductType: which Revit product runs.
namespace Autodesk.Revit.ApplicationServices
{
    public enum ProductType { Unknown, Revit, MEP, Structure, Architecture, LT }
}
