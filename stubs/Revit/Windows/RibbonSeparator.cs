// Stands in for Autodesk.Windows.RibbonSeparator (AdWindows).
namespace Autodesk.Windows
{
    public class RibbonSeparator : RibbonItem
    {
    }
}
