// Stands in for Revit's Autodesk.Revit.DB.MaterialNode: the material an export switches to. The stand-in export walks elements only
// and never makes one; it names the type for the contexts that receive it.
namespace Autodesk.Revit.DB
{
    public class MaterialNode
    {
    }
}
