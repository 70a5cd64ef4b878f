/*
 * Window code-behind that binds the given view model, calls its ViewLoaded on the first load, and
 * closes when the view model raises Close, using the passed flag as DialogResult.
 */
using System.Windows;
using System.Windows.Controls;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.CncWood.ExporterConfiguration.CncMachineSelection
{
    /// <summary>
    /// Interaction logic for CncTypeSelectionMainVIew.xaml
    /// </summary>
    public partial class CncTypeSelectionMainView : Window
    {
       
        public CncTypeSelectionMainView(CncTypeSelectionMainViewModel viewModel)
        {
            this.DataContext = viewModel;
            Closing += ViewClosing;
            Loaded += OptionsMainView_Loaded;
            viewModel.Close += CloseView;
            InitializeComponent();
            
        }

        private void OptionsMainView_Loaded(object sender, RoutedEventArgs e)
        {
            ((CncTypeSelectionMainViewModel)DataContext).ViewLoaded();
            // Detached after the first run so that ViewLoaded is not repeated if Loaded fires
            // again.
            Loaded -= OptionsMainView_Loaded;
        }

        private void ViewClosing(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            var viewModel = (ViewModelBaseWithUIValidation)DataContext;
            if (!viewModel.CanClose(null))
            {
                e.Cancel = true;
                return;
            }
            // Close is detached before viewModel.CloseView(true), so if that call raises Close,
            // CloseView is not re-entered during closing.
            viewModel.Close -= CloseView;
            viewModel.CloseView(true);
          
        }
        private void CloseView(bool b)
        {
            // WPF allows setting DialogResult only on a window shown with ShowDialog.
            DialogResult = b;
            ((CncTypeSelectionMainViewModel)DataContext).Close -= CloseView;
            Close();
        }
    }
}
