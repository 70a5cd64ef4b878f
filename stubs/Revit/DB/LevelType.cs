// Stands in for Revit's Autodesk.Revit.DB.LevelType.
namespace Autodesk.Revit.DB
{
    public class LevelType : ElementType
    {
    }
}
