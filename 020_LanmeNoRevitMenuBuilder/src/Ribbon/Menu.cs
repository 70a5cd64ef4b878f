using System;
using System.Collections.Generic;
using Autodesk.Windows;

namespace LanmeNo.Revit.MenuBuilder.Ribbon
{
    public class Menu
    {
        private MenuBuilder _menuBuilder;

        public Menu(MenuBuilder menuBuilder)
        {
            _menuBuilder = menuBuilder;
        }

        /// <summary>
        /// Method for creating an item of type PushMenuItem, version without adding name, title to a command class.
        /// </summary>
        /// <typeparam name="T">Command class type.</typeparam>
        /// <returns>When can't create command returns null.</returns>
        public IMenuItem CreatePushItem<T>()
        {
            var pushMenuItem = new PushMenuItem()
            {
                ClassType = typeof(T)
            };

            return GetPushItem(pushMenuItem);
        }

        /// <summary>
        /// Method for creating an item of type PushMenuItem
        /// </summary>
        /// <typeparam name="T">Command class type</typeparam>
        /// <param name="name">The name of the command class</param>
        /// <param name="title">Command title</param>
        /// <returns>When can't create command returns null</returns>
        public IMenuItem CreatePushItem<T>(string name, string title = null)
        {
            var pushMenuItem = new PushMenuItem()
            {
                ClassType = typeof(T),
                Name = name,
                Title = title
            };

            return GetPushItem(pushMenuItem);
        }

        /// <summary>
        /// Method for creating an item of type PushMenuItem
        /// </summary>
        /// <typeparam name="T">Command class type</typeparam>
        /// <param name="title">Command title</param>
        /// <returns>When can't create command returns null</returns>
        public IMenuItem CreatePushItemWithTitle<T>(string title)
        {
            var pushMenuItem = new PushMenuItem()
            {
                ClassType = typeof(T),
                Title = title,
            };

            return GetPushItem(pushMenuItem);
        }

        /// <summary>
        /// Method for creating an item of type PushMenuItem
        /// </summary>
        /// <param name="pushitem">Instance of type PushMenuItem</param>
        /// <returns>When can't create command returns null</returns>
        public IMenuItem CreatePushItem(PushMenuItem pushitem)
        {
            return GetPushItem(pushitem);
        }

        /// <summary>
        /// Method for creating an item of type PushMenuItem (if element is unnamed).
        /// </summary>
        /// <param name="command">Command</param>
        /// <returns>Push, type menu item</returns>
        public IMenuItem CreatePushItem(Command command)
        {
            return CreateMenuItem(command, new PushMenuItem());
        }

        /// <summary>
        /// Method for creating an item of type PulldownMenuItem (if element is unnamed).
        /// </summary>
        /// <param name="command">Command</param>
        /// <returns>Pulldown, type menu item</returns>
        public IMenuItem CreatePullDownItem(Command command, bool? useSmallImagesForPulldownChildItems = null)
        {
            return CreateMenuItem(command, new PulldownMenuItem() { UseSmallImagesForChildItems = useSmallImagesForPulldownChildItems });
        }

        /// <summary>
        /// Method for creating an item of type PulldownMenuItem
        /// </summary>
        /// <param name="name">Name of pulldown item</param>
        /// <param name="title">Title of pulldown item</param>
        /// <param name="items">Collection of child items</param>
        /// <param name="useSmallImagesForPulldownChildItems">Small image flag</param>
        /// <returns>Pulldown type menu item</returns>
        public IMenuItem CreatePullDownItem(string name, string title, IList<IMenuItem> items, bool? useSmallImagesForPulldownChildItems = null)
        {
            var pulldown =  new PulldownMenuItem()
            {
                Name = name,
                Title = title,
                Items = items,
                UseSmallImagesForChildItems = useSmallImagesForPulldownChildItems
            };

            return GetPullDownItem(pulldown);
        }


        /// <summary>
        /// Method for restoring menu item.
        /// </summary>
        /// <param name="command">Command class of item.</param>
        /// <param name="menuItem">Instance of type IMenuItem.</param>
        /// <returns>Restored instance of type PushMenuItem of PulldownMenuItem.</returns>
        private IMenuItem CreateMenuItem(Command command, IMenuItem menuItem)
        {
            var menuItemType = _menuBuilder.GetMenuItemType(menuItem);
            menuItem.Name = command.Name;
            menuItem.Title = command.Text;

            if (menuItemType == MenuItemType.Push)
            {
                (menuItem as PushMenuItem).ClassName = command.ClassName;
                (menuItem as PushMenuItem).LongDescription = command.LongDescription;
                (menuItem as PushMenuItem).ToolTipImage = command.ToolTipImage;
                (menuItem as PushMenuItem).SmallImage = command.SmallImage;
                (menuItem as PushMenuItem).LargeImage = command.LargeImage;
                (menuItem as PushMenuItem).ToolTip = command.ToolTip;
                (menuItem as PushMenuItem).LongDescription = command.LongDescription;
                return menuItem as PushMenuItem;
            }
            else if (menuItemType == MenuItemType.Pull)
            {
                (menuItem as PulldownMenuItem).LongDescription = command.LongDescription;
                (menuItem as PulldownMenuItem).ToolTipImage = command.ToolTipImage;
                (menuItem as PulldownMenuItem).SmallImage = command.SmallImage;
                (menuItem as PulldownMenuItem).LargeImage = command.LargeImage;
                (menuItem as PulldownMenuItem).ToolTip = command.ToolTip;
                (menuItem as PulldownMenuItem).LongDescription = command.LongDescription;
                return menuItem as PulldownMenuItem;
            }

            return menuItem;
        }

