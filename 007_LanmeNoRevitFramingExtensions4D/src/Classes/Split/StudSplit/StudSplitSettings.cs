/*
 * How a stud is split: where the cut lies (Offset, measured along the frame's bottom-to-top direction
 * from the stud's bottom end, or down from its top end for arrays from the top; OffsetFromSelectedElement
 * when the offset is taken from a picked element) and the gap left open between the two pieces.
 * Written from its callers (StudSplitUiService, StudSplits, VerticalFreeNoggingsFromHorSplitter).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    public class StudSplitSettings
    {
        public ArrayFromTopBottom ArrayDirection { get; set; } = ArrayFromTopBottom.FromBottom;

        public double Offset { get; set; }

        public double OffsetFromSelectedElement { get; set; }

        public double Gap { get; set; }
    }
}
