/*
 * The sheathing nesting settings of an advanced configuration: whether sheathing boards are nested
 * on stock boards, whether the interior sheathing is flipped, the least gap between boards nested
 * together, and whether boards of different types are trimmed apart.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class SheathingNestingConfig
    {
        public bool Perform { get; set; }

        public bool InteriorSheathingFlipped { get; set; }

        public double MultipleNestingMinGap { get; set; }

        public bool TrimmingBetweenDifferentTypes { get; set; }
    }
}
