/*
 * Four ways a panel can spread spare space; None is the default value.
 */
namespace LanmeNo.Wpf.Controls.CustomControls.Panels;

/// <summary>
/// Describes where and how space is justified around the items of a panel
/// </summary>
public enum SpacingMode
{
    None,
    Uniform,
    BetweenItemsOnly,
    StartAndEndOnly
}
