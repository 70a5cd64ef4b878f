// Stands in for Revit's Autodesk.Revit.DB.Options.
namespace Autodesk.Revit.DB
{
    public class Options
    {
    }
}
