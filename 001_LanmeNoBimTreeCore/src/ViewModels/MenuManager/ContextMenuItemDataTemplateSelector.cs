/*
 * Chooses the template for context-menu items. Any IUiCommand gets MenuItemDataTemplate. Every
 * other item, such as the Separator objects the builder inserts, falls back to the base selector.
 */
#region Header

using LanmeNo.CommonControls.UI.Commands;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace LanmeNo.BimTreeCore.ViewModels.MenuManager
{
    public class ContextMenuItemDataTemplateSelector : DataTemplateSelector
    {
        #region Properties

        public DataTemplate MenuItemDataTemplate { get; set; }


        #endregion

        #region Methods

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            try
            {
                if (item != null && item is IUiCommand)
                {
                    return MenuItemDataTemplate;
                }
            }
            catch
            {
                //ignored
            }

            // Non-command items and null both reach this line.
            return base.SelectTemplate(item, container);
        }

        #endregion
    }
}
