// Stands in for Revit's Autodesk.Revit.UI.PulldownButtonData.
namespace Autodesk.Revit.UI
{
    public class PulldownButtonData : ButtonData
    {
        public PulldownButtonData(string name, string text) : base(name, text) { }
    }
}
