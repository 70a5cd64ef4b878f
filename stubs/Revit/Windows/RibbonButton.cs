// Stands in for Autodesk.Windows.RibbonButton (AdWindows).
namespace Autodesk.Windows
{
    public class RibbonButton : RibbonItem
    {
        public bool IsActive { get; set; }
    }
}
