/*
 * Lets the user choose the project name and object number parameters for simple CNC export. The
 * document constructor opens the stored configuration, fills its choices from project information,
 * warns when there are none, and binds it as DataContext. Save stores the settings and closes the
 * window only when both parameters are chosen; otherwise a notice is shown and the window stays
 * open. A text input filter lets only digits through.
 */
using System.Windows;
using System.Windows.Input;
using LanmeNo.CncUtils.Model;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using LanmeNo.Common.UI;
using System.Text.RegularExpressions;
using MessageBox = System.Windows.MessageBox;

namespace LanmeNo.CncUtils.Forms
{
    /// <summary>
    /// Interaction logic for SimpleCncExportConfigurationWindow.xaml
    /// </summary>
    public partial class SimpleCncExportConfigurationWindow : Window
    {
        public SimpleCncExportConfigurationWindow()
        {
            InitializeComponent();
            Title = Ac.Mui.Localization.GetString("cConfigureExportParameters");
        }

        public SimpleCncExportConfigurationWindow(Document doc)
            : this()
        {
            // After the warning, construction still continues and the window binds to the
            // configuration with its empty list.
            var configuration = SimpleCncExportConfiguration.Open(doc, true);
            configuration.FillAvailableParametersFromProjectInfo(doc);
            if (configuration.AvailableParameters.IsNullOrEmptyIList())
            {
                MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageProjectInformationNoParameters"), System.Windows.Forms.MessageBoxIcon.Warning, true, false);
            }

            DataContext = configuration;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            // The parameterless constructor sets no DataContext, so in that case Save only shows
            // the notice.
            if (DataContext is SimpleCncExportConfiguration configuration && configuration.ProjectNameParameter != null && configuration.ObjectNumberParameter != null)
            {
                configuration.Save();
                Close();
            }
            else
            {
                MessageBox.Show(Ac.Mui.Localization.GetString("messagePleaseSelectParametersGeneral"), Title, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        
        /// <summary>
        /// Marks the input as handled, which blocks it, when the typed text holds any non-digit.
        /// For example, 12 passes, while 1a and - are rejected.
        /// </summary>
        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            try
            {
                var regex = new Regex("[^0-9]+");
                e.Handled = regex.IsMatch(e.Text);
            }
            catch
            {
                e.Handled = false;
            }
        }
    }
}
