// Stands in for Revit's Autodesk.Revit.DB.SlabEdge: a sweep along floor edges.
namespace Autodesk.Revit.DB
{
    public class SlabEdge : HostObject
    {
    }
}
