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
        internal static System.Drawing.Bitmap ExporttoExcel16 => new System.Drawing.Bitmap(16, 16);
        internal static System.Drawing.Bitmap ImportfromExcel16 => new System.Drawing.Bitmap(16, 16);
        internal static System.Drawing.Bitmap AddRemoveColumns16 => new System.Drawing.Bitmap(16, 16);
        internal static System.Drawing.Bitmap LockIcon24x24 => new System.Drawing.Bitmap(24, 24);
        internal static System.Drawing.Bitmap UnLockIcon24x30 => new System.Drawing.Bitmap(24, 30);
        /// <summary>Default product and subproduct folder names under application data (settings may override them).</summary>
        internal static string ApplicationData_ProductG15 => "LanmeNo";
        internal static string ApplicationData_SubProductG15 => "Revit.Extentions";
    }
}
