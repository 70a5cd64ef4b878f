/*
 * A command that runs the given action with the command parameter; whether it can run is asked of
 * the given predicate (always, without one), and WPF asks again whenever it requeries commands.
 */
using System;
using System.Windows.Input;

namespace LanmeNo.Wpf.Extensions.Base
{
    public class RelayCommandWithRS : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommandWithRS(Action<object> exec, Predicate<object> canExecute = null)
        {
            _execute = exec;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);

        public void Execute(object parameter) => _execute(parameter);
    }
}
