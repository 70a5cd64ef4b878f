// Stands in for Revit's Autodesk.Revit.ApplicationServices.Application.
namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
    }
}
