// Stands in for Revit's Autodesk.Revit.DB.Plumbing.PipeType: a pipe type.
namespace Autodesk.Revit.DB.Plumbing
{
    public class PipeType : MEPCurveType
    {
    }
}
