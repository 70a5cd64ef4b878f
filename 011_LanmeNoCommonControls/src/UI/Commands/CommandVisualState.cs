/*
 * How a command's menu entry is drawn.
 */
namespace LanmeNo.CommonControls.UI.Commands
{
    public enum CommandVisualState
    {
        Normal,
        Highlighted
    }
}
