/*
 * How a region is split into panels: the direction of the split lines, the spacing and how it is
 * laid (with the largest spacing for MaximalSpacing), the end spacing and the end distances
 * (DGL1, DGR1) the last split worked out.
 */
using LanmeNo.SplitExtentions.Enums;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.SplitExtentions.Persistance
{
    public class PanelLayoutSplitSettings
    {
        public SplitDirection SplitOrientation { get; set; } = SplitDirection.Vertical;

        public SpacingType StudSpacingType { get; set; } = SpacingType.Start;

        public double StudSpacing { get; set; }

        public double MaxStudSpacing { get; set; }

        public double Spacing { get; set; }

        public double DGL1 { get; set; }

        public double DGR1 { get; set; }

        public PanelLayoutSplitSettings Dupblicate() =>
            (PanelLayoutSplitSettings)Serializer.DeserializeXml(typeof(PanelLayoutSplitSettings), Serializer.SerializeXml(this), true);
    }
}
