// Stands in for Revit's Autodesk.Revit.DB.GroupType.
namespace Autodesk.Revit.DB
{
    public class GroupType : ElementType
    {
    }
}