        /// <summary>
        /// Method (Separator) with provision of getting dash.
        /// </summary>
        /// <param name="name">Name of separator</param>
        /// <returns>Type separator menu item</returns>
        public IMenuItem CreateSeparator(string name = null)
        {
            var itemName = string.IsNullOrEmpty(name) ? Guid.NewGuid().ToString() : name;
            return CreateSeparator(new SeparatorMenuItem() { Name = itemName });
        }

        /// <summary>
        /// Method for restoring an instance of a Separator.
        /// </summary>
        /// <param name="menuItem">Instance of type IMenuItem (SeparatorMenuItem)</param>
        /// <returns>Restored instance of type SeparatorMenuItem</returns>
        public IMenuItem CreateSeparator(IMenuItem menuItem)
        {
            var itemName = string.IsNullOrEmpty(menuItem.Name) ? Guid.NewGuid().ToString() : menuItem.Name;

            return new SeparatorMenuItem()
            {
                Name = itemName,
                Parent = menuItem.Parent
            };
        }

        public IMenuItem CreateSplitMenuItem(IMenuItem menuItem)
        {
            var splitMenuItem = menuItem as SplitMenuItem;
            var result = new SplitMenuItem();

            result.Items = new List<IMenuItem>();
            result.IsVisible = menuItem.IsVisible;

            if (string.IsNullOrEmpty(splitMenuItem.Name))
            {
                return result;
            }

            result.Name = splitMenuItem.Name;
            result.Title = splitMenuItem.Title;
            result.IsSynchronizedWithCurrentItem = splitMenuItem.IsSynchronizedWithCurrentItem;

            if (splitMenuItem.Items != null)
            {
                foreach (var item in splitMenuItem.Items)
                {
                    var type = _menuBuilder.GetMenuItemType(item);
                    if (type == MenuItemType.Push)
                    {
                        result.Items.Add(item);
                    }
                    else if (type == MenuItemType.Separator)
                    {
                        result.Items.Add(CreateSeparator(item));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Method for restoring an instance of a StackMenuItem.
        /// </summary>
        /// <param name="menuItem">Instance of type IMenuItem(StackMenuItem).</param>
        /// <returns>Restored instance of type StackMenuItem.</returns>
        public IMenuItem CreateStackMenuItem(IMenuItem menuItem)
        {
            var stackMenuItem = menuItem as StackMenuItem;
            var typeMenuItem = string.Empty;

            if (string.IsNullOrEmpty(stackMenuItem.Name))
            {
                return null;
            }

            var count = 0;

            var result = new StackMenuItem();
            result.Items = new List<IMenuItem>();
            result.Name = stackMenuItem.Name;

            result.UseMenuItemLargeImage = stackMenuItem.UseMenuItemLargeImage;
            result.ShowMenuItemTitle = stackMenuItem.ShowMenuItemTitle;

            if (stackMenuItem.Items != null)
            {
                foreach (var item in stackMenuItem.Items)
                {
                    var type = _menuBuilder.GetMenuItemType(item);
                    if (type == MenuItemType.Pull)
                    {
                        var pulldown = GetPullDownItem(item);
                        typeMenuItem = pulldown.Name;
                        result.Items.Add(pulldown);
                    }
                    else if (type == MenuItemType.Push)
                    {
                        typeMenuItem = item.Name;
                        result.Items.Add(item);
                    }
                    else if (type == MenuItemType.Separator)
                    {
                        result.Items.Add(CreateSeparator(item));
                    }

                    count++;

                    result.Item1 = (count == 1) ? typeMenuItem : result.Item1;
                    result.Item2 = (count == 2) ? typeMenuItem : result.Item2;
                    result.Item3 = (count == 3) ? typeMenuItem : result.Item3;

                    type = _menuBuilder.GetMenuItemType(item);

                    if (type == MenuItemType.Pull)
                    {
                        result.IsSplitItem1 = (count == 1) ? (item as PulldownMenuItem).IsSplitButton : result.IsSplitItem1;
                        result.IsSplitItem2 = (count == 2) ? (item as PulldownMenuItem).IsSplitButton : result.IsSplitItem2;
                        result.IsSplitItem3 = (count == 3) ? (item as PulldownMenuItem).IsSplitButton : result.IsSplitItem3;
                    }

                    typeMenuItem = string.Empty;
                }
            }

            if (result.UseMenuItemLargeImage == true)
            {
                return result;
            }

            foreach (var item in result.Items)
            {
                item.LargeImage = null;
            }

            return result;
        }

        /// <summary>
        /// Method for restoring an instance of a PulldownMenuItem.
        /// </summary>
        /// <param name="menuItem">Instance of type IMenuItem (PulldownMenuItem).</param>
        /// <returns>Restored instance of type PulldownMenuItem.</returns>
        public IMenuItem GetPullDownItem(IMenuItem menuItem)
        {
            var pulldownItem = menuItem as PulldownMenuItem;

            if (string.IsNullOrEmpty(pulldownItem.Name))
            {
                return null;
            }

            var result = new PulldownMenuItem();
            result.Items = new List<IMenuItem>();

            result.UseSmallImagesForChildItems = pulldownItem.UseSmallImagesForChildItems;

            result.Name = pulldownItem.Name;
            result.SmallImage = (pulldownItem.SmallImage != null) ? pulldownItem.SmallImage : _menuBuilder.GetLocalizedBitmap(result.Name + "16");
            result.LargeImage = (pulldownItem.LargeImage != null) ? pulldownItem.LargeImage : _menuBuilder.GetLocalizedBitmap(result.Name + "32");
            if (!string.IsNullOrEmpty(pulldownItem.Title))
            {
                result.Title = pulldownItem.Title;
            }
            else if (!string.IsNullOrEmpty(pulldownItem.Name))
            {
                result.Title = GetTitle(result.Name);
            }
            else
            {
                result.Title = ".";
            }

            result.ToolTip = GetTooltip(result, pulldownItem);
            result.LongDescription = GetLongDescription(result, pulldownItem);

            if (pulldownItem.Items != null)
            {
                foreach (var item in pulldownItem.Items)
                {
                    item.Parent = pulldownItem.Name;
                    var type = _menuBuilder.GetMenuItemType(item);
                    if (type == MenuItemType.Push)
                    {
                        if (result.UseSmallImagesForChildItems == true)
                        {
                            item.LargeImage = item.SmallImage;
                        }
                        result.Items.Add(item);
                    }
                    else if (type == MenuItemType.Separator)
                    {
                        result.Items.Add(CreateSeparator(item));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Method for restoring an instance of a PushMenuItem.
        /// </summary>
        /// <param name="menuItem">Instance of type IMenuItem(PushMenuItem).</param>
        /// <returns>Restored instance of type (PushMenuItem).</returns>
        private IMenuItem GetPushItem(IMenuItem menuItem)
        {
            var pushMenuItem = menuItem as PushMenuItem;

            var isItemNameEnteredManualy = !string.IsNullOrEmpty(pushMenuItem.Name);
            if (string.IsNullOrEmpty(pushMenuItem.Name) && pushMenuItem.ClassType == null)
            {
                return null;
            }

            var result = new PushMenuItem();

            result.Name = string.IsNullOrEmpty(pushMenuItem.Name) ? pushMenuItem.ClassType.Name : pushMenuItem.Name;
            result.Title = string.IsNullOrEmpty(pushMenuItem.Title) ? pushMenuItem.Title : pushMenuItem.Title;
            result.SmallImage = (pushMenuItem.SmallImage != null) ? pushMenuItem.SmallImage : _menuBuilder.GetLocalizedBitmap(result.Name + "16");
            result.LargeImage = (pushMenuItem.LargeImage != null) ? pushMenuItem.LargeImage : _menuBuilder.GetLocalizedBitmap(result.Name + "32");

            if (isItemNameEnteredManualy && result.SmallImage == null && pushMenuItem.ClassType != null)
            {
                var pushCommandClassName = pushMenuItem.ClassType.Name;
                result.SmallImage = _menuBuilder.GetLocalizedBitmap(pushCommandClassName + "16");
            }

            if (isItemNameEnteredManualy && result.LargeImage == null && pushMenuItem.ClassType != null)
            {
                var pushCommandClassName = pushMenuItem.ClassType.Name;
                result.LargeImage = _menuBuilder.GetLocalizedBitmap(pushCommandClassName + "32");
            }

            result.ToolTip = GetTooltip(result, isItemNameEnteredManualy, pushMenuItem);
            result.LongDescription = GetLongDescription(result, isItemNameEnteredManualy, pushMenuItem);

            result.Title = string.IsNullOrEmpty(pushMenuItem.Title) ? GetTitle(result.Name) : pushMenuItem.Title;
            if (result.Title.Contains("$") & isItemNameEnteredManualy && pushMenuItem.ClassType != null)
            {
                var pushCommandClassName = pushMenuItem.ClassType.Name;
                result.Title = _menuBuilder.GetLocalizedString(pushCommandClassName);
            }

            if (!string.IsNullOrEmpty(pushMenuItem.ClassName))
            {
                result.ClassName = pushMenuItem.ClassName;
            }
            else if (pushMenuItem.ClassType != null)
            {
                result.ClassName = pushMenuItem.ClassType.FullName;
            }
            else
            {
                result.ClassName = "NoCommandAssigned";
            }

            return result;
        }

        /// <summary>
        /// Method for obtaining a tooltip of type PushMenuItem.
        /// </summary>
        /// <param name="result">Instance of type PushMenuItem.</param>
        /// <param name="isItemNameEnteredManualy">Flag isUserEnteredName.</param>
        /// <param name="pushMenuItem">Instance of type PushMenuItem.</param>
        /// <returns>Tooltip for current instance of type PushMenuItem.</returns>
        private string GetTooltip(PushMenuItem result, bool isItemNameEnteredManualy, PushMenuItem pushMenuItem)
        {
            var resultTooltip = _menuBuilder.GetLocalizedString(result.Name + "Tooltip");

            if (resultTooltip.Contains("$") & isItemNameEnteredManualy && pushMenuItem.ClassType != null)
            {
                var pushCommandClassName = pushMenuItem.ClassType.Name;
                resultTooltip = _menuBuilder.GetLocalizedString(pushCommandClassName + "Tooltip");
            }

            if (resultTooltip.Contains("$"))
            {
                resultTooltip = string.Empty;
            }

            return resultTooltip;
        }

        /// <summary>
        /// Method for obtaining a detailed explanation about the text of type PushMenuItem.
        /// </summary>
        /// <param name="result">Instance of type PushMenuItem.</param>
        /// <param name="isItemNameEnteredManualy">Flag isUserEnteredName.</param>
        /// <param name="pushMenuItem">Instance of type PushMenuItem.</param>
        /// <returns>Long description for current instance of type PushMenuItem.</returns>
        private string GetLongDescription(PushMenuItem result, bool isItemNameEnteredManualy, PushMenuItem pushMenuItem)
        {
            var resultLongDescription = _menuBuilder.GetLocalizedString(result.Name + "TooltipLong");

            if (resultLongDescription.Contains("$") & isItemNameEnteredManualy && pushMenuItem.ClassType != null)
            {
                var pushCommandClassName = pushMenuItem.ClassType.Name;
                resultLongDescription = _menuBuilder.GetLocalizedString(pushCommandClassName + "TooltipLong");
            }

            if (resultLongDescription.Contains("$"))
            {
                resultLongDescription = string.Empty;
            }

            return resultLongDescription;
        }

        /// <summary>
        /// Method for obtaining a tooltip of type PulldownMenuItem.
        /// </summary>
        /// <param name="result">Instance of type PulldownMenuItem.</param>
        /// <param name="pushMenuItem">Instance of type PulldownMenuItem.</param>
        /// <returns>Tooltip for current instance of type PulldownMenuItem.</returns>
        private string GetTooltip(PulldownMenuItem result, PulldownMenuItem pushMenuItem)
        {
            var resultTooltip = _menuBuilder.GetLocalizedString(result.Name + "Tooltip");

            if (resultTooltip.Contains("$"))
            {
                resultTooltip = string.Empty;
            }

            return resultTooltip;
        }

        /// <summary>
        /// Method for obtaining a detailed explanation about the text of type PulldownMenuItem.
        /// </summary>   
        /// <param name="result">Instance of type PulldownMenuItem.</param>
        /// <param name="pushMenuItem">Instance of type PulldownMenuItem.</param>
        /// <returns>Long description for current instance of type PulldownMenuItem.</returns>
        private string GetLongDescription(PulldownMenuItem result, PulldownMenuItem pushMenuItem)
        {
            var resultLongDescription = _menuBuilder.GetLocalizedString(result.Name + "TooltipLong");

            if (resultLongDescription.Contains("$"))
            {
                resultLongDescription = string.Empty;
            }

            return resultLongDescription;
        }

        /// <summary>
        /// Method for obtaining a title of type PulldownMenuItem and PushMenuItem.
        /// </summary>
        /// <param name="name">Name of item.</param>
        /// <returns>Title for current instances.</returns>
        private string GetTitle(string name)
        {
            var resultTitle = _menuBuilder.GetLocalizedString(name + "Ribbon");
            if (resultTitle.Contains("$"))
            {
                resultTitle = _menuBuilder.GetLocalizedString(name);
            }

            return resultTitle;
        }
    }
}
