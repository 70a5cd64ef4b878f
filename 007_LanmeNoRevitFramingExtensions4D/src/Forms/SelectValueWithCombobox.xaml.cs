using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Forms;

/// <summary>
/// A dialog choosing one value from a combobox: its DataContext is a SelectItemVm (Items, SelectedId),
/// LabelSelectValue says what is chosen. Written from its callers (MultipleOpeningModifier,
/// LayersToFrameProvider, HipValleyConfigSelectionProvider).
/// </summary>
public partial class SelectValueWithCombobox : Window
{
    public SelectValueWithCombobox()
    {
        InitializeComponent();
    }

    private void HandleOkClick(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        Close();
    }
}
