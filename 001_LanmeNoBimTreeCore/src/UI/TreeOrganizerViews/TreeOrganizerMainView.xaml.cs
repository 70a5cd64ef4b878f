/*
 * Code-behind for a tool window that uses its DataContext as the view model. On load it places the
 * window at the mouse and calls ViewLoaded; the view model can veto closing through CanClose, and
 * CloseView closes the window with a dialog result.
 */
using System;
using System.Windows;
using System.ComponentModel;
using LanmeNo.Common.UI;
using LanmeNo.BimTreeCore.ViewModels.BIM;
using LanmeNo.Wpf.Preload;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.BimTreeCore.ViewModels;

namespace LanmeNo.BimTreeCore.UI.TreeOrganizerViews;

/// <summary>
/// Логика взаимодействия для TreeOrganizerMainView.xaml
/// </summary>
public partial class TreeOrganizerMainView
{
    public TreeOrganizerMainView()
    {
        Preloader.Load();
        this.Closing += new CancelEventHandler(this.ViewClosing);
        this.Loaded += new RoutedEventHandler(this.MainView_Loaded);
        this.InitializeComponent();
    }

    private void MainView_Loaded(object sender, RoutedEventArgs e)
    {
        WindowStateSettingsHelper.SetFormLocationByMouse((Window)this);
        ((ViewModelBase)this.DataContext).ViewLoaded();
        // Detaching here keeps ViewLoaded to a single call even if Loaded is raised again.
        this.Loaded -= new RoutedEventHandler(this.MainView_Loaded);
    }

    private void ViewClosing(object sender, CancelEventArgs e)
    {
        ViewModelBase context = (ViewModelBase)this.DataContext;
        if (!context.CanClose(null))
        {
            e.Cancel = true;
        }
        else
        {
            // Detaching first means that if CloseView(true) raises Close, it cannot call back into
            // CloseView on a window that is already closing.
            context.Close -= new Action<bool>(this.CloseView);
            context.CloseView(true);
        }
    }

    public void CloseView(bool b)
    {
        this.DialogResult = b;
        ((ViewModelBase)this.DataContext).Close -= new Action<bool>(this.CloseView);
        this.Close();
    }
}
