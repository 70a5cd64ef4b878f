// Stands in for Revit's Autodesk.Revit.UI.RibbonButton: a ribbon item with a small and a large image.
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public abstract class RibbonButton : RibbonItem
    {
        internal RibbonButton(ButtonData buttonData, Autodesk.Windows.RibbonItem control) : base(buttonData, control)
        {
            _image = buttonData.ImageValue;
            _largeImage = buttonData.LargeImageValue;
        }

        // As in ButtonData: images are kept as object, so that buttons made without them never load WPF.
        private object _image, _largeImage;

        public ImageSource Image { get => (ImageSource)_image; set => _image = value; }

        public ImageSource LargeImage { get => (ImageSource)_largeImage; set => _largeImage = value; }
    }
}
