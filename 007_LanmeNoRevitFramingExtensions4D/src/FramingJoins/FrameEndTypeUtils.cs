/*
 * What the frame end layouts have in common: which layouts a join of a configuration and material
 * offers, which hand the end to a custom join, which have no stud at the end (the end is extended
 * instead), which have two side studs, the tag a layout's choice carries for the view and its caption.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.FramingJoins
{
    public static class FrameEndTypeUtils
    {
        public static bool IsCustomJoin(this FrameEndType endType) => endType == FrameEndType._CustomJoin;

        /// <summary>A T join framed by a custom join configuration.</summary>
        public static bool IsCustomJoin(this TJoinType joinType) => joinType == TJoinType._CustomJoin;

        /// <summary>No stud at the end: the first beam is virtual and the end is extended by the offset.</summary>
        public static bool IsFirstVirtualBeam(FrameEndType endType) => endType == FrameEndType._0Y0X || endType == FrameEndType._0Y0XMetal;

        /// <summary>Two studs along the frame at the end, whose offset is measured from side to side.</summary>
        public static bool IsSideToSideStudOffset(FrameEndType endType) => endType == FrameEndType._2Y1XA || endType == FrameEndType._2YSDDD0XSpecial;

        public static bool IsMetal(this FrameEndType endType) => endType.ToString().EndsWith("Metal");

        /// <summary>
        /// Whether a join offers the layout: a custom join always; never the unchosen marker; framing
        /// around the previous host only at the ends of a split host; the steel layouts in steel
        /// configurations and tools only, the others everywhere else.
        /// </summary>
        public static bool IsConfigurationAllowed(this FrameEndType endType, WallJoinType joinType, ConfigurationType ct, StructuralMaterialType mt)
        {
            switch (endType)
            {
                case FrameEndType._CustomJoin:
                    return true;
                case FrameEndType._0Y0X0Z:
                    return false;
                case FrameEndType.splitAroundPrevious:
                    return joinType.IsFSplittedJoin();
                default:
                    bool steel = mt == StructuralMaterialType.Steel || ct == ConfigurationType.Steel;
                    return endType.IsMetal() == steel;
            }
        }

        /// <summary>The tag of a layout's choice for a join: the join's and the layout's names ("F_1Y0X").</summary>
        public static string GenereateFrameEndTag(this FrameEndType endType, WallJoinType joinType) => joinType + endType.ToString();

        /// <summary>The layout's caption (its Description, else its localized caption, else its name).</summary>
        public static string GetDescription(this FrameEndType endType) => EnumHellper.GetDescription(endType);

        /// <summary>The layouts offered for L corners, in the order of their captions.</summary>
        public static IEnumerable<FrameEndType> GetSortedLJoinEnumValues() =>
            Enum.GetValues(typeof(FrameEndType)).Cast<FrameEndType>().OrderBy(x => x.GetDescription());
    }
}
