/*
 * The scroll axis for custom panels; Vertical is the default value.
 */
namespace LanmeNo.Wpf.Controls.CustomControls.Panels;

/// <summary>
/// Defines the scroll direction.
/// </summary>
public enum ScrollDirection
{
    Vertical,
    Horizontal,
}
