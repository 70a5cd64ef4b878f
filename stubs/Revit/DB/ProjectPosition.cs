// Stands in for Revit's Autodesk.Revit.DB.ProjectPosition.
namespace Autodesk.Revit.DB
{
    public class ProjectPosition
    {
    }
}
