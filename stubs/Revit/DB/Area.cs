// Stands in for Revit's Autodesk.Revit.DB.Area: an area of an area plan.
namespace Autodesk.Revit.DB
{
    public class Area : SpatialElement
    {
    }
}
