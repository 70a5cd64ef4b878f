// Stands in for Revit's Autodesk.Revit.UI.Result: how an external command or application ended.
namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Failed,
        Succeeded,
        Cancelled
    }
}
