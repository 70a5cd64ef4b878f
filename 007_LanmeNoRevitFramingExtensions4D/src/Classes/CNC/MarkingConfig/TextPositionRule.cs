/*
 * Where and how large a marking text is printed on a member: its placement along the member, its
 * offset from the member's end, its font size and its text height. Saved with the marking rules.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public class TextPositionRule
    {
        public TextPositioningType TextPlacement { get; set; }

        public double TextPositionOffset { get; set; }

        public FontSizeEnumerationType TextFontSize { get; set; }

        public double HeightOfText { get; set; }
    }
}
