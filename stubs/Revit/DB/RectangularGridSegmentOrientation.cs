// Stands in for Revit's Autodesk.Revit.DB.RectangularGridSegmentOrientation: the direction of a segment in a compound structure's grid.
namespace Autodesk.Revit.DB
{
    public enum RectangularGridSegmentOrientation
    {
        Horizontal = 0,
        Vertical = 1
    }
}
