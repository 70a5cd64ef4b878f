// Stands in for Revit's Autodesk.Revit.DB.Plumbing.PipeSystemType: callers only read and compare it.
namespace Autodesk.Revit.DB.Plumbing
{
    public enum PipeSystemType
    {
    }
}
