/*
 * View model for a dialog that asks for a text value. OK is enabled only while
 * FileNameUtils.IsFileNameValid(_value, false) accepts the current value. Every change to Value
 * raises CanExecuteChanged on the OK command, so the button updates as the user types.
 */
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingDimensioning.UI.Base;

namespace LanmeNo.Revit.FramingDimensioning.UI.ViewModel.MessageViewModel
{
    public class GetValueViewModel : ViewModelBase
    {
        private string _value;

        /// <summary>
        /// Starts with an empty value.
        /// </summary>
        public GetValueViewModel()
            : this("") { }

        /// <summary>
        /// Value is set before the commands and handlers exist. Its first PropertyChanged therefore
        /// fires before the handler below is attached, which avoids touching an OkCommand that is
        /// still null.
        /// </summary>
        public GetValueViewModel(string initialValue)
        {
            Value = initialValue;
            InitializeCommands();
            InitializeHandlers();
        }

        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        public RelayCommand OkCommand { get; private set; }

        /// <summary>
        /// Closes with a true result. The window sets its DialogResult from that result.
        /// </summary>
        private void ExecuteOkCommand(object parameter)
        {
            CloseView(true);
        }

        private bool CanExecuteOkCommand(object parameter)
        {
            return FileNameUtils.IsFileNameValid(_value, false);
        }

        private void InitializeCommands()
        {
            OkCommand = new RelayCommand(ExecuteOkCommand, CanExecuteOkCommand);
        }

        private void InitializeHandlers()
        {
            // Only Value changes re-check OK; other property changes are ignored.
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Value)) OkCommand.OnCanExecuteChanged();
            };
        }
    }
}
