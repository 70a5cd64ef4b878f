/*
 * A command that runs the given action with the command parameter; whether it can run is asked of
 * the given predicate (always, without one). OnCanExecuteChanged tells bound controls to ask again.
 */
using System;
using System.Windows.Input;

namespace LanmeNo.Wpf.Extensions.Base
{
    public class RelayCommand : RelayCommandWithRS
    {
        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null) : base(execute, canExecute)
        {
        }

        public void OnCanExecuteChanged() => CommandManager.InvalidateRequerySuggested();
    }
}
