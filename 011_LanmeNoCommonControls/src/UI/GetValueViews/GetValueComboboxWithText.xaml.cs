/*
 * The dialog that asks for a value (see GetValueComboboxWithTextViewModel): the text box and the
 * list show only when the view model asks for them, and the text is bound through the given
 * converter and checked by the view model's rule. The dialog closes with the result the view model
 * gives.
 */
using System.Windows;
using System.Windows.Data;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.CommonControls.UI.GetValueViews
{
    public partial class GetValueComboboxWithText : Window
    {
        private GetValueComboboxWithText()
        {
            InitializeComponent();
        }

        public static GetValueComboboxWithText Create<TText, TItem>(GetValueComboboxWithTextViewModel<TText, TItem> viewModel, IValueConverter converter = null)
        {
            var window = new GetValueComboboxWithText { DataContext = viewModel };

            var textBinding = new Binding(nameof(viewModel.TextValue)) { Converter = converter, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            if (viewModel.TextValueValidation != null)
                textBinding.ValidationRules.Add(viewModel.TextValueValidation);
            window.TextValueBox.SetBinding(System.Windows.Controls.TextBox.TextProperty, textBinding);

            var textVisibility = viewModel.ShowText ? Visibility.Visible : Visibility.Collapsed;
            window.TextValueLabel.Visibility = textVisibility;
            window.TextValueBox.Visibility = textVisibility;
            var comboVisibility = viewModel.ShowCombobox ? Visibility.Visible : Visibility.Collapsed;
            window.ComboboxLabel.Visibility = comboVisibility;
            window.ItemsBox.Visibility = comboVisibility;

            viewModel.Close += window.CloseView;
            return window;
        }

        private void CloseView(bool result)
        {
            ((ViewModelBase)DataContext).Close -= CloseView;
            DialogResult = result;
        }
    }
}
