/*
 * Whether sidings are marked on the nailers they are fixed to; off until the configuration turns
 * it on.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public class SidingMarkingOnNailerConfig
    {
        public bool DoMarking { get; set; }

        public static SidingMarkingOnNailerConfig InitDefault() => new SidingMarkingOnNailerConfig();
    }
}
