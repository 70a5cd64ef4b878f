// Stands in for Revit's Autodesk.Revit.DB.Binding: binds a parameter definition to categories.
namespace Autodesk.Revit.DB
{
    public abstract class Binding
    {
    }
}
