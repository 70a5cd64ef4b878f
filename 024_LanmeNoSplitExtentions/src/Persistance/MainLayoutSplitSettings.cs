/*
 * How a host face is split into regions: at the connections of its bottom and top ridges (each
 * moved by an offset), at its openings, and whether each region is then split into panels.
 */
namespace LanmeNo.SplitExtentions.Persistance
{
    public class MainLayoutSplitSettings
    {
        public bool SplitByBottomRidges { get; set; }

        public double SplitByBottomRidgesOffset { get; set; }

        public bool SplitByTopRidges { get; set; }

        public double SplitByTopRidgesOffset { get; set; }

        public SplitByElementsSettings SplitByElementsConfig { get; set; } = new SplitByElementsSettings();

        public bool SplitBySegmentsAdditionally { get; set; }
    }
}
