/*
 * An entry of a command menu: identified by its name, uid and priority, with the command it runs
 * and how it is shown.
 */
using System.Windows;
using System.Windows.Input;

namespace LanmeNo.CommonControls.UI.Commands
{
    public interface IUiMenuItem
    {
        MenuItemIdentification Id { get; set; }
        ICommand Command { get; set; }
        Visibility VisibilityState { get; set; }
        CommandVisualState VisualState { get; set; }
    }
}
