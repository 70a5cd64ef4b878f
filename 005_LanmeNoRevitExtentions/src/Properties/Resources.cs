/*
 * The part's pictures. The .resx behind them is not among the sources, so each picture is a blank
 * placeholder of its size.
 */
namespace LanmeNo.Revit.Extentions.Properties
{
    internal static class Resources
    {
        internal static System.Drawing.Bitmap _Blank128 => new System.Drawing.Bitmap(128, 128);
        internal static System.Drawing.Bitmap PictureBox2_Image => new System.Drawing.Bitmap(133, 86);
    }
}
