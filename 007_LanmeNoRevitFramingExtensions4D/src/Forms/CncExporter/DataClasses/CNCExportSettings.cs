/*
 * How logs are cut and grouped when a log wall is exported: the stock log length and saw blade
 * width, whether logs are optimised into stock lengths and grouped, one file or one per wall or
 * pack, chamfered ends. ReverseSortedLogsList, shared by every export, writes the sorted logs in
 * reverse order. Written from its callers in 002 LanmeNo.CncUtils.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses
{
    public class CNCExportSettings
    {
        public static bool ReverseSortedLogsList { get; set; }

        public double LogLenght { get; set; }

        public double SawBladeWidth { get; set; }

        public bool OptimiseAndGroup { get; set; }

        public bool SingleFile { get; set; }

        public bool SortByWall { get; set; }

        public bool SortByPack { get; set; }

        public bool ChamferEnds { get; set; }
    }
}
