/*
 * The base of nailing settings laid out along a member's X axis (plates to studs); the settings that
 * derive from it add what they filter.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public partial class NailingSettingsXAxis
    {
    }
}
