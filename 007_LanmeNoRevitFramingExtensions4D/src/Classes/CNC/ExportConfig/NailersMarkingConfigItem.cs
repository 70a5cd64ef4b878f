/*
 * How the nailers of one direction (MarkingLayerType) are marked in the CNC export: whether they
 * are, on which side, with which control code and saw tilt.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class NailersMarkingConfigItem
    {
        public MarkingLayerType LayerType { get; set; }

        public bool Perform { get; set; }

        public NailerMarkingSide MarkingSide { get; set; }

        public int ControlCode { get; set; }

        public double TiltAngle { get; set; }
    }
}
