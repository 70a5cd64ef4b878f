/*
 * The menus of a view a command can be placed in.
 */
namespace LanmeNo.CommonControls.UI.Commands
{
    public enum MenuPlaceHolder
    {
        TopMenu,
        BottomRightMenu,
        ContextMenu
    }
}
