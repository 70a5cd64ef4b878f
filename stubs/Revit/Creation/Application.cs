// Stands in for Revit's Autodesk.Revit.Creation.Application (Application.Create): makes objects that belong to no document.
namespace Autodesk.Revit.Creation
{
    public class Application
    {
    }
}
