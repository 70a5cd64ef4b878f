/*
 * Shows the selection window modally for an IConfigurationSelectionViewModel<T> and returns the
 * view model's result. The shower hooks the window's Loaded and Closing events and the view
 * model's Close event, and calls ViewLoaded once. It returns VmResult only when the dialog ends
 * with true, and NoResult otherwise.
 */
using System.ComponentModel;
using System.Windows;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Preload;

namespace LanmeNo.CncWood.ExporterConfiguration.ConfigSelection.View
{
    public partial class ConfigSelectionMainView : Window
    {
        public ConfigSelectionMainView()
        {
            Preloader.Load();
            InitializeComponent();
        }
    }

    /// <summary>
    /// Each call replaces _view, and every handler reads the view model from _view, so one instance
    /// should show only one dialog at a time.
    /// </summary>
    public class
        ConfigSelectionViewShower<T>
    {
        private ConfigSelectionMainView _view;

        public ViewModelResult ShowConfigSelection(
            IConfigurationSelectionViewModel<T> viewModel,
            string title)
        {
            _view = new ConfigSelectionMainView();
            _view.Title = title;
            _view.Closing += ViewClosing;
            _view.Loaded += MainView_Loaded;
            viewModel.Close += CloseView;
            _view.DataContext = viewModel;
            // NoResult is also returned when the DataContext is not a ViewModelBase.
            return _view.ShowDialog() == true
                ? (_view.DataContext as ViewModelBase)?.VmResult ?? ViewModelResult.NoResult
                : ViewModelResult.NoResult;
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            ((IConfigurationSelectionViewModel<T>)_view.DataContext).ViewLoaded();
            // Detaching the handler keeps a later Loaded event from loading the view model again.
            _view.Loaded -= MainView_Loaded;
        }

        private void ViewClosing(object sender, CancelEventArgs e)
        {
            var vm = (IConfigurationSelectionViewModel<T>)_view.DataContext;
            if (!vm.CanClose(null))
            {
                e.Cancel = true;
            }
            else
            {
                // Close is detached first, so anything vm.CloseView raises no longer reaches this
                // shower's CloseView while the window is already closing.
                vm.Close -= CloseView;
                vm.CloseView(true);
            }
        }

        private void CloseView(bool b)
        {
            // Setting DialogResult on a window opened by ShowDialog starts closing it, so
            // ViewClosing also runs on this path.
            _view.DialogResult = b;
            ((IConfigurationSelectionViewModel<T>)_view.DataContext).Close -= CloseView;
            _view.Close();
        }
    }
}
