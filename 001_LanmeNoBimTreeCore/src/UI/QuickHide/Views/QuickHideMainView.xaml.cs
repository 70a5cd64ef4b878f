/*
 * Page hosted in a Revit dockable pane that shows the quick-hide tree of the
 * QuickHideRepresenterModel set as its DataContext, and tells Revit how the pane starts out.
 */
using System.ComponentModel;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.BimTreeCore.ViewModels;
using LanmeNo.BimTreeCore.ViewModels.BIM;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Preload;
using System;

namespace LanmeNo.BimTreeCore.UI.QuickHide.Views;

/// <summary>
/// Логика взаимодействия для QuickHideMainView.xaml
/// </summary>
public partial class QuickHideMainView : IDockablePaneProvider
{
    public QuickHideMainView()
    {
        Preloader.Load();
        this.Loaded += new RoutedEventHandler(this.MainView_Loaded);
        this.InitializeComponent();
    }

    public void SetModel(QuickHideRepresenterModel bimModel)
    {
        this.DataContext = bimModel;

        // Only a model with no ParentView gets ViewLoaded here; SetDocument assigns ParentView
        // after this call, so a newly built model loads once, while a cached model that already
        // has a ParentView is shown as it is.
        if (bimModel.ParentView == null)
        {
            ((QuickHideRepresenterModel)DataContext).ViewLoaded();
        }
    }

    private void MainView_Loaded(object sender, RoutedEventArgs e)
    {
        // The page may load before any model is set; in that case SetModel makes the first
        // ViewLoaded call.
        if ((QuickHideRepresenterModel)DataContext != null)
        {
            ((QuickHideRepresenterModel)DataContext).ViewLoaded();
        }

        Loaded -= new RoutedEventHandler(this.MainView_Loaded);
    }

    private void ViewClosing(object sender, CancelEventArgs e)
    {
        ViewModelBaseWithUIValidation context = (ViewModelBaseWithUIValidation)DataContext;

        if (!context.CanClose(null))
        {
            e.Cancel = true;
        }
        else
        {
            context.Close -= new Action<bool>(CloseView);
            context.CloseView(true);
        }
    }

    /// <summary>
    /// Only detaches from the model's Close event; it does not hide the pane.
    /// </summary>
    private void CloseView(bool b)
    {
        ((QuickHideRepresenterModel)DataContext).Close -= new Action<bool>(CloseView);
    }

    public void SetupDockablePane(DockablePaneProviderData data)
    {
        data.FrameworkElement = this;
        data.FrameworkElement.Height = 500;
        data.FrameworkElement.Width = 500;
        data.InitialState.DockPosition = DockPosition.Floating;

        // The floating rectangle runs from (100,100) to (700,520), giving 600 wide by 420 high;
        // the pane stays hidden until ShowHide shows it.
        Rectangle floatRec = new(100, 100, 700, 520);
        data.InitialState.SetFloatingRectangle(floatRec);
        data.VisibleByDefault = false;
    }
}
