/*
 * Supplies the UI commands that a menu is built from.
 */
using System.Collections.Generic;
using LanmeNo.CommonControls.UI.Commands;

namespace LanmeNo.BimTreeCore.ViewModels.MenuManager
{
    public interface IUiCommandsProvider
    {
        public IEnumerable<IUiCommand> Provide();
    }
}
