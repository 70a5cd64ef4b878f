/*
 * A modal window that tells its ViewModelBase when it has loaded, asks it before closing, and
 * closes with a dialog result when the view model raises Close.
 */
using LanmeNo.BimTreeCore.Models.SimpleItemsSelect;
using LanmeNo.CommonControls.UI.ItemsSelection;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Preload;
using System.Windows;
using System.Windows.Controls;

namespace LanmeNo.BimTreeCore.UI.Grouping;

public partial class SimpleSelectItemsMainWindow
{
    public SimpleSelectItemsMainWindow()
    {
        Preloader.Load();

        this.Closing += ViewClosing;
        this.Loaded += MainView_Loaded;
        InitializeComponent();
    }

    private void MainView_Loaded(object sender, RoutedEventArgs e)
    {
        ((ViewModelBase)DataContext).ViewLoaded();

        // Unsubscribes so that ViewLoaded runs only once.
        this.Loaded -= MainView_Loaded;
    }

    private void ViewClosing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        var viewModel = (ViewModelBase)DataContext;
        // A false CanClose cancels the close and keeps the window open.
        if (!viewModel.CanClose(null))
        {
            e.Cancel = true;
            return;
        }

        viewModel.Close -= CloseView;
        viewModel.CloseView(true);
    }

    public void CloseView(bool b)
    {
        // The value set on DialogResult is what ShowDialog returns to the caller.
        DialogResult = b;

        ((ViewModelBase)DataContext).Close -= CloseView;

        Close();
    }
}
