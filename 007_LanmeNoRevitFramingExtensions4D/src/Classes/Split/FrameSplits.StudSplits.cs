/*
 * FrameSplits, its stud side: the splits the user set on the frame's studs (StudSplitUiService),
 * kept with the frame's other splits.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.StudSplit;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split
{
    public partial class FrameSplits
    {
        public StudSplits StudSplits { get; set; } = new StudSplits();
    }
}
