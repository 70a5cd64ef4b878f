/*
 * Which edges of the sidings are marked on the nailers: the top and bottom edges of horizontal
 * sidings on vertical nailers, the left and right edges of vertical sidings on horizontal nailers.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public partial class SidingMarkingOnNailerConfig
    {
        public bool MarkHorizontalTop { get; set; }

        public bool MarkHorizontalBottom { get; set; }

        public bool MarkVerticalLeft { get; set; }

        public bool MarkVerticalRight { get; set; }
    }
}
