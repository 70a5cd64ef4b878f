// Stands in for Revit's Autodesk.Revit.DB.Location: where an element stands.
namespace Autodesk.Revit.DB
{
    public class Location
    {
    }
}
