// Stands in for Revit's Autodesk.Revit.UI.RibbonItemData: what a ribbon item is made from.
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public abstract class RibbonItemData
    {
        private ContextualHelp _contextualHelp;

        protected RibbonItemData(string name, string text)
        {
            if (string.IsNullOrEmpty(name)) throw new Autodesk.Revit.Exceptions.ArgumentNullException("name");
            Name = name;
            Text = text;
        }

        public string Name { get; }

        public string Text { get; set; }

        public string ToolTip { get; set; }

        public string LongDescription { get; set; }

        // Images are kept as object, so that items made without them never load WPF (which does not run on Linux).
        internal object ToolTipImageValue;

        public ImageSource ToolTipImage { get => (ImageSource)ToolTipImageValue; set => ToolTipImageValue = value; }

        public ContextualHelp GetContextualHelp() => _contextualHelp;

        public void SetContextualHelp(ContextualHelp contextualHelp) => _contextualHelp = contextualHelp;
    }
}
