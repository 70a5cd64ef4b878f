using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Windows;

namespace LanmeNo.Revit.MenuBuilder.Ribbon
{
    public class CustomMenu
    {
        public void CustomizeMenu(string tabName, string panelName, IEnumerable<IMenuItem> menuItemsList)
        {
            var stackItemsToCustomize = GetStackItemsListToCustomize(menuItemsList);
            CustomizeStackMenuItemsList(tabName, panelName, stackItemsToCustomize);

            var splitItemsToCustomize = GetSplitItemsListToCustomize(menuItemsList);
            CustomizeSplitMenuItemsList(tabName, panelName, splitItemsToCustomize);
        }

        private List<StackMenuItem> GetStackItemsListToCustomize(IEnumerable<IMenuItem> menuItemsList)
        {
            var stackItemsToCustomize = new List<StackMenuItem>();
            foreach (var menuItem in menuItemsList)
            {
                if (menuItem.GetType() == typeof(StackMenuItem))
                {
                    var menuItemToStack = menuItem as StackMenuItem;
                    if (menuItemToStack.UseMenuItemLargeImage == null && menuItemToStack.ShowMenuItemTitle == null)
                        continue;

                    stackItemsToCustomize.Add(menuItemToStack);
                }
            }

            return stackItemsToCustomize;
        }

        private List<SplitMenuItem> GetSplitItemsListToCustomize(IEnumerable<IMenuItem> menuItemsList)
        {
            var splitItemsToCustomize = new List<SplitMenuItem>();
            foreach (var menuItem in menuItemsList)
            {
                if (menuItem.GetType() == typeof(SplitMenuItem))
                {
                    var splitItem = menuItem as SplitMenuItem;

                    if (splitItem.IsSynchronizedWithCurrentItem == false)
                        splitItemsToCustomize.Add(splitItem);
                }
            }

            return splitItemsToCustomize;
        }

        private void CustomizeStackMenuItemsList(string tabName, string panelName, List<StackMenuItem> stackItemsList)
        {
            if (stackItemsList.Any())
            {
                foreach (var stackItem in stackItemsList)
                {
                    if (!string.IsNullOrEmpty(stackItem.Item1) && !string.IsNullOrEmpty(stackItem.Item2) && 
                        string.IsNullOrEmpty(stackItem.Item3))
                    {
                        CustomizeStackMenuItem(tabName, panelName, stackItem.Item1, stackItem.ShowMenuItemTitle, stackItem.IsSplitItem1, stackItem.UseMenuItemLargeImage);
                        CustomizeStackMenuItem(tabName, panelName, stackItem.Item2, stackItem.ShowMenuItemTitle, stackItem.IsSplitItem2, stackItem.UseMenuItemLargeImage);
                    }

                    if (!string.IsNullOrEmpty(stackItem.Item1) && !string.IsNullOrEmpty(stackItem.Item2) && !string.IsNullOrEmpty(stackItem.Item3))
                    {
                        CustomizeStackMenuItem(tabName, panelName, stackItem.Item1, stackItem.ShowMenuItemTitle, stackItem.IsSplitItem1);
                        CustomizeStackMenuItem(tabName, panelName, stackItem.Item2, stackItem.ShowMenuItemTitle, stackItem.IsSplitItem2);
                        CustomizeStackMenuItem(tabName, panelName, stackItem.Item3, stackItem.ShowMenuItemTitle, stackItem.IsSplitItem3);
                    }
                }
            }
        }

        private void CustomizeSplitMenuItemsList(string tabName, string panelName, List<SplitMenuItem> splitItemList)
        {
            if (splitItemList.Any())
            {
                foreach (var splitItem in splitItemList)
                {
                    CustomizeSplitMenuItem(tabName, panelName, splitItem.Name);
                }
            }
        }

        /// <summary>
        /// Method provides:
        /// 1. changing the size of the button
        /// 2. change the visibility of the signature
        /// </summary>
        /// <param name="tabName">name of ribbon tab</param>
        /// <param name="panelName">name of ribbon tab panel</param>
        /// <param name="itemName">name of ribbon item</param>
        /// <param name="showMenuItemTitle">show item title flag</param>
        /// <param name="isSplitButton">is split button flag</param>
        /// <param name="useMenuItemLargeImage">use large image flag</param>
        public void CustomizeStackMenuItem(string tabName, string panelName, string itemName, bool? showMenuItemTitle = null, bool? isSplitButton = null, bool? useMenuItemLargeImage = null)
        {
            var ribbonItem = GetRibbonItem(tabName, panelName, itemName, MenuItemType.Stack);
            if (ribbonItem == null)
                return;

            ribbonItem.Size = useMenuItemLargeImage ?? false ? RibbonItemSize.Large : ribbonItem.Size;
            ribbonItem.ShowText = showMenuItemTitle ?? true;
        }

