// Stands in for Autodesk.Windows.RibbonItemSize (AdWindows).
namespace Autodesk.Windows
{
    public enum RibbonItemSize
    {
        Standard,
        Large
    }
}
