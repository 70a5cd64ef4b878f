using System;
using System.Windows.Media.Imaging;
using Autodesk.Revit.DB;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Interop;
using System.Windows;

namespace LanmeNo.ElementUtils.ElementTypeUtils
{
    /// <summary>
    /// Static class containing helper methods for Revit ElementType.
    /// </summary>
    public static class ElementTypeUtils
    {
        /// <summary>
        /// Deletes a graphical object.
        /// </summary>
        /// <param name="hObject">Handle of the graphical object.</param>
        /// <returns>True if the object is successfully deleted, otherwise false.</returns>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Gets a preview image with the specified size from an ElementType object.
        /// </summary>
        /// <param name="elementType">ElementType object from which to obtain the preview image.</param>
        /// <param name="size">Size of the preview image.</param>
        /// <returns>Image of the ElementType with the specified size.</returns>
        public static System.Windows.Media.ImageSource GetPreviewImage(ElementType elementType, System.Drawing.Size size)
        {
            System.Windows.Media.ImageSource result = null;

            try
            {
                using (Bitmap image = elementType?.GetPreviewImage(size))
                {
                    if (image != null)
                    {
                        IntPtr hbitmap = image.GetHbitmap();
                        try
                        {
                            result = Imaging.CreateBitmapSourceFromHBitmap(hbitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(size.Width, size.Height));
                            result.Freeze();
                        }
                        finally
                        {
                            try
                            {
                                DeleteObject(hbitmap);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return result;
        }
    }
}
