/*
 * Hosts the main add-in window, whose data context is the BimRepresenterModel passed in. The
 * window calls the model's ViewLoaded once after it first loads and asks the model whether it may
 * close when the user closes it. It also closes itself with a dialog result when the model raises
 * Close.
 */
using System.ComponentModel;
using System.Windows;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views;
using LanmeNo.BimTreeCore.Models;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.BimTreeCore.UI.Model
{
    public partial class BimRepresenterMainView : Window
    {
        public BimRepresenterMainView(BimRepresenterModel bimModel)
        {
            // The data context is set before InitializeComponent so the child views' bindings
            // resolve against the model from the start.
            DataContext = bimModel;
            Closing += ViewClosing;
            Loaded += MainView_Loaded;
            bimModel.Close += CloseView;
            InitializeComponent();
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            ((BimRepresenterModel)DataContext).ViewLoaded();
            // Detaching the handler here means ViewLoaded runs only once, even if the window
            // raises Loaded again.
            this.Loaded -= MainView_Loaded;
        }

        private void ViewClosing(object sender, CancelEventArgs e)
        {
            var vm = (ViewModelBaseWithUIValidation)DataContext;
            var canClose = vm.CanClose(null);
            if (!canClose)
            {
                // A false CanClose cancels the close, and the window stays open with its handlers
                // still attached.
                e.Cancel = true;
                return;
            }

            vm.Close -= CloseView;
            vm.CloseView(true);
        }

        private void CloseView(bool b)
        {
            DialogResult = b;
            ((BimRepresenterModel)DataContext).Close -= CloseView;
            Close();
        }
    }
}
