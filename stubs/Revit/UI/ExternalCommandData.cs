// Stands in for Revit's Autodesk.Revit.UI.ExternalCommandData: what a command is handed when it runs.
namespace Autodesk.Revit.UI
{
    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }
}
