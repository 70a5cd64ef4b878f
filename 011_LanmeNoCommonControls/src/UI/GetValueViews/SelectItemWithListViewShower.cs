/*
 * Opens SelectItemWithListView modally and gives back the value of the item picked.
 */
namespace LanmeNo.CommonControls.UI.GetValueViews
{
    public class SelectItemWithListViewShower<T>
    {
        private readonly SelectItemViewModel<T> _viewModel;
        private readonly SelectItemWithListView _window;

        public SelectItemWithListViewShower(SelectItemViewModel<T> viewModel, string title, bool closeOnDoubleClick)
        {
            _viewModel = viewModel;
            _window = SelectItemWithListView.Create(viewModel, title, closeOnDoubleClick);
        }

        /// <summary>The value of the picked item; default when cancelled or nothing is picked.</summary>
        public T Show()
        {
            if (_window.ShowDialog() == true && _viewModel.SelectedItem != null)
                return _viewModel.SelectedItem.Value;
            return default;
        }
    }
}
