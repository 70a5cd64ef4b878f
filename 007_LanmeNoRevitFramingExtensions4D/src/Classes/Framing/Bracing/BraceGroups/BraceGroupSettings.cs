/*
 * The settings of a brace group: diagonals (member type in the base class) zigzagging between two
 * boundary studs, with horizontals (HorizontalType) between them where wanted. Spacing follows
 * SpacingType: a fixed spacing, the largest spacing not above Spacing that fills the length, the
 * spacing that keeps Angle, or the spacing of FixedCount fields. Lengths measured across a sloped
 * host are stretched by the slope.
 */
using System;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    public class BraceGroupSettings : CommonTypeInfoBase
    {
        public CommonTypeInfoBase HorizontalType { get; set; } = new CommonTypeInfoBase();

        public bool AddDiagonalBracing { get; set; } = true;

        public bool AddBridgingNogging { get; set; }

        public bool AddEverySecondHorizontal { get; set; }

        public bool EverySecondHorizontalStartsFromEvenNumber { get; set; }

        public bool AddHorizontalAsInvisible { get; set; }

        public bool AddLastDiagonal { get; set; }

        public bool AutomaticallyRotateStuds { get; set; }

        public bool BuildInPlace { get; set; }

        public bool DeleteGroup { get; set; }

        public bool KeepSameAngle { get; set; }

        public bool MeasureFromBottomPlateAxis { get; set; }

        public bool RotateBySlope { get; set; }

        public BraceAddPossiton AddToSide { get; set; } = BraceAddPossiton.ToCenter;

        public BraceGroupSpacingType SpacingType { get; set; } = BraceGroupSpacingType.FixedSpacing;

        /// <summary>
        /// The angle of the diagonals to the boundary studs' normal, in radians, for FixedAngle.
        /// </summary>
        public double Angle { get; set; } = Math.PI / 4;

        public double Spacing { get; set; } = 2;

        public int FixedCount { get; set; } = 1;

        /// <summary>
        /// How far the diagonals stand from the members at the boundary ends.
        /// </summary>
        public double Offset { get; set; }

        /// <summary>
        /// The gap where two diagonals meet; none when the diagonals meet in a point.
        /// </summary>
        public double? OffsetForTwoDiagonalBracesJoin { get; set; }

        public double StartSpacing { get; set; }

        public double EndSpacing { get; set; }

        public double StartOffset { get; set; }

        public double EndOffset { get; set; }

        public BridgingCutType CutStuds { get; set; }

        public BridgingCutType CutStudsHorizontal { get; set; }

        /// <summary>
        /// The side the diagonal of the given rank (1 or 2, where two diagonals cross) is added to:
        /// with ToCenterSided the first goes to the external side and the second to the internal.
        /// </summary>
        public BraceAddPossiton GetAddToSide(int diagonal)
        {
            if (AddToSide == BraceAddPossiton.ToCenterSided)
            {
                return diagonal == 1 ? BraceAddPossiton.ToExternalSide : BraceAddPossiton.ToInternalSide;
            }
            return AddToSide;
        }

        public double GetOffset(double frameHostSlope)
        {
            return BySlope(Offset, frameHostSlope);
        }

        public double GetOffsetOffsetForTwoDiagonalBracesJoin(double frameHostSlope)
        {
            return BySlope(OffsetForTwoDiagonalBracesJoin ?? 0, frameHostSlope);
        }

        /// <summary>
        /// The spacing of the diagonals along boundary lines linesLength long, distanceBetweenLines apart.
        /// </summary>
        public double GetSpacing(double linesLength, double distanceBetweenLines, double frameHostSlope)
        {
            double spacing = BySlope(Spacing, frameHostSlope);
            switch (SpacingType)
            {
                case BraceGroupSpacingType.MaximalSpacing:
                    if (spacing > 0 && linesLength > 0)
                    {
                        return linesLength / Math.Ceiling(linesLength / spacing - 1e-9);
                    }
                    return spacing;
                case BraceGroupSpacingType.FixedAngle:
                    double tan = Math.Tan(Angle);
                    return tan > 0 ? distanceBetweenLines / tan : spacing;
                case BraceGroupSpacingType.FixedNumber:
                case BraceGroupSpacingType.FixedNumberCalculatedSpacing:
                    return FixedCount > 0 ? linesLength / FixedCount : linesLength;
                default:
                    return spacing;
            }
        }

        private static double BySlope(double length, double frameHostSlope)
        {
            double cos = Math.Cos(frameHostSlope);
            return cos > 1e-9 ? length / cos : length;
        }
    }
}
