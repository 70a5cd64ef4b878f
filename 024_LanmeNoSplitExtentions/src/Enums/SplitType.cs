/*
 * Whether a host face is split into regions (main panels further split into side panels) or
 * straight into panels.
 */
namespace LanmeNo.SplitExtentions.Enums
{
    public enum SplitType
    {
        Regions = 0,
        Panels = 1
    }
}
