// Stands in for Revit's Autodesk.Revit.UI.IExternalApplication: what Revit calls on an add-in at start and end.
namespace Autodesk.Revit.UI
{
    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);

        Result OnShutdown(UIControlledApplication application);
    }
}
