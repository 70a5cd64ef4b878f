/*
 * Carries the WPF images GetRibbonImages produces for buttons; an output stays null without a
 * source bitmap.
 */
using System.Drawing;
using System.Windows.Media.Imaging;

namespace LanmeNo.Revit.MenuBuilder.Ribbon
{
    public class RibbonImage
    {
        public Bitmap LargeBitmap { get; set; }
        public Bitmap SmallBitmap { get; set; }
        public BitmapImage LargeImageOutput { get; set; }
        public BitmapImage SmallImageOutput { get; set; }
    }
}
