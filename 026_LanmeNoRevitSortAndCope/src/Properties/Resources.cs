/*
 * The part's texts. The .resx behind them is not among the sources: each is the plain text its key
 * names (the tool's name, under which its last values are kept, and the application data folders).
 */
namespace LanmeNo.Revit.SortAndCope.Properties
{
    internal static class Resources
    {
        internal static string SoftwareName => "Sort & Cope";

        /// <summary>Default product and subproduct folder names under application data (settings may override them).</summary>
        internal static string ApplicationData_ProductG15 => "LanmeNo";

        internal static string ApplicationData_SubProductG15 => "Revit.SortAndCope";
    }
}