        /// <summary>
        /// Method provides:
        /// 1. Disabling Synchronization with the ribbon button names
        /// 2. Deletion of the topmost object in the dropdown list
        /// </summary>
        /// <param name="tabName">name of ribbon tab</param>
        /// <param name="panelName">name of ribbon tab panel</param>
        /// <param name="itemName">name of ribbon item</param>
        public void CustomizeSplitMenuItem(string tabName, string panelName, string itemName)
        {
            var ribbonItem = GetRibbonItem(tabName, panelName, itemName, MenuItemType.Split);
            if (ribbonItem == null)
                return;

            ((ribbonItem as RibbonSplitButton) as RibbonListButton).IsSynchronizedWithCurrentItem = false;

            var firstItemOfSubmenu = ((ribbonItem as RibbonSplitButton) as RibbonListButton)?.Items[0];
            if (firstItemOfSubmenu != null)
                ((ribbonItem as RibbonSplitButton) as RibbonListButton)?.Items?.Remove(firstItemOfSubmenu);
        }

        /// <summary>
        /// The method provides customization of the visibility of buttons supplied to the RIBBON,
        /// with the reception of additional menu buttons through it.
        /// </summary>
        /// <param name="tabName">Name of ribbon tab</param>
        /// <param name="panelName">Name of ribbon tab panel</param>
        /// <param name="itemName">Name of ribbon item</param>
        /// <param name="isVisible">Visibility of item; if null, the current visibility is inverted</param>
        public void CustomizeMenuItemVisibility(string tabName, string panelName, string itemName, bool? isVisible)
        {
            RibbonPanel ribbonPanel = null;
            ribbonPanel = GetRibbonPanel(tabName, panelName, itemName);

            if (ribbonPanel == null)
                return;

            ChangeItemVisibility(ribbonPanel, itemName, isVisible);
        }

        /// <summary>
        /// The method provides the acquisition of a single ribbon (found) item.
        /// </summary>
        /// <param name="tabName">Name of ribbon tab</param>
        /// <param name="panelName">Name of ribbon tab panel</param>
        /// <param name="itemName">Name of ribbon item</param>
        /// <param name="menuItemType">Type of menu</param>
        private RibbonItem GetRibbonItem(string tabName, string panelName, string itemName, MenuItemType menuItemType)
        {
            RibbonItem ribbonItem = null;
            RibbonPanel ribbonPanel = null;

            ribbonPanel = GetRibbonPanel(tabName, panelName, itemName);
            if (ribbonPanel == null)
                return ribbonItem;

            if (menuItemType == MenuItemType.Stack)
            {
                ribbonItem = FindMenuItemInRibbonRowPanel(ribbonPanel, itemName);
            }
            else if (menuItemType == MenuItemType.Split)
            {
                ribbonItem = FindRibbonSplitButton(ribbonPanel, itemName);
            }

            return ribbonItem;
        }

        private void GetTopLevelMenuItem(string tabName, string panelName, string itemName)
        {

        }

