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
        /// The places the side's kings take along the wall, from the opening outwards: the size of each (its
        /// type's width, or depth when turned by 90°, when all members of a turned item share one place) and the
        /// spacing before it (none before the first), as the join lays them out.
        /// </summary>
        private System.Collections.Generic.List<(double Spacing, double Size)> GetPlacesAlongWall(FrameSide side)
        {
            var places = new System.Collections.Generic.List<(double Spacing, double Size)>();
            var items = CustomKingType?.GetCustomConnection(side == FrameSide.Right)?.Definition?.Items;
            if (items == null)
            {
                return places;
            }
            foreach (var item in items.Where(x => x?.JoinItemDefinition?.Count > 0 && x.TypeDefinition != null))
            {
                var definition = item.JoinItemDefinition;
                double size = definition.Rotate90 ? item.TypeDefinition.Depth : item.TypeDefinition.Width;
                int count = definition.Rotate90 ? 1 : definition.Count;
                for (int i = 0; i < count; i++)
                {
                    places.Add((places.Count == 0 ? 0 : definition.Spacing ?? 0, size));
                }
            }
            return places;
        }

        /// <summary>How wide the side's kings stand along the wall, leaving out the first king (next to the opening).</summary>
        public double GetWidthWithoutFirstElement(FrameSide side)
        {
            return GetPlacesAlongWall(side).Skip(1).Sum(x => x.Spacing + x.Size);
        }

        /// <summary>How far the centre of the side's last king stands from the opening side of its first king.</summary>
        public double GetDistanceToLastKingCenter(FrameSide side)
        {
            var places = GetPlacesAlongWall(side);
            if (places.Count == 0)
            {
                return 0;
            }
            return places.Sum(x => x.Spacing + x.Size) - places[places.Count - 1].Size / 2;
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
