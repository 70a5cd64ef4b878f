// Stands in for Revit's Autodesk.Revit.DB.ImportInstance.
namespace Autodesk.Revit.DB
{
    public class ImportInstance : Instance
    {
    }
}