        /// <summary>
        /// Checks if the ribbon tab exists in the ribbon.
        /// </summary>
        /// <param name="ribbon">Revit ribbon</param>
        /// <param name="tabName">Name of ribbon tab</param>
        /// <returns>Returns the Revit ribbon tab if found, otherwise returns null</returns>
        private RibbonTab GetRibbonTab(RibbonControl ribbon, string tabName)
        {
            foreach (var ribbonItem in ribbon.Tabs)
            {
                if (ribbonItem.Id == tabName)
                {
                    return ribbonItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks if a panel with the specified name exists in the tab.
        /// </summary>
        /// <param name="ribbonTab">Revit ribbon tab</param>
        /// <param name="panelName">Name of ribbon panel</param>
        /// <returns>Returns the panel, if it exists; otherwise returns null</returns>
        private RibbonPanel GetRibbonPanel(RibbonTab ribbonTab, string panelName)
        {
            foreach (var ribbonPanel in ribbonTab.Panels)
            {
                if (ribbonPanel.Source.Id.EndsWith("%" + panelName))
                {
                    return ribbonPanel;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks if a panel with the specified name exists in the specified ribbon tab.
        /// </summary>
        /// <param name="tabName">Name of ribbon tab</param>
        /// <param name="panelName">Name of ribbon</param>
        /// <param name="itemName">Name of ribbon item</param>
        private RibbonPanel GetRibbonPanel(string tabName, string panelName, string itemName)
        {
            var ribbon = ComponentManager.Ribbon;
            RibbonPanel ribbonPanel = null;
            RibbonTab ribbonTab;

            ribbonTab = GetRibbonTab(ribbon, tabName);
            if (ribbonTab == null)
                return ribbonPanel;

            ribbonPanel = null;
            ribbonPanel = GetRibbonPanel(ribbonTab, panelName);

            return ribbonPanel;
        }


        /// <summary>
        /// The method provides receiving the found item (button) in the RibbonRowPanel.
        /// </summary>
        /// <param name="ribbonPanel">Revit ribbon panel</param>
        /// <param name="itemName">Name of ribbon item</param>
        private RibbonItem FindMenuItemInRibbonRowPanel(RibbonPanel ribbonPanel, string itemName)
        {
            foreach (var item in ribbonPanel.Source.Items)
            {
                if (item.GetType() == typeof(RibbonRowPanel))
                {
                    foreach (var child in (item as RibbonRowPanel).Items)
                    {
                        if (child.Id.EndsWith("%" + itemName))
                        {
                            return child;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The method provides by name the return of the found split button in the RibbonSplitButton.
        /// </summary>
        /// <param name="ribbonPanel">Revit ribbon panel</param>
        /// <param name="itemName">Name of ribbon item</param>
        private RibbonItem FindRibbonSplitButton(RibbonPanel ribbonPanel, string itemName)
        {
            foreach (var item in ribbonPanel.Source.Items)
            {
                if (item.GetType() == typeof(RibbonSplitButton))
                {
                    if (item.Id.EndsWith("%" + itemName))
                        return item;
                }
            }

            return null;
        }

        /// <summary>
        /// The method searches with the specified name while adding the name to the corresponding tags.
        /// </summary>
        /// <param name="topLevelItemsList">A menu collection of type IMenuItem (with or without client-entered names).</param>
        /// <param name="tab">Name of ribbon tab</param>
        /// <param name="panel">Name of ribbon panel</param>
        public void CreateNamesForUnnamedTopLevelMenuItems(IList<IMenuItem> topLevelItemsList, string tab, string panel)
        {
            var ribbon = ComponentManager.Ribbon;
            RibbonTab ribbonTab = null;

            ribbonTab = GetRibbonTab(ribbon, tab);
            if (ribbonTab == null)
                return;
            var ribbonTabPanel = GetRibbonPanel(ribbonTab, panel);

            if (ribbonTabPanel == null || ribbonTabPanel.Source.Items.Count()  != topLevelItemsList.Count)
                return;

            var itemNumber = 0;

            foreach (RibbonItem item in ribbonTabPanel.Source.Items)
            {
                if (string.IsNullOrEmpty(item.Id) && IsMatchConditionsForCreateName(item, topLevelItemsList[itemNumber]))
                {
                    item.Id = "%" + topLevelItemsList[itemNumber].Name;
                }

                itemNumber++;
            }
        }

        /// <summary>
        /// Method checks RibbonItem and IMenuItem match conditions for create name additions.
        /// </summary>
        /// <param name="item">Instance of type RibbonItem</param>
        /// <param name="menuItem">Instance of type IMenuItem</param>
        /// <returns>true - if the conditions are met, false - otherwise</returns>
        private bool IsMatchConditionsForCreateName(RibbonItem item, IMenuItem menuItem)
        {
            if (item.GetType() == typeof(RibbonRowPanel) && menuItem.GetType() == typeof(StackMenuItem))
                return true;

            if (item.GetType() == typeof(RibbonSeparator) && menuItem.GetType() == typeof(SeparatorMenuItem))
                return true;

            return false;
        }

        /// <summary>
        /// Visibility change method on RIBBON UI
        /// </summary>
        /// <param name="ribbonPanel">Revit ribbon panel</param>
        /// <param name="itemName">Name of ribbon item</param>
        /// <param name="isVisible">Visibility of item(true - IsVisible, false - !IsVisible), if not entered, then inverts the value</param>
        private void ChangeItemVisibility(RibbonPanel ribbonPanel, string itemName, bool? isVisible)
        {
            foreach (var item in ribbonPanel.Source.Items)
            {
                if (item.Id.EndsWith("%" + itemName))
                {
                    if (isVisible != null)
                    {
                        item.IsVisible = (bool)isVisible;
                        return;
                    }

                    item.IsVisible = !item.IsVisible;
                    return;
                }
            }
        }
    }
}
