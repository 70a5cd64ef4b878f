/*
 * Base of view models bound to validated forms: raises PropertyChanged for the properties its
 * subclasses set, and Close when the view model asks its view to close.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LanmeNo.Wpf.Extensions.Base
{
    public class ViewModelBaseWithUIValidation : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised by CloseView for the view to close itself, with the dialog result.</summary>
        public event System.Action<bool> Close;

        /// <summary>Whether the view may close now; a view asks this when the user closes it.</summary>
        public virtual bool CanClose(object parameter) => true;

        public void CloseView(bool result) => Close?.Invoke(result);

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged only when it differs from the stored one.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
