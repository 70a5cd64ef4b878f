// Stands in for Revit's Autodesk.Revit.UI.SplitButton: a pulldown button whose face runs one of its push buttons.
namespace Autodesk.Revit.UI
{
    public class SplitButton : PulldownButton
    {
        internal SplitButton(SplitButtonData splitButtonData, string id)
            : base(splitButtonData, new Autodesk.Windows.RibbonSplitButton { Id = id }) { }
    }
}
