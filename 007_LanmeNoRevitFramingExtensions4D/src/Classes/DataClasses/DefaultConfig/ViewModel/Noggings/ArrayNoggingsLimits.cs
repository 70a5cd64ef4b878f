/*
 * Where an array of noggings runs to: the direction the array grows in, the farthest point it may
 * reach, the direction the noggings run in, and whether that limit is taken from the frame's start
 * to its end.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public class ArrayNoggingsLimits
    {
        public XYZ ArrayDirection { get; set; }

        public XYZ MaxPoint { get; set; }

        public XYZ NoggingLeftToRightDirection { get; set; }

        public bool? LimitIsFromStartToEnd { get; set; }
    }
}
