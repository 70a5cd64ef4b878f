/*
 * ICommand that delegates to the given actions. CanExecuteChanged is raised only when the owner
 * calls OnCanExecuteChanged; this command does not hook into WPF's own requery.
 */
using System;
using System.Windows.Input;

namespace LanmeNo.Revit.FramingDimensioning.UI.Base
{
    public class RelayCommand : ICommand
    {
        private readonly Predicate<object> _canExecute;
        private readonly Action<object> _execute;

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// With no predicate, the command always reports that it can execute.
        /// </summary>
        public RelayCommand(Action<object> execute)
            : this(execute, o => true)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Owners call this after state that the predicate reads has changed, so bound controls
        /// check CanExecute again.
        /// </summary>
        public void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, new EventArgs());
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
