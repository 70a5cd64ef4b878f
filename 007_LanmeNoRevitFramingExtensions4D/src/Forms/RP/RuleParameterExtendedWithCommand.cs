/*
 * A row with a button: the command runs when the user presses it, under the given caption.
 */
using System.Windows.Input;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.RP
{
    public class RuleParameterExtendedWithCommand : RuleParameterExtended
    {
        private ICommand _command;
        private string _commandCaption;

        public ICommand Command { get => _command; set => SetProperty(ref _command, value); }

        public string CommandCaption { get => _commandCaption; set => SetProperty(ref _commandCaption, value); }
    }
}
