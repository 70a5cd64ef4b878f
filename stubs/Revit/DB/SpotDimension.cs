// Stands in for Revit's Autodesk.Revit.DB.SpotDimension: a spot elevation or coordinate in a view.
namespace Autodesk.Revit.DB
{
    public class SpotDimension : Dimension
    {
    }
}
