/*
 * A command offered in a view's menus: the menu it goes to, the group it is listed in (groups are
 * ordered by priority and set apart by separators), and what it does.
 */
using LanmeNo.CommonControls.UI.DialogService;

namespace LanmeNo.CommonControls.UI.Commands
{
    public interface IUiCommand : IUiMenuItem
    {
        MenuPlaceHolder PlaceHolder { get; set; }
        MenuItemIdentification Group { get; set; }

        void Execute(object obj);
        bool CanExecute(object obj);
        void Undo();

        /// <summary>The service the command shows its messages with.</summary>
        void SetMessageService(IMessageDialogService messageDialogService);
    }
}
