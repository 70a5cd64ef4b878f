/*
 * Backs a dialog for picking and ordering items that carry a GUID. The constructor only stores the
 * inputs and builds the commands. When the view loads, items whose GUID is in the selected list go
 * into SelectItemsVM.SelectedItems and the rest into its AvailableItems. OK closes the view with
 * true and Close with false, and the caller reads the final order from SelectItemsVM.
 */
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.BimTreeCore.Models.SimpleItemsSelect
{
    public class SimpleSelectItemsMainViewModel<T> : ViewModelBase where T: ISelectedItemVM
    {
        //Fields
        private SimpleSelectItemsViewModel<T> _selectItemsVm;
        private List<T> _availableItems;
        private List<string> _selectedGuids;

        #region Commands
        public RelayCommandWithRS OkCommand { get; private set; }
        public RelayCommandWithRS CloseCommand { get; private set; }
        #endregion

        /// <summary>
        /// Null until ViewLoaded runs Init.
        /// </summary>
        public SimpleSelectItemsViewModel<T> SelectItemsVM
        {
            get => _selectItemsVm;
            set
            {
                SetProperty(ref _selectItemsVm, value);
            }
        }

        public SimpleSelectItemsMainViewModel(List<T> availableItems, List<string> selectedGuids)
        {
            _availableItems = availableItems;
            _selectedGuids = selectedGuids;
            Initialize();
        }

        private void Initialize()
        {
            OkCommand = new RelayCommandWithRS(ExecuteOkCommand, CanExecuteOkCommand);
            CloseCommand = new RelayCommandWithRS(ExecuteCloseCommand);
        }

        public override void ViewLoaded()
        {
            Init();
        }

        /// <summary>
        /// Selected items keep the order of the GUIDs, not the order they have in the available
        /// list. Example: available A, B, C with the GUIDs of C and A gives selected C, A and
        /// available B. RemoveAll works on the list passed to the constructor, so the caller's list
        /// loses the selected items too.
        /// </summary>
        private void Init()
        {
            //выбранные
            SelectItemsVM = new SimpleSelectItemsViewModel<T>
            {
                SelectedItems = new ObservableCollectionWithItemChangeEvent<T>(_availableItems.FindAll(x => _selectedGuids.Any(s => x.GUID == s)).OrderBy(x => _selectedGuids.IndexOf(x.GUID)))
            };
            //Получили и удалили
            _availableItems.RemoveAll(x => _selectedGuids.Any(s => x.GUID == s));
            SelectItemsVM.AvailableItems = new ObservableCollectionWithItemChangeEvent<T>(_availableItems);
        }

        private void OkCommand_CanExecuteChanged(object sender, EventArgs e)
        {
            CanExecuteOkCommand(null);
        }

        private bool CanExecuteOkCommand(object obj)
        {
            return true;
        }

        private void ExecuteOkCommand(object obj)
        {
            CloseView(true);
        }

        private void ExecuteCloseCommand(object obj)
        {
            CloseView(false);
        }
    }
}
