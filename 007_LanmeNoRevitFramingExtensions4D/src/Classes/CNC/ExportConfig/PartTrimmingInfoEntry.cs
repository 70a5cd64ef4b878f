/*
 * A side trimming (tongue and groove) entry of the sheathing nesting, found by its index: the
 * designation of the profile on the left and right side and how far each side reaches past the
 * board's edge.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class PartTrimmingInfoEntry
    {
        public int Index { get; set; }

        public string LsDesignation { get; set; }

        public string RsDesignation { get; set; }

        public double LsExtension { get; set; }

        public double RsExtension { get; set; }
    }
}
