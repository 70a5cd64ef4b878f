/*
 * Backs a dialog that shows a ListViewItemSelectionViewModel for picking items: OK closes the view
 * with a true result and Close with false, and the chosen items stay in AvailableItemsVM for the
 * caller to read.
 */
using LanmeNo.CommonControls.UI.ItemsSelection;
using LanmeNo.Wpf.Extensions.Base;
using System;

namespace LanmeNo.BimTreeCore.Models.SimpleItemsSelect
{
    public class SelectItemsMainViewModel<T> : ViewModelBase
    {
        //Fields
        private ListViewItemSelectionViewModel<T> _availableItemsVm;

        #region Commands
        public RelayCommandWithRS OkCommand { get; private set; }
        public RelayCommandWithRS CloseCommand { get; private set; }
        #endregion

        public ListViewItemSelectionViewModel<T> AvailableItemsVM 
        { 
            get=> _availableItemsVm;  
            set
            {
                SetProperty(ref _availableItemsVm, value);
            }
        }

        /// <summary>
        /// The selection view model is set before the commands are built, so it is in place by the
        /// time the view binds.
        /// </summary>
        public SelectItemsMainViewModel(ListViewItemSelectionViewModel<T> availableItemsVm)
        {
            AvailableItemsVM = availableItemsVm;
            Initialize();
        }

        private void Initialize()
        {
            // CanExecuteOkCommand always returns true, so OK is always enabled.
            OkCommand = new RelayCommandWithRS(ExecuteOkCommand, CanExecuteOkCommand);
            CloseCommand = new RelayCommandWithRS(ExecuteCloseCommand);
        }

        public override void ViewLoaded()
        {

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
