/*
 * The king studs on the two sides of an opening: their join, how far they are pushed out when the
 * opening is extended, and the opening they belong to in a joined opening.
 */
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class KingStudManager : TrimmerStudManager
    {
        public CustomKingType CustomKingType { get; set; }

        public double AdditionalLeftKingsOffset { get; set; }

        public double AdditionalRightKingsOffset { get; set; }

        public string AttachedToOpeningUid { get; set; }

        public KingStudManager()
        {
        }

        public KingStudManager(int count) : base(count)
        {
        }

        public double GetAdditionalOffset(FrameSide side)
        {
            return side == FrameSide.Right ? AdditionalRightKingsOffset : AdditionalLeftKingsOffset;
        }

        public bool HasCount()
        {
            return HasCount(FrameSide.Left) || HasCount(FrameSide.Right);
        }

        public bool HasCount(FrameSide side)
        {
            return CustomKingType?.HasCount(side) == true;
        }

        /// <summary>
        /// The size along the wall of the side's first king: its type's width, or depth when the
        /// join turns it by 90°.
        /// </summary>
        public double GetFirstItemDimension(FrameSide side)
        {
            var item = CustomKingType?.GetCustomConnection(side == FrameSide.Right)?.Definition?.Items?
                .FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0);
            if (item?.TypeDefinition == null)
            {
                return 0;
            }
            return item.JoinItemDefinition.Rotate90 ? item.TypeDefinition.Depth : item.TypeDefinition.Width;
        }
    }
}
