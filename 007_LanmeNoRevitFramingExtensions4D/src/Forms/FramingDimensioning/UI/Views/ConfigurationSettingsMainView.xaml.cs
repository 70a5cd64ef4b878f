/*
 * The window of the settings shared by all rules of the selected dimensioning configuration.
 */
using System.Windows;
using LanmeNo.Common.UI.ViewInitialization;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views
{
    public partial class ConfigurationSettingsMainView : Window
    {
        public ConfigurationSettingsMainView(ConfigurationSettingsMainViewModel viewModel, IViewInitializer viewInitializer)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewInitializer?.InitializeView(this);
        }
    }
}
