/*
 * The trimmers above a header (top) or under a sill (bottom) of an opening as a configuration
 * holds them: a custom join for the left side and one for the right, the same when symmetrical.
 * Older configurations and frames named one type with a stud count (the same on both sides, or
 * counted apart on each side of an opening's top or bottom trimmer manager); those become one join
 * item a side.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class CustomTopBottomTrimmerType
    {
        public CustomConnectionBase Left { get; set; } = new CustomConnectionBase();

        public CustomConnectionBase Right { get; set; } = new CustomConnectionBase();

        public bool IsSymetrical { get; set; } = true;

        public CustomTopBottomTrimmerType()
        {
        }

        public CustomTopBottomTrimmerType(SerializedTypeByDepthAndCount type, bool isPreassembled, int studCount)
        {
            Left.Definition.Items.Add(CreateItem(type, studCount, isPreassembled));
            Right.Definition.Items.Add(CreateItem(type, studCount, isPreassembled));
        }

        /// <summary>
        /// From a frame's top or bottom trimmer manager that still counts its studs itself: each
        /// side takes the manager's count of that side times its rows.
        /// </summary>
        public CustomTopBottomTrimmerType(SerializedTypeByDepthAndCount type, TrimmerStudManager manager)
        {
            int rows = manager.RowCount > 0 ? manager.RowCount : 1;
            IsSymetrical = manager.CountLeft == manager.CountRight;
            Left.Definition.Items.Add(CreateItem(type, manager.CountLeft * rows, manager.IsPreassembled));
            Right.Definition.Items.Add(CreateItem(type, manager.CountRight * rows, manager.IsPreassembled));
        }

        private static CustomJoinItemWithType CreateItem(SerializedTypeByDepthAndCount type, int count, bool isPreassembled)
        {
            var item = new CustomJoinItemWithType
            {
                TypeDefinition = new SerializedTypeByDepth(type)
            };
            item.JoinItemDefinition.Count = count;
            item.JoinItemDefinition.Rotate180 = type.Rotate180;
            item.JoinItemDefinition.DepthByLayer = type.IsDepthDefinedByExternalSources;
            item.JoinItemDefinition.PreAssembled = isPreassembled;
            return item;
        }

        public CustomConnectionBase GetCustomConnection(bool isRight)
        {
            return isRight ? Right : Left;
        }

        public bool HasCount(FrameSide side)
        {
            return GetCustomConnection(side == FrameSide.Right)?.HasDefinedBeams() == true;
        }

        public void NullifyBeamCount(FrameSide side)
        {
            if (side == FrameSide.Left || side == FrameSide.LeftAndRight)
            {
                Left?.NullifyBeamCount();
            }
            if (side == FrameSide.Right || side == FrameSide.LeftAndRight)
            {
                Right?.NullifyBeamCount();
            }
        }
    }
}
