/*
 * The trimming of one sheathing layer: one item for each kind of edge, and the commands for holes
 * (round holes, large round holes above LargeRoundHolesDiameter, overlapping round holes, and
 * rectangular holes smaller than RectangularHoleTrimOverrideSize).
 */
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public partial class SheetingTrimmingConfig
    {
        public List<SheetingTrimmingConfigItem> ConfigItems { get; set; } = new List<SheetingTrimmingConfigItem>();

        public RoundOvelappingHolesOperationType RoundHolesCommandType { get; set; }

        public RoundOvelappingHolesOperationType LargeRoundHolesCommandType { get; set; }

        public double LargeRoundHolesDiameter { get; set; }

        public RoundOvelappingHolesOperationType OvelerlappingRoundHolesCommandType { get; set; }

        public double RectangularHoleTrimOverrideSize { get; set; }

        public TrimmingOperationType RectangularHoleTrimOverrideSizeCommand { get; set; }

        /// <summary>
        /// Sheets at least this long are whole sheets, whose ends are not trimmed again; by default
        /// no sheet is.
        /// </summary>
        public double NominalSheathingWidth { get; set; } = double.MaxValue;

        /// <summary>Round holes on the edge of the sheet are trimmed as holes inside it.</summary>
        public bool TreatRoundEdgeHolesAsInner { get; set; }

        /// <summary>The item of the edges whose curves fall in the category (as the sheathing trimmer pairs them).</summary>
        public SheetingTrimmingConfigItem GetSheathingTrimmingConfigItem(TrimCategoryEnum category)
        {
            switch (category)
            {
                case TrimCategoryEnum.Left:
                case TrimCategoryEnum.Right:
                    return GetItem(SheetingTrimmingType.SheetingEnds_Nr2);
                case TrimCategoryEnum.Bottom:
                case TrimCategoryEnum.Top:
                    return GetItem(SheetingTrimmingType.SheetingSides_Nr3);
                case TrimCategoryEnum.InnerSideLoop:
                    return GetItem(SheetingTrimmingType.SheetingHoles_Nr5);
                case TrimCategoryEnum.InnerLoop:
                    return GetItem(SheetingTrimmingType.OpeningEdges_Nr1);
                case TrimCategoryEnum.RoundLoop:
                    return GetItem(SheetingTrimmingType.SheetingHoles_Nr4);
                default:
                    return GetItem(SheetingTrimmingType.InternalSheatingEdges_Nr6);
            }
        }

        /// <summary>Adds an item that trims nothing for each kind of edge the list lacks.</summary>
        public void AddMissingConfigItems()
        {
            foreach (var type in new[] { SheetingTrimmingType.OpeningEdges_Nr1, SheetingTrimmingType.SheetingEnds_Nr2, SheetingTrimmingType.SheetingSides_Nr3,
                SheetingTrimmingType.SheetingHoles_Nr4, SheetingTrimmingType.SheetingHoles_Nr5, SheetingTrimmingType.InternalSheatingEdges_Nr6 })
            {
                if (!ConfigItems.Any(x => x.TrimmingType == type))
                {
                    ConfigItems.Add(new SheetingTrimmingConfigItem { TrimmingType = type });
                }
            }
        }

        private SheetingTrimmingConfigItem GetItem(SheetingTrimmingType type)
        {
            AddMissingConfigItems();
            return ConfigItems.Find(x => x.TrimmingType == type);
        }
    }
}
