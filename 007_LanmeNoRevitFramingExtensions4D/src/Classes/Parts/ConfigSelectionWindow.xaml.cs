/*
 * Modal dialog bound to a ConfigSelectionVm, where OK sets DialogResult true, Cancel sets it
 * false, and both then close the window.
 */
using System.Windows;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts;

/// <summary>
/// Interaction logic for ConfigSelectionWindow.xaml
/// </summary>
public partial class ConfigSelectionWindow : Window
{
    public ConfigSelectionVm Vm { get; }

    private ConfigSelectionWindow()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Sets the view model as the binding source and keeps it in Vm, so callers can read the
    /// selection after ShowDialog returns.
    /// </summary>
    public ConfigSelectionWindow(ConfigSelectionVm vm) : this()
    {
        DataContext = vm;
        Vm = vm;
    }

    private void HandleCancelClick(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }

    private void HandleOkClick(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        Close();
    }
}
