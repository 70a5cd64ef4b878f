// Stands in for Revit's Autodesk.Revit.DB.CurtainGrid: the grid of a curtain wall, system or roof.
namespace Autodesk.Revit.DB
{
    public class CurtainGrid
    {
    }
}
