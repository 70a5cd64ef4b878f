/*
 * The vertical elements left and right of an opening that noggings through the opening run
 * between, each with its opening uid and element uid.
 */
using System;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    public class VerticalOpeningNoggingBounds
    {
        public VerticalOpeningNoggingBounds(Tuple<VerticalFrameSegment, string, string> left, Tuple<VerticalFrameSegment, string, string> right)
        {
            Left = left;
            Right = right;
        }

        public Tuple<VerticalFrameSegment, string, string> Left { get; }

        public Tuple<VerticalFrameSegment, string, string> Right { get; }
    }
}
