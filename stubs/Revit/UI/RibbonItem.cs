// Stands in for Revit's Autodesk.Revit.UI.RibbonItem: what every ribbon item has, shown by an Autodesk.Windows control.
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public abstract class RibbonItem
    {
        private ContextualHelp _contextualHelp;
        // As in RibbonItemData: images are kept as object, so that items made without them never load WPF (which does not run on Linux).
        private object _toolTipImage;

        internal RibbonItem(RibbonItemData itemData, Autodesk.Windows.RibbonItem control)
        {
            Control = control;
            Name = itemData.Name;
            ItemText = itemData.Text;
            ToolTip = itemData.ToolTip;
            LongDescription = itemData.LongDescription;
            _toolTipImage = itemData.ToolTipImageValue;
            _contextualHelp = itemData.GetContextualHelp();
        }

        /// <summary>Stand-in only: the Autodesk.Windows control that shows this item.</summary>
        internal Autodesk.Windows.RibbonItem Control { get; }

        public string Name { get; }

        public string ItemText { get; set; }

        public bool Enabled { get; set; } = true;

        public bool Visible
        {
            get => Control.IsVisible;
            set => Control.IsVisible = value;
        }

        public string ToolTip { get; set; }

        public string LongDescription { get; set; }

        public ImageSource ToolTipImage { get => (ImageSource)_toolTipImage; set => _toolTipImage = value; }

        public ContextualHelp GetContextualHelp() => _contextualHelp;

        public void SetContextualHelp(ContextualHelp contextualHelp) => _contextualHelp = contextualHelp;
    }
}
