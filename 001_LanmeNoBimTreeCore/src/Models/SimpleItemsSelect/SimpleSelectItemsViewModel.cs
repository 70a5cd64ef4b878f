/*
 * Two-list picker: items move between AvailableItems and SelectedItems, and SelectedItems can be
 * reordered. Each command acts on the first item in the relevant list whose IsSelected flag is
 * set, and its can-execute check looks at that same item. Every handler swallows exceptions, so a
 * missing selection or a null collection makes a command do nothing or report itself disabled.
 */
using LanmeNo.Wpf.Extensions.ObservableCollections;
using LanmeNo.Wpf.Extensions.Base;
using System.Linq;
using System.Windows.Input;

namespace LanmeNo.BimTreeCore.Models.SimpleItemsSelect
{
    public class SimpleSelectItemsViewModel<T> : BindableBase where T : ISelectedItemVM
    {
        //Fields
        private ICommand _addToSelectedCommand;
        private ICommand _removeFromSelectedCommand;
        private ICommand _moveSelectedItemDownCommand;
        private ICommand _moveSelectedItemUpCommand;
        private ObservableCollectionWithItemChangeEvent<T> _availableItems;
        private ObservableCollectionWithItemChangeEvent<T> _selectedItems;

        //Properties
        public ObservableCollectionWithItemChangeEvent<T> AvailableItems
        {
            get => _availableItems;
            set
            {
                SetProperty(ref _availableItems, value);
            }
        }
        public ObservableCollectionWithItemChangeEvent<T> SelectedItems
        {
            get => _selectedItems;
            set
            {
                SetProperty(ref _selectedItems, value);
            }
        }
        /// <summary>
        /// Commands are created lazily on first read; the setters let a caller replace them.
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                if (_addToSelectedCommand == null)
                {
                    _addToSelectedCommand = new RelayCommandWithRS(
                        (param) => AddItemToSelected(), (param) => IsAnySelectedInAvailable(null));
                }

                return _addToSelectedCommand;

            }
            set
            {
                _addToSelectedCommand = value;
            }
        }

        public ICommand RemoveCommand
        {
            get
            {
                if (_removeFromSelectedCommand == null)
                {
                    _removeFromSelectedCommand = new RelayCommandWithRS(
                        (param) => RemoveItemFromSelected(), (param) => IsAnySelectedInSelected(null));
                }
                return _removeFromSelectedCommand;
            }
            set
            {
                _removeFromSelectedCommand = value;
            }
        }
        public ICommand DownCommand
        {
            get
            {
                if (_moveSelectedItemDownCommand == null)
                {
                    _moveSelectedItemDownCommand = new RelayCommandWithRS(
                        (param) => MoveSelectedItemDown(), (param) => IsAnySelectedInSelectedForMoveDown(null));
                }

                return _moveSelectedItemDownCommand;
            }
            set
            {
                _moveSelectedItemDownCommand = value;
            }
        }
        public ICommand UpCommand
        {
            get
            {
                if (_moveSelectedItemUpCommand == null)
                {
                    _moveSelectedItemUpCommand = new RelayCommandWithRS(
                        (param) => MoveSelectedItemUp(), (param) => IsAnySelectedInSelectedForMoveUp(null));
                }

                return _moveSelectedItemUpCommand;
            }
            set
            {
                _moveSelectedItemUpCommand = value;
            }
        }

        //Can_execute methods
        public bool IsAnySelectedInAvailable(object command)
        {
            // A null AvailableItems makes Any throw, and the catch turns that into false, so the
            // button is disabled.
            try
            {
                return AvailableItems.Any(x => x.IsSelected);
            }
            catch { }

            return false;
        }

        public bool IsAnySelectedInSelected(object command)
        {
            try
            {
                return SelectedItems.Any(x => x.IsSelected);
            }
            catch { }
            return false;
        }

        //On_command_methods
        public void AddItemToSelected()
        {
            try
            {
                // First throws when nothing is selected; the catch swallows it, so the command
                // then does nothing.
                var item = AvailableItems.First(x => x.IsSelected);
                if (item != null)
                {
                    // The flag is cleared before the move so the item does not arrive already
                    // selected in the other list, where the next command would act on it.
                    item.IsSelected = false;
                    SelectedItems.Add(item);
                    AvailableItems.Remove(item);
                }
            }
            catch { }
        }

        public void RemoveItemFromSelected()
        {
            try
            {
                var item = SelectedItems.First(x => x.IsSelected);
                if (item != null)
                {
                    item.IsSelected = false;
                    SelectedItems.Remove(item);
                    AvailableItems.Add(item);
                }
            }
            catch { }
        }

        /// <summary>
        /// Swaps the first selected item with the one after it. Example: A, B, C with B selected
        /// gives i 2 and j 1, so the list becomes A, C, B. On the last item the index is out of
        /// range, the exception is swallowed and the list stays as it was.
        /// </summary>
        private void MoveSelectedItemDown()
        {
            try
            {
                var item = SelectedItems.First(x => x.IsSelected);
                if(item != null)
                {
                    var i = SelectedItems.IndexOf(item);
                    // Postfix increment: j gets the old index and i the next one.
                    var j = i++;
                    var _item = SelectedItems[j];
                    SelectedItems[j] = SelectedItems[i];
                    SelectedItems[i] = _item;
                }
            }
            catch { }
        }

        /// <summary>
        /// Mirror of MoveSelectedItemDown: j keeps the old index and i becomes the previous one, so
        /// A, B, C with B selected becomes B, A, C.
        /// </summary>
        private void MoveSelectedItemUp()
        {
            try
            {
                var item = SelectedItems.First(x => x.IsSelected);
                if (item != null)
                {
                    var i = SelectedItems.IndexOf(item);
                    var j = i--;
                    var _item = SelectedItems[j];
                    SelectedItems[j] = SelectedItems[i];
                    SelectedItems[i] = _item;
                }
            }
            catch { }
        }

        /// <summary>
        /// Enabled only when a selected item exists and is not last; FirstOrDefault means no
        /// selection gives false without an exception.
        /// </summary>
        public bool IsAnySelectedInSelectedForMoveDown(object command)
        {
            try
            {
                var item = SelectedItems.FirstOrDefault(x => x.IsSelected);
                if(item != null)
                {
                    return SelectedItems.IndexOf(item) < SelectedItems.Count - 1;
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Enabled only when a selected item exists and is not already first.
        /// </summary>
        public bool IsAnySelectedInSelectedForMoveUp(object command)
        {
            try
            {
                var item = SelectedItems.FirstOrDefault(x => x.IsSelected);
                if (item != null)
                {
                    return SelectedItems.IndexOf(item) != 0;
                }
            }
            catch { }

            return false;
        }
    }
}
