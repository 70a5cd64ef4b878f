// Stands in for Revit's Autodesk.Revit.DB.ProjectLocation: a named placement of the project (identity unless set).
namespace Autodesk.Revit.DB
{
    public class ProjectLocation : Instance
    {
    }
}
