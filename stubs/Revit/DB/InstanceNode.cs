// Stands in for Revit's Autodesk.Revit.DB.InstanceNode: an instance (of a family or a link) an export goes into. The stand-in export walks elements only
// and never makes one; it names the type for the contexts that receive it.
namespace Autodesk.Revit.DB
{
    public class InstanceNode
    {
    }
}
