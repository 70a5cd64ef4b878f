// Stands in for Revit's Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum AccessLevel { Public, Vendor, Application }
}
