/*
 * The parameter picker's modal window calls ViewLoaded once on load and lets CanClose stop it from
 * closing. It closes with the result passed to CloseView, which ParametersSelectItemsShower
 * connects to the view model's Close event.
 */
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Preload;
using System.ComponentModel;
using System.Windows;

namespace LanmeNo.BimTreeCore.UI.ParametersSelection;

public partial class SelectParametersMainView
{
    public SelectParametersMainView()
    {
        Preloader.Load();

        this.Closing += ViewClosing;
        this.Loaded += MainView_Loaded;
        InitializeComponent();
    }

    private void MainView_Loaded(object sender, RoutedEventArgs e)
    {
        ((ViewModelBase)DataContext).ViewLoaded();

        this.Loaded -= MainView_Loaded;
    }

    private void ViewClosing(object sender, CancelEventArgs e)
    {
        var viewModel = (ViewModelBase)DataContext;
        if (!viewModel.CanClose(null))
        {
            e.Cancel = true;
            return;
        }

        // Detaches CloseView before calling the view model's CloseView(true), so a Close raised
        // from there no longer reaches this window.
        viewModel.Close -= CloseView;
        viewModel.CloseView(true);
    }

    public void CloseView(bool b)
    {
        DialogResult = b;

        ((ViewModelBase)DataContext).Close -= CloseView;

        Close();
    }
}
