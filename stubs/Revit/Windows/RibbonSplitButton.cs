// Stands in for Autodesk.Windows.RibbonSplitButton (AdWindows).
namespace Autodesk.Windows
{
    public class RibbonSplitButton : RibbonListButton
    {
    }
}
