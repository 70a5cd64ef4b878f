/*
 * Joins the gaps a T-joining wall leaves in a frame's layer into one: the gap from the leftmost
 * edge to the rightmost edge of them all, measured along the frame's left-to-right direction.
 * Written from FramingUpdater (the split of the plates where a T-joining wall passes through).
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class LayerGapUtils
    {
        /// <summary>
        /// One gap spanning every gap of <paramref name="gaps"/> along <paramref name="leftToRight"/>;
        /// null when there is none.
        /// </summary>
        public static LayerGap CombineGaps(List<LayerGap> gaps, XYZ leftToRight)
        {
            if (gaps == null || gaps.Count == 0) return null;
            if (gaps.Count == 1) return gaps[0];

            var dir = leftToRight.Normalize();
            var origin = gaps[0].MidPoint;
            double min = double.MaxValue, max = double.MinValue;
            foreach (var gap in gaps)
            {
                var along = (gap.MidPoint - origin).DotProduct(dir);
                if (along - gap.Width / 2 < min) min = along - gap.Width / 2;
                if (along + gap.Width / 2 > max) max = along + gap.Width / 2;
            }

            return new LayerGap
            {
                MidPoint = origin + dir * ((min + max) / 2),
                Width = max - min
            };
        }
    }
}
