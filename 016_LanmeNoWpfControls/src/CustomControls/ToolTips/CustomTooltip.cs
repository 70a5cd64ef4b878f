/*
 * The tooltip a command shows beside its name; the dimensioning tasks only carry it along.
 */
namespace LanmeNo.Wpf.Controls.CustomControls.ToolTips
{
    public class CustomTooltip
    {
    }
}
