// Stands in for Revit's Autodesk.Revit.DB.EdgeArrayArray.
namespace Autodesk.Revit.DB
{
    public class EdgeArrayArray
    {
    }
}
