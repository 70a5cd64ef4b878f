// Stands in for Revit's Autodesk.Revit.DB.AssemblyType.
namespace Autodesk.Revit.DB
{
    public class AssemblyType : ElementType
    {
    }
}
