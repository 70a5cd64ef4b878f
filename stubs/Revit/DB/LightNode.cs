// Stands in for Revit's Autodesk.Revit.DB.LightNode: a light an export meets. The stand-in export walks elements only
// and never makes one; it names the type for the contexts that receive it.
namespace Autodesk.Revit.DB
{
    public class LightNode
    {
    }
}
