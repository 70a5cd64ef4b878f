/*
 * How the nails are laid out along the member (offsets from its ends and side, spacing), as the
 * smart details lay their details out along an axis.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public partial class NailingSettingsXAxis
    {
        public XAxisSettings LayoutSettings { get; set; } = new XAxisSettings { DisplayName = "X" };
    }
}
