using System.Windows.Forms;

namespace LanmeNo.Utilities
{
    /// <summary>
    /// Lookups in control trees and menus.
    /// </summary>
    public static class GuiControlUtils
    {
        /// <summary>The control of that name inside parent (at any depth); null when there is none.</summary>
        public static Control GetControlByName(Control parent, string name)
        {
            if (parent == null)
            {
                return null;
            }
            Control[] found = parent.Controls.Find(name, true);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>The index of the menu's first separator; -1 when it has none.</summary>
        public static int GetFirstMenuSeparatorIndex(ToolStripItemCollection items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] is ToolStripSeparator)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>The index of the menu's last separator; -1 when it has none.</summary>
        public static int GetLastMenuSeparatorIndex(ToolStripItemCollection items)
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i] is ToolStripSeparator)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>The menu item of that name among items and their drop-downs; null when there is none.</summary>
        public static ToolStripMenuItem GetToolStripMenuItemByName(ToolStripItemCollection items, string name)
        {
            ToolStripItem[] found = items.Find(name, true);
            foreach (ToolStripItem item in found)
            {
                if (item is ToolStripMenuItem menuItem)
                {
                    return menuItem;
                }
            }
            return null;
        }

        /// <summary>Shows or hides the item; an item not created yet is left alone.</summary>
        public static void SetMenuItemVisible(ref ToolStripMenuItem menuItem, bool visible)
        {
            if (menuItem != null)
            {
                menuItem.Visible = visible;
            }
        }

        /// <summary>Enables or disables the item; an item not created yet is left alone.</summary>
        public static void SetMenuItemEnabled(ref ToolStripMenuItem menuItem, bool enabled)
        {
            if (menuItem != null)
            {
                menuItem.Enabled = enabled;
            }
        }
    }
}
