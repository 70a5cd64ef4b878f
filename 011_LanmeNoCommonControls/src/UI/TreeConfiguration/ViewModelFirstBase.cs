using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using LanmeNo.Common.UI.ViewInitialization;

namespace LanmeNo.CommonControls.UI.TreeConfiguration
{
    /// <summary>
    /// Base of a view model that is made first and is handed the window it drives. ShowView opens the window
    /// as a dialog and keeps its answer in ShowResult; CloseView tells the Close subscribers the result.
    /// </summary>
    public class ViewModelFirstBase<TView> : INotifyPropertyChanged, IClosableViewModel where TView : Window
    {
        public ViewModelFirstBase(TView view)
        {
            View = view;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event Action<bool> Close;

        public TView View { get; private set; }

        public bool ShowResult { get; set; }

        public virtual bool ShowView()
        {
            ShowResult = View.ShowDialog() == true;
            return ShowResult;
        }

        public void CloseView(bool result)
        {
            Close?.Invoke(result);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
