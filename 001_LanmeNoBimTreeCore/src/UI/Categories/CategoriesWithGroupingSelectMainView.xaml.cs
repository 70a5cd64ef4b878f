/*
 * Code-behind for a modal category selection window that hands its lifecycle to the view model.
 * The view model's Close event sets DialogResult and closes the window; a close started by the
 * user first asks the view model CanClose and is cancelled when it refuses.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using LanmeNo.Utilities;
using LanmeNo.BimTreeCore.Models.Categories;
using Ac.Mui;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Preload;

namespace LanmeNo.BimTreeCore.UI.Categories
{
    public partial class CategoriesWithGroupingSelectMainView
    {
        public CategoriesWithGroupingSelectMainView(CategoriesSelectionWithGroupingViewModel viewModel)
        {
            try
            {
                // Preloader.Load and the DataContext assignment run before InitializeComponent
                // parses the XAML.
                Preloader.Load();
                DataContext = viewModel;
                Closing += ViewClosing;
                Loaded += MainView_Loaded;
                viewModel.Close += CloseView;
                InitializeComponent();
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            ((ViewModelBase)DataContext).ViewLoaded();
            // Unsubscribing keeps ViewLoaded to a single call even if Loaded fires again.
            Loaded -= MainView_Loaded;
        }

        private void ViewClosing(object sender, CancelEventArgs e)
        {
            var _vm = (ViewModelBaseWithUIValidation)DataContext;
            if (!_vm.CanClose())
            {
                e.Cancel = true;
                return;
            }

            // Detached before _vm.CloseView so any Close event it raises does not reach this
            // window while it is already closing.
            _vm.Close -= CloseView;
            _vm.CloseView(true);
        }

        private void CloseView(bool b)
        {
            // On a window shown with ShowDialog, this value becomes ShowDialog's return value.
            DialogResult = b;
            ((CategoriesSelectionWithGroupingViewModel)DataContext).Close -= CloseView;
            Close();
        }

        private void CategoriesListDataGrid_OnKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                ((CategoriesSelectionWithGroupingViewModel)DataContext)?.CategoriesListDataGrid_OnKeyDown(sender, e);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
