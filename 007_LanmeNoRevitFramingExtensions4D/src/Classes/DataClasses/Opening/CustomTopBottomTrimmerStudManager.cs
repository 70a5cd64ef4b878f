/*
 * The top (or bottom) trimmers of one opening side as their custom join lays them out along the
 * wall, from the opening outwards, the way KingStudManager reads its kings: each item with a count
 * takes its type's width (depth when turned by 90 degrees; a turned item takes one place), with
 * the item's spacing before every place but the first. The cripples start from these sizes.
 * GetBlockWidth's flag (true = leave out the last trimmer, the one the cripples connect to) is read
 * from TopCrippleSegmentsCalculator's worked example, where the block width is smaller than that
 * last trimmer's flange.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class CustomTopBottomTrimmerStudManager
    {
        private readonly CustomTopBottomTrimmerType _customType;

        public CustomTopBottomTrimmerStudManager(TopTrimmerStudManagerWithCustomBlock manager, CustomTopBottomTrimmerType customType, Document doc, TotalFrame frame)
        {
            // The sizes come from the join's types alone; the document and frame are not needed for them.
            _customType = customType ?? manager?.CustomTopTrimmerType;
        }

        private List<(double Spacing, double Size)> GetPlacesAlongWall(FrameSide side)
        {
            var places = new List<(double Spacing, double Size)>();
            var items = _customType?.GetCustomConnection(side == FrameSide.Right)?.Definition?.Items;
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

        /// <summary>How wide the side's trimmers stand along the wall, without the last one when withoutLast.</summary>
        public double GetBlockWidth(FrameSide side, bool withoutLast)
        {
            var places = GetPlacesAlongWall(side);
            if (withoutLast && places.Count > 0)
            {
                places.RemoveAt(places.Count - 1);
            }
            return places.Sum(x => x.Spacing + x.Size);
        }

        /// <summary>The size along the wall of the side's last trimmer, the one the cripples connect to.</summary>
        public double GetLastConnectableElementFlange(FrameSide side)
        {
            var places = GetPlacesAlongWall(side);
            return places.Count == 0 ? 0 : places[places.Count - 1].Size;
        }

        /// <summary>The size along the wall of the side's first trimmer (next to the opening).</summary>
        public double GetFirstItemDimension(FrameSide side)
        {
            var places = GetPlacesAlongWall(side);
            return places.Count == 0 ? 0 : places[0].Size;
        }
    }
}
