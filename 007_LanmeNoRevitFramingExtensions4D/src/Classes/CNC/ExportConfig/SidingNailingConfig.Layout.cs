/*
 * How a siding nailing rule lays its nails out along each siding, as the smart details lay their
 * details out along an axis; a rule read back without one gets the default layout.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public partial class SidingNailingConfig
    {
        public XAxisSettings LayoutSetting { get; set; }

        public static XAxisSettings CreateDefaultLayout() => new XAxisSettings { DisplayName = "X" };
    }
}
