// Stands in for Revit's Autodesk.Revit.UI.ContextualHelpType.
namespace Autodesk.Revit.UI
{
    public enum ContextualHelpType
    {
        Url
    }
}
