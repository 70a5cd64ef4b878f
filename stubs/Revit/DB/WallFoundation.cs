// Stands in for Revit's Autodesk.Revit.DB.WallFoundation: the strip footing under a wall.
namespace Autodesk.Revit.DB
{
    public class WallFoundation : Element
    {
    }
}
