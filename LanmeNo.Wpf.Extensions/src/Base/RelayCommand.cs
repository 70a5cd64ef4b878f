/*
 * A command that runs the given action with the command parameter; whether it can run is asked of
 * the given predicate (always, without one). OnCanExecuteChanged tells bound controls to ask again.
 */
using System;
using System.Windows.Input;

namespace LanmeNo.Wpf.Extensions.Base
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);

        public void Execute(object parameter) => _execute(parameter);

        public void OnCanExecuteChanged() => CommandManager.InvalidateRequerySuggested();
    }
}
