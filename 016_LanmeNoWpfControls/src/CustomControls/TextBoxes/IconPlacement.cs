/*
 * The side of a text box where its icon sits; Left is the default.
 */
namespace LanmeNo.Wpf.Controls.CustomControls.TextBoxes;

public enum IconPlacement
{
    Left,
    Right
}
