using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details;

/// <summary>
/// The add-details window: the frame-detail configuration to add details with, a button to edit the
/// configurations, OK and Cancel. Written from its caller (AddDetailsShow).
/// </summary>
public partial class AddDetailsView : Window
{
    private readonly AddDetailsViewModel _viewModel;

    private AddDetailsView()
    {
        InitializeComponent();
    }

    public AddDetailsView(AddDetailsViewModel viewModel) : this()
    {
        _viewModel = viewModel;
        DataContext = viewModel;
    }

    private void HandleEditClick(object sender, RoutedEventArgs e)
    {
        _viewModel.EditConfigurations();
    }

    private void HandleOkClick(object sender, RoutedEventArgs e)
    {
        if (string.IsNullOrEmpty(_viewModel.SelectedConfiguration))
            return;
        _viewModel.Accept();
        DialogResult = true;
        Close();
    }
}
