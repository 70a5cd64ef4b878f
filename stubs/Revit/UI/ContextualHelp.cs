// Stands in for Revit's Autodesk.Revit.UI.ContextualHelp: where a ribbon item's F1 help points.
namespace Autodesk.Revit.UI
{
    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath)
        {
            HelpType = helpType;
            HelpPath = helpPath;
        }

        public ContextualHelpType HelpType { get; set; }

        public string HelpPath { get; set; }
    }
}
