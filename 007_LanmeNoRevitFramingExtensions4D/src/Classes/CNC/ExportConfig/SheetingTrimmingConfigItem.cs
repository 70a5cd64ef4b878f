/*
 * How one kind of sheathing edge (SheetingTrimmingType) is trimmed in the CNC export: whether it
 * is, the machine command and control code, the saw's tilt, and whether its cuts run on through
 * the next sheathing layers trimmed alike.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class SheetingTrimmingConfigItem
    {
        public SheetingTrimmingType TrimmingType { get; set; }

        public bool Perform { get; set; }

        public TrimmingOperationType CommandCode { get; set; }

        public int ControlCode { get; set; }

        public double TiltAngle { get; set; }

        public bool CombineTrimmingBetweenLayers { get; set; }

        /// <summary>The other item trims alike: the same switch, command, control code and tilt.</summary>
        public bool AreConfigItemEqual(SheetingTrimmingConfigItem other) =>
            other != null && Perform == other.Perform && CommandCode == other.CommandCode &&
            ControlCode == other.ControlCode && TiltAngle.Equals(other.TiltAngle);
    }
}
