/*
 * Conversions between WPF images and System.Drawing images.
 */
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;

namespace LanmeNo.Utilities
{
    public static class ImageUtils
    {
        /// <summary>The image scaled to a 16 x 16 icon, as a window or tray icon needs it.</summary>
        public static Icon ToIcon16(this BitmapSource source)
        {
            using var icon = source.ConvertBitmapImageToBitmap16();
            return Icon.FromHandle(icon.GetHicon());
        }

        /// <summary>The image as a 16 x 16 bitmap.</summary>
        public static Bitmap ConvertBitmapImageToBitmap16(this BitmapSource source)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            using var stream = new MemoryStream();
            encoder.Save(stream);
            stream.Position = 0;
            using var image = new Bitmap(stream);
            return new Bitmap(image, 16, 16);
        }

        /// <summary>The image with the badge drawn over its top left corner, at the badge's size.</summary>
        public static void AddUpdateImage(ref Image image, Image badge)
        {
            var result = new Bitmap(image);
            using (var graphics = Graphics.FromImage(result))
                graphics.DrawImage(badge, 0, 0, badge.Width, badge.Height);
            image = result;
        }

        /// <summary>The bitmap as a WPF image source (null for null), as the ribbon takes its images.</summary>
        public static System.Windows.Media.ImageSource BitmapToImageSource(this Bitmap image)
        {
            if (image == null)
                return null;

            System.IntPtr hBitmap = image.GetHbitmap();
            try
            {
                return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, System.IntPtr.Zero,
                    System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(hBitmap);
            }
        }

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(System.IntPtr hObject);
    }
}
