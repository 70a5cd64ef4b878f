/*
 * The CNC nailing of the sheathing layers inside and outside the core, saved with the
 * configuration; a configuration read back without them keeps the defaults.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public partial class AdvancedConfigVM
    {
        public SheatingNailingConfig SheatingInteriorNailingSettings { get; set; } = SheatingNailingConfig.InitNew();

        public SheatingNailingConfig SheatingExteriorNailingSettings { get; set; } = SheatingNailingConfig.InitNew();
    }
}
