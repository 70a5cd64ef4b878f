using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Autodesk.Revit.UI;

namespace LanmeNo.CommonControls.Models.Commands
{
    /// <summary>
    /// The commands of a floating menu, in the order they are added; a menu shows them and, where
    /// ShowOtherMenus is set, its own items too, then hands its items back through OnMenuItemsEnded.
    /// </summary>
    public class ActionCommandProvider
    {
        public List<ActionCommandItem> Commands { get; } = new List<ActionCommandItem>();

        public bool ShowOtherMenus { get; set; } = true;

        public void AddCommand(string name, string displayName, string tooltip, Action<UIDocument> commandActionCallback)
        {
            Commands.Add(new ActionCommandItem
            {
                Name = name,
                DisplayName = displayName,
                Tooltip = tooltip,
                CommandActionCallback = commandActionCallback
            });
        }

        /// <summary>Called with the menu's items once they are all made; a provider may add to or change them.</summary>
        public virtual void OnMenuItemsEnded(List<Control> menuItems)
        {
        }
    }
}
