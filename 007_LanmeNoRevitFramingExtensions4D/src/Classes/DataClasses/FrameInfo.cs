/*
 * The math model of a top or bottom profile while its segments are worked out: the directions to the frame's
 * left and right and its centre, and for each segment of the left and right halves its length and its pitch
 * (against the side's direction, on the frame's plane and on the Z plane). Written from the profile model
 * calculators that fill and read it.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class FrameInfo
    {
        public FrameInfo(bool disableL)
        {
            DisableL = disableL;
        }

        public bool DisableL { get; }

        public bool DisableDLRCalculation { get; set; }

        public XYZ Left { get; set; }

        public XYZ Right { get; set; }

        public XYZ Center { get; set; }

        public FrameVectors Fv { get; set; }

        public List<double> L_L { get; } = new List<double>();

        public List<double> L_R { get; } = new List<double>();

        public List<double> PitchL { get; } = new List<double>();

        public List<double> PitchR { get; } = new List<double>();

        public List<double> PitchLonZplane { get; } = new List<double>();

        public List<double> PitchRonZplane { get; } = new List<double>();

        /// <summary>
        /// At the node after each left segment: the mean of the pitches of the segments meeting there (the last node
        /// keeps its segment's pitch), which a vertical ending at the node is cut by.
        /// </summary>
        public List<double> HalfPitchForVerticalL => GetHalfPitches(PitchL);

        public List<double> HalfPitchForVerticalR => GetHalfPitches(PitchR);

        /// <summary>
        /// A pitch of a quarter or three quarters of a turn stands across the side's direction.
        /// </summary>
        public bool IsPerpendicular(double pitch)
        {
            var p = Math.Abs(pitch) % (2 * Math.PI);
            return DoubleUtilities.IsDoublesEqual(p, Math.PI / 2) || DoubleUtilities.IsDoublesEqual(p, 3 * Math.PI / 2);
        }

        private static List<double> GetHalfPitches(List<double> pitches)
        {
            var result = new List<double>();
            for (int i = 0; i < pitches.Count; i++)
            {
                var next = i + 1 < pitches.Count ? pitches[i + 1] : pitches[i];
                result.Add((pitches[i] + next) / 2);
            }
            return result;
        }
    }
}
