// Stands in for Revit's Autodesk.Revit.UI.ButtonData: item data with a small and a large image.
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public abstract class ButtonData : RibbonItemData
    {
        protected ButtonData(string name, string text) : base(name, text) { }

        // Images are kept as object, so that items made without them never load WPF (which does not run on Linux).
        internal object ImageValue, LargeImageValue;

        public ImageSource Image { get => (ImageSource)ImageValue; set => ImageValue = value; }

        public ImageSource LargeImage { get => (ImageSource)LargeImageValue; set => LargeImageValue = value; }
    }
}
