/*
 * A plain report window: the caller sets the Title and the dataGrid's ItemsSource (a table view,
 * its columns made from the data) and shows it.
 */
using System.Windows;

namespace LanmeNo.CommonControls.UI.ReportViews
{
    public partial class FormShowDataWpf : Window
    {
        public FormShowDataWpf()
        {
            InitializeComponent();
        }
    }
}
