/*
 * A view whose constructor runs Preloader.Load before loading its XAML.
 */
using System.Windows.Controls;
using LanmeNo.Wpf.Preload;

namespace LanmeNo.BimTreeCore.UI.Grouping;

public partial class SimpleSelectItemsView
{
    public SimpleSelectItemsView()
    {
        Preloader.Load();
        
        InitializeComponent();
    }
}
