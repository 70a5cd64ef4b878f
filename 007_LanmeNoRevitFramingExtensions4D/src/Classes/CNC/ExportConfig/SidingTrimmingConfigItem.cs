/*
 * How one edge of the sidings (an opening edge or a panel end, SidingTrimmingType) is trimmed in
 * the CNC export: whether it is, the machine command and control code, the offsets of the cut line
 * from the edge and of its start and end, the saw's tilt and the direction the cuts run.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class SidingTrimmingConfigItem
    {
        public SidingTrimmingType Type { get; set; }

        public bool Perform { get; set; }

        public TrimmingOperationType CommandCode { get; set; }

        public int ControlCode { get; set; }

        /// <summary>The offset of the cut line from the edge, sideways.</summary>
        public double CutLineSideOffset { get; set; }

        /// <summary>The lengths the cut line is extended by at its start and at its end.</summary>
        public double CutStartOffset { get; set; }

        public double CutEndOffset { get; set; }

        public double TiltAngle { get; set; }

        public SidingTrimmingCutDirection CutDirection { get; set; }
    }
}
