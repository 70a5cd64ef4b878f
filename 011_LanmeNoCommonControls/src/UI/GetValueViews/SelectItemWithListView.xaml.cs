/*
 * The dialog that asks for one item of a list (see SelectItemViewModel). With closeOnDoubleClick a
 * double click on an item closes it as OK would. It closes with the result the view model gives.
 */
using System.Windows;
using System.Windows.Input;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.CommonControls.UI.GetValueViews
{
    public partial class SelectItemWithListView : Window
    {
        private SelectItemWithListView()
        {
            InitializeComponent();
        }

        public static SelectItemWithListView Create<T>(SelectItemViewModel<T> viewModel, string title, bool closeOnDoubleClick)
        {
            var window = new SelectItemWithListView { DataContext = viewModel, Title = title };
            if (closeOnDoubleClick)
                window.ItemsList.MouseDoubleClick += (s, e) => { if (viewModel.SelectedItem != null) viewModel.OkCommand.Execute(null); };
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
