// Stands in for Revit's Autodesk.Revit.Attributes.RegenerationOption.
namespace Autodesk.Revit.Attributes
{
    public enum RegenerationOption { Manual }
}
