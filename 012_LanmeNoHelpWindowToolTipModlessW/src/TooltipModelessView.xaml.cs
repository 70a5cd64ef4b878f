/*
 * The modeless help window: shows the help page of its view model and follows the dialog it
 * belongs to. Help keys arrive on a thread-pool thread, so a new page is shown through the
 * window's dispatcher.
 */
using System.ComponentModel;
using System.Windows;

namespace LanmeNo.HelpWindow.ToolTipModlessWindow
{
    public partial class TooltipModelessView : Window
    {
        private readonly TooltipModlessViewModel _viewModel;

        public TooltipModelessView()
        {
            InitializeComponent();
            _viewModel = new TooltipModlessViewModel();
            DataContext = _viewModel;
            _viewModel.PropertyChanged += ViewModel_PropertyChanged;
            ShowPage();
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(TooltipModlessViewModel.PageSource))
                Dispatcher.Invoke(ShowPage);
        }

        private void ShowPage() => Browser.NavigateToString(_viewModel.PageSource ?? string.Empty);
    }
}
