// Stands in for Revit's Autodesk.Revit.UI.IExternalEventHandler: the work an ExternalEvent runs in API context.
namespace Autodesk.Revit.UI
{
    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);

        string GetName();
    }
}
