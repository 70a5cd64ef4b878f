/*
 * The report of a gravity point run: the logged items of GravityPointErrorLoger (through
 * GravityPointErrorLogerVM), and above them, when shown, a summary with the given message.
 */
using System.Windows;

namespace Tallenex.Revit.Extensions.Forms.GravityPointErrorReport
{
    public partial class GravityPointReport : Window
    {
        public GravityPointReport(string message)
        {
            InitializeComponent();
            var viewModel = new GravityPointErrorLogerVM();
            DataContext = viewModel;
            // LogItems is a field, which bindings do not reach.
            logGrid.ItemsSource = viewModel.LogItems;
            textMessage.Text = message;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e) => DialogResult = true;
    }
}
