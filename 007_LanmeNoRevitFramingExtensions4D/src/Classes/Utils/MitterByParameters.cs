using LanmeNo.Utilities;
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class MitterByParameters
    {
        /// <summary>
        /// Whether a segment's pitch is taken as a right angle to its neighbour (so the neighbour may be
        /// shortened to it) rather than as a perpendicular the neighbour runs past: only when the segment
        /// group is mitred and the pitch is +-90 degrees.
        /// </summary>
        public static bool IsAngle90(double pitch, bool mitterSegmentGroup)
        {
            return mitterSegmentGroup && DoubleUtilities.IsDoublesEqual(Math.Abs(pitch), Math.PI / 2);
        }
    }
}
