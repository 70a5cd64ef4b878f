// Stands in for Autodesk.Windows.RibbonItem (AdWindows): a control on the ribbon. Items the stand-in Revit panel
// makes carry ids ending in "%" and their name; row panels and separators come without an id.
using System.Windows.Media;

namespace Autodesk.Windows
{
    public class RibbonItem
    {
        public string Id { get; set; } = string.Empty;

        public bool IsVisible { get; set; } = true;

        public RibbonItemSize Size { get; set; }

        public bool ShowText { get; set; } = true;

        public ImageSource Image { get; set; }
    }
}
