// Stands in for Revit's Autodesk.Revit.UI.IExternalCommand: what Revit calls when a command's button is pressed.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }
}
