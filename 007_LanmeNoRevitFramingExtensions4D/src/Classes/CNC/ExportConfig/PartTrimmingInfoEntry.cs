/*
 * One trimming (tongue and groove) entry of the sheathing nesting stock, found by its index: the
 * designations of the right and left side processings and how far each side extends the part.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class PartTrimmingInfoEntry
    {
        public int Index { get; set; }

        /// <summary>Designation of the right side processing.</summary>
        public string RsDesignation { get; set; }

        /// <summary>Designation of the left side processing.</summary>
        public string LsDesignation { get; set; }

        /// <summary>How far the right side processing extends the part.</summary>
        public double RsExtension { get; set; }

        /// <summary>How far the left side processing extends the part.</summary>
        public double LsExtension { get; set; }
    }
}
