/*
 * Base of view models shown in a view: the view calls ViewLoaded once it has loaded, asks CanClose
 * before it closes, and closes itself with the dialog result when the view model raises Close.
 */
namespace LanmeNo.Wpf.Extensions.Base
{
    public partial class ViewModelBase : BindableBase
    {
        /// <summary>Raised by CloseView for the view to close itself, with the dialog result.</summary>
        public event System.Action<bool> Close;

        /// <summary>Whether the view may close now; a view asks this when the user closes it.</summary>
        public virtual bool CanClose(object parameter = null) => true;

        public void CloseView(bool result) => Close?.Invoke(result);

        /// <summary>Called by the view once it has loaded.</summary>
        public virtual void ViewLoaded()
        {
        }
    }
}
