/*
 * One member of a custom join as CustomJoinAnalyzer places it: the join item it belongs to, the
 * symbol it takes, its place (translation along the join's x axis from the origin to its middle,
 * and across to the y axis), and its indexes: in the join, its item's in the join and its own in
 * the item.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public class CustomJoinItemAnalyzed
    {
        public CustomJoinItemWithType Item { get; set; }

        public FamilySymbolAndDimensionData Symbol { get; set; }

        public XYZ TranslationFromZeroXAxis { get; set; } = XYZ.Zero;

        public XYZ TranslationFromXAxisToYAxis { get; set; } = XYZ.Zero;

        public int Index { get; set; }

        public int GroupIndex { get; set; }

        public int IndexInGroup { get; set; }

        /// <summary>
        /// The side of the layer a turned member stands on (its item's rotated position); Center for
        /// members that are not turned.
        /// </summary>
        public JoinItemRotatedPositionType IsExternalInternal { get; set; } = JoinItemRotatedPositionType.Center;
    }
}
