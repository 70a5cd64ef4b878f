/*
 * Exposes one mutable static string naming the chart reader configuration.
 */
namespace LanmeNo.Revit.Extentions.MEP.Global
{
    public static class GlobalDiffusersParameters
    {
        public static string chartReaderConfiguration = "T4R_ChartReaderConfiguration";
    }
}
