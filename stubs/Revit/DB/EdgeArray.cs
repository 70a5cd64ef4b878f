// Stands in for Revit's Autodesk.Revit.DB.EdgeArray.
namespace Autodesk.Revit.DB
{
    public class EdgeArray
    {
    }
}
