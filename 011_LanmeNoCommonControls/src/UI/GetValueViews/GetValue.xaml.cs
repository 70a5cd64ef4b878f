/*
 * Asks for one text value, e.g. the name of a configuration: the caller sets the title, the label
 * and the proposed text, and reads tbValue after OK. An empty value is taken only where it is
 * allowed.
 */
using System.Windows;

namespace LanmeNo.CommonControls.UI.GetValueViews
{
    public partial class GetValue : Window
    {
        private readonly bool _allowEmpty;

        public GetValue(bool allowEmpty)
        {
            _allowEmpty = allowEmpty;
            InitializeComponent();
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            if (!_allowEmpty && string.IsNullOrWhiteSpace(tbValue.Text))
                return;
            DialogResult = true;
        }
    }
}
