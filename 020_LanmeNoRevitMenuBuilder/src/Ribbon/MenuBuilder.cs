/*
 * Collects menu entries in memory and turns them into buttons on a Revit ribbon panel. AddMenuItem
 * records each entry with its children and grandchildren in MenuItemsList, and records the entry
 * itself in MenuItemsTopLevelList. BuildMenu creates the tab and panel. It then drops panel
 * entries and the members of stacks and split buttons, because their owners build them, and
 * dispatches each remaining entry by its runtime type name to a Make method. Every button data
 * gets a URL help link from the constructor's delegate. Each System.Drawing bitmap is converted to
 * a frozen WPF image. MenuItemsList is emptied after building, so entries must be added again
 * before another BuildMenu call.
 */
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LanmeNo.Revit.MenuBuilder.Ribbon
{
    /// <summary>
    /// GetMenuItemType returns Pull, Push, Stack or Separator; a SplitMenuItem or any other type
    /// yields null.
    /// </summary>
    public enum MenuItemType
    {
        Push,
        Pull,
        Split,
        Stack,
        Separator
    }

    public class MenuBuilder
    {
        /// <summary>
        /// Set only by the second constructor; used to create the tab and the panels.
        /// </summary>
        UIControlledApplication _application;
        /// <summary>
        /// Passed with each push item's ClassName to PushButtonData, the assembly path and class
        /// pair that Revit binds the command to.
        /// </summary>
        string _assembly;

        /// <summary>
        /// Flat list of every added entry and its descendants two levels deep. Name lookups take
        /// the first match, so a duplicate name resolves to the earliest entry added.
        /// </summary>
        public IList<IMenuItem> MenuItemsList { get; set; } = new List<IMenuItem>();
        /// <summary>
        /// Only entries passed directly to AddMenuItem; BuildMenu hands this list to CustomMenu and
        /// does not clear it.
        /// </summary>
        public IList<IMenuItem> MenuItemsTopLevelList { get; set; } = new List<IMenuItem>();

        /// <summary>
        /// private fields for lanugage keys, bitmaps and eheplLinks
        /// </summary>
        private Func<string, string> _getLocalizedString;
        private Func<string, Bitmap> _getLocalizedBitmap;
        /// <summary>
        /// Takes no key, so the same help link goes on every button.
        /// </summary>
        private Func<string> _getLocalizedEHeplLink;

        /// <summary>
        /// Leaves the application, the assembly and the delegates null, so the Get methods return
        /// empty values.
        /// </summary>
        public MenuBuilder() { }

        /// <summary>
        /// Any delegate may be null; the matching Get method then returns an empty string or null.
        /// </summary>
        public MenuBuilder(
            UIControlledApplication application,
            string assembly,
            Func<string, string> getLocalizedString,
            Func<string, Bitmap> getLocalizedBitmap,
            Func<string> getLocalizedEHeplLink)
        {
            _application = application;
            _assembly = assembly;

            _getLocalizedString = getLocalizedString;
            _getLocalizedBitmap = getLocalizedBitmap;
            _getLocalizedEHeplLink = getLocalizedEHeplLink;
        }

        /// <summary>
        /// Method to get the keyList item's text via delegate and a key passed into constructor
        /// </summary>
        public string GetLocalizedString(string key)
        {
            if (_getLocalizedString != null)
            {
                return _getLocalizedString(key);
            }

            // Without a delegate the result is an empty string, not the key.
            return string.Empty;
        }

        /// <summary>
        /// Method to get the keyList item's bitmap via delegate and a key passed into constructor
        /// </summary>
        public Bitmap GetLocalizedBitmap(string key)
        {
            if (_getLocalizedBitmap != null)
            {
                return _getLocalizedBitmap(key);
            }
            return null;
        }

        /// <summary>
        /// Method to get the keyList item's eHelp link via delegate and a key passed into constructor
        /// </summary>
        public string GetLocalizedEHeplLink()
        {
            if (_getLocalizedEHeplLink != null)
            {
                return _getLocalizedEHeplLink();
            }
            return string.Empty;
        }

        /// <summary>
        /// Order matters: the tab must exist before the panel, and a pulldown must be on the panel
        /// before child entries that name it as Parent. AddMenuItem keeps that order by adding a
        /// parent before its children.
        /// </summary>
        public void BuildMenu(string tabName, string panelName)
        {
            // Any exception from creating the tab is swallowed, so a tab that already exists
            // (Revit throws then) is reused for another panel.
            try
            {
                _application.CreateRibbonTab(tabName);
            }
            catch { }
            // create panel
            RibbonPanel ribbonPanel = _application.CreateRibbonPanel(tabName, panelName);

            //cache all items excepts ribbons items and unnecessary items
            var buttons = ExcludingUnnecessaryMenuItems(MenuItemsList);

            // loof thru all existing items
            ProcessBuildingMenu(buttons, ribbonPanel);

            //Custom menu
            CustomMenu customMenu = new CustomMenu();
            // buttons is a deferred LINQ query over MenuItemsList, re-evaluated on each
            // enumeration; MenuItemsList is replaced only after both CustomMenu calls.
            customMenu.CustomizeMenu(tabName, panelName, buttons);
            new CustomMenu().CreateNamesForUnnamedTopLevelMenuItems(MenuItemsTopLevelList, tabName, panelName);

            //Clean up all items
            MenuItemsList = new List<IMenuItem>();
        }

        private IList<RibbonMenuItem> RibbonMenuItemsList { get; set; }
        private IList<PulldownMenuItem> PulldownMenuItemsList { get; set; }

        /// <summary>
        /// Removes panel entries first, then stack members, then split members. Each later step
        /// works on the result of the one before.
        /// </summary>
        private IEnumerable<IMenuItem> ExcludingUnnecessaryMenuItems(IList<IMenuItem> fullMenuItemsList)
        {
            // fetch out ribbons
            var nonRibonItems = ExcludeRibonItemsFromMenuItemsList(fullMenuItemsList);

            //exclude stack items (fetch them separately)
            var menuItemsOnlyList = ExcludeStackItemsFromMenuItemsList(nonRibonItems);

            //exclude split items (fetch them separately)
            return ExcludeSplitItemsFromMenuItemsList(menuItemsOnlyList);
        }

        /// <summary>
        /// Matches on the full type name, so any type whose name contains RibbonMenuItem is
        /// dropped; such entries carry only tab and panel names.
        /// </summary>
        private IEnumerable<IMenuItem> ExcludeRibonItemsFromMenuItemsList(IList<IMenuItem> menuItemsList)
        {
            return menuItemsList.Where(x => !x.GetType().ToString().Contains("RibbonMenuItem"));
        }

        private IEnumerable<IMenuItem> ExcludeStackItemsFromMenuItemsList(IEnumerable<IMenuItem> menuItemsList)
        {
            var stackItems = GetStackMenuItemsList(menuItemsList);
            // Except compares by reference, since the item classes override no equality. It also
            // removes repeats of the same instance from the result.
            return menuItemsList.Except(stackItems);
        }

        /// <summary>
        /// Split children are built inside MakeSplitButton, so they must not also become panel
        /// buttons.
        /// </summary>
        private IEnumerable<IMenuItem> ExcludeSplitItemsFromMenuItemsList(IEnumerable<IMenuItem> menuItemsList)
        {
            var splitListItems = GetSplitMenuListItems(menuItemsList);
            return menuItemsList.Except(splitListItems);
        }

        /// <summary>
        /// Dispatches on substrings of the full type name, for example
        /// "LanmeNo.Revit.MenuBuilder.Ribbon.PushMenuItem" contains "PushMenuItem". Entries that
        /// match none of the five names are skipped without error.
        /// </summary>
        private void ProcessBuildingMenu(IEnumerable<IMenuItem> menuItemsList, RibbonPanel ribbonPanel)
        {
            if (menuItemsList.Any())
            {
                foreach (IMenuItem menuItem in menuItemsList)
                {
                    if (menuItem.GetType().ToString().Contains("PulldownMenuItem"))
                    {
                        MakePullDownButton(menuItem, ribbonPanel);
                    }
                    else if (menuItem.GetType().ToString().Contains("SplitMenuItem"))
                    {
                        MakeSplitButton(menuItem, ribbonPanel);
                    }
                    else if (menuItem.GetType().ToString().Contains("PushMenuItem"))
                    {
                        MakePushButton(menuItem, ribbonPanel);
                    }
                    else if (menuItem.GetType().ToString().Contains("StackMenuItem"))
                    {
                        MakeStack(menuItem, ribbonPanel);
                    }
                    else if (menuItem.GetType().ToString().Contains("SeparatorMenuItem"))
                    {
                        MakeSeparator(menuItem, ribbonPanel);
                    }
                }
            }
        }

        private RibbonPanel MakeRibbonPanel(IEnumerable<IMenuItem> ribbonsList)
        {
            if (ribbonsList.Any())
            {
                var firstItem = ribbonsList.FirstOrDefault() as RibbonMenuItem;
                return _application.CreateRibbonPanel(firstItem.TabName, firstItem.PanelName);
            }

            return null;
        }

        /// <summary>
        /// Adds the pulldown with its help link and visibility, then sets its images and tooltip on
        /// the created button. Its children are added later, when their own entries are dispatched.
        /// </summary>
        private void MakePullDownButton(IMenuItem menuItem, RibbonPanel ribbonPanel)
        {
            var item = menuItem as PulldownMenuItem;

            var pullDownData = new PulldownButtonData(item.Name, item.Title);
            pullDownData.SetContextualHelp(GetContextualHelp());

            var pullDownButton = ribbonPanel.AddItem(pullDownData) as PulldownButton;

            if (pullDownButton != null)
                pullDownButton.Visible = menuItem.IsVisible;

            GetPulldownButtonBitmapsAndTooptips(item, pullDownButton);
        }

        /// <summary>
        /// Only the direct Items are processed: push children become members with their own images
        /// and tooltips, separators become split separators, and other kinds are ignored.
        /// </summary>
        private void MakeSplitButton(IMenuItem menuItem, RibbonPanel ribbonPanel)
        {
            var item = menuItem as SplitMenuItem;

            var splitButtonData = new SplitButtonData(item.Name, item.Title);
            splitButtonData.SetContextualHelp(GetContextualHelp());

            var splitButton = ribbonPanel.AddItem(splitButtonData) as SplitButton;

            foreach (var childItem in item.Items)
            {
                MenuItemType? childItemType = GetMenuItemType(childItem);
                if (childItemType == MenuItemType.Push)
                {
                    // The data is rebuilt from the first MenuItemsList entry with the child's
                    // name, while the images and text come from the child object itself.
                    var pushButtonData = GetPushButtonData(childItem);
                    pushButtonData.SetContextualHelp(GetContextualHelp());

                    var pushItem = childItem as PushMenuItem;
                    var images = GetRibbonImages(pushItem.SmallImage, pushItem.LargeImage);

                    pushButtonData.Image = images.SmallImageOutput;
                    pushButtonData.LargeImage = images.LargeImageOutput;
                    pushButtonData.ToolTip = pushItem.ToolTip;
                    pushButtonData.LongDescription = pushItem.LongDescription;

                    splitButton.AddPushButton(pushButtonData);
                }
                else if (GetMenuItemType(childItem) == MenuItemType.Separator)
                {
                    splitButton.AddSeparator();
                }
            }
            // Visibility is applied after all members have been added.
            if (splitButton != null)
                splitButton.Visible = menuItem.IsVisible;
        }

        /// <summary>
        /// With an empty Parent the button goes on the panel. Otherwise it goes into the panel item
        /// whose Name equals Parent, which must be a pulldown already added in this pass.
        /// </summary>
        private void MakePushButton(IMenuItem menuItem, RibbonPanel ribbonPanel)
        {
            var item = menuItem as PushMenuItem;
            PushButton pushButton = null;
            var pushData = new PushButtonData(item.Name, item.Title, _assembly, item.ClassName);

            pushData.SetContextualHelp(GetContextualHelp());

            if (string.IsNullOrEmpty(item.Parent))
                pushButton = ribbonPanel.AddItem(pushData) as PushButton;
            else
            {
                var pulldownButton = ribbonPanel.GetItems().
                    FirstOrDefault(x => x.Name == item.Parent) as PulldownButton;

                pushButton = pulldownButton.AddPushButton(pushData);
            }

            if (pushButton != null)
                pushButton.Visible = menuItem.IsVisible;

            GetPushButtonBitmapsAndTooptips(item, pushButton);
        }

        /// <summary>
        /// Revit stacks two or three items. For example, with Item1 "A", Item2 "B" and an empty
        /// Item3, A and B are stacked. If Item3 is "C", the first block builds A and B without
        /// adding them, and the second block stacks all three. If Item1 or Item2 is empty, nothing
        /// is added.
        /// </summary>
        private void MakeStack(IMenuItem menuItem, RibbonPanel ribbonPanel)
        {
            RibbonItemData item1 = null;
            RibbonItemData item2 = null;
            RibbonItemData item3 = null;

            var item = menuItem as StackMenuItem;
            if (!string.IsNullOrEmpty(item.Item1) && !string.IsNullOrEmpty(item.Item2))
            {
                // Looks up the full MenuItemsList, which still holds stack members even though
                // they were filtered out of the dispatch list.
                item1 = GetRibbonItemData(MenuItemsList.FirstOrDefault(x => x.Name == item.Item1));
                item2 = GetRibbonItemData(MenuItemsList.FirstOrDefault(x => x.Name == item.Item2));
                if (string.IsNullOrEmpty(item.Item3))
                    ribbonPanel.AddStackedItems(item1, item2);
            }

            if (!string.IsNullOrEmpty(item.Item1) &&
                !string.IsNullOrEmpty(item.Item2) &&
                !string.IsNullOrEmpty(item.Item3))
            {
                item3 = GetRibbonItemData(MenuItemsList.FirstOrDefault(x => x.Name == item.Item3));
                ribbonPanel.AddStackedItems(item1, item2, item3);
            }
        }

        /// <summary>
        /// Placed on the panel when Parent is empty, otherwise at the end of the pulldown named by
        /// Parent.
        /// </summary>
        private void MakeSeparator(IMenuItem menuItem, RibbonPanel ribbonPanel)
        {
            var item = menuItem as SeparatorMenuItem;
            if (string.IsNullOrEmpty(item.Parent))
            {
                ribbonPanel.AddSeparator();
                return;
            }
            var pulldownButton = ribbonPanel.GetItems().
                FirstOrDefault(x => x.Name == item.Parent) as PulldownButton;
            pulldownButton.AddSeparator();
        }

        public void AddPanel(string panelName, string tabName)
        {
            // The entry only carries tab and panel names; BuildMenu filters it out before
            // dispatch.
            AddMenuItem(new RibbonMenuItem { PanelName = panelName, TabName = tabName });

            TaskDialog alert = new TaskDialog("Hello, Revit!")
            {
                MainInstruction = "Hello, Revit!",
                MainContent =
                "This sample shows how to use a Revit task dialog to communicate with the user." +
                "The command links below open additional task dialogs with more information."
            };

            alert.AddCommandLink(
                TaskDialogCommandLinkId.CommandLink1,
                "View information about the Revit installation");

            alert.AddCommandLink(
                TaskDialogCommandLinkId.CommandLink2,
                "View information about the active document");
        }

        /// <summary>
        /// isVisible, including null, is passed straight to CustomMenu.
        /// </summary>
        public void UpdateMenuItemVisibility(string tabName, string panelName, string itemName, bool? isVisible = null)
        {
            CustomMenu customMenu = new CustomMenu();
            customMenu.CustomizeMenuItemVisibility(tabName, panelName, itemName, isVisible);
        }

        /// <summary>
        /// Call before BuildMenu. The entry goes into both lists, and its descendants go into
        /// MenuItemsList only.
        /// </summary>
        public void AddMenuItem(IMenuItem menuItem)
        {
            MenuItemsList.Add(menuItem);
            MenuItemsTopLevelList.Add(menuItem);
            AddChildMenuItems(menuItem);
        }

        private void AddChildMenuItems(IMenuItem menuItem)
        {
            var menuItemsList = new List<IMenuItem>();
            menuItemsList.AddRange(menuItem.Items);
            // Takes children and grandchildren only. For example, a pulldown P with a child push C
            // whose Items hold X adds C and then X; anything below X is not recorded.
            menuItemsList.AddRange(menuItem.Items.SelectMany(x => x.Items).ToList());

            AddMenuItems(menuItemsList);
        }

        private void AddMenuItems(IList<IMenuItem> menuItems)
        {
            if (menuItems == null)
                return;

            foreach (var menuItem in menuItems)
                MenuItemsList.Add(menuItem);
        }

        /// <summary>
        /// Applies the same two-name and three-name conditions as MakeStack, so the entries removed
        /// from dispatch are the ones a stack places. A name with no match adds a null entry.
        /// </summary>
        public IList<IMenuItem> GetStackMenuItemsList(IEnumerable<IMenuItem> menuItemsList)
        {
            IEnumerable<IMenuItem> stackMenuItems =
                menuItemsList.Where(x => x.GetType().ToString().Contains("StackMenuItem"));

            IList<IMenuItem> menuItemsForRemove = new List<IMenuItem>();
            if (!stackMenuItems.Any())
                return menuItemsForRemove;

            foreach (IMenuItem menuItem in stackMenuItems)
            {
                var item = menuItem as StackMenuItem;
                if (!string.IsNullOrEmpty(item.Item1) && !string.IsNullOrEmpty(item.Item2))
                {
                    menuItemsForRemove.Add(menuItemsList.FirstOrDefault(x => x.Name == item.Item1));
                    menuItemsForRemove.Add(menuItemsList.FirstOrDefault(x => x.Name == item.Item2));
                }
                if (!string.IsNullOrEmpty(item.Item1) &&
                    !string.IsNullOrEmpty(item.Item2) &&
                    !string.IsNullOrEmpty(item.Item3))
                {
                    menuItemsForRemove.Add(menuItemsList.FirstOrDefault(x => x.Name == item.Item3));
                }
            }

            return menuItemsForRemove;
        }

        /// <summary>
        /// Only direct Items of each split are collected, the same level MakeSplitButton builds.
        /// </summary>
        public IList<IMenuItem> GetSplitMenuListItems(IEnumerable<IMenuItem> menuItemsList)
        {
            IEnumerable<IMenuItem> splitMenuItems =
                menuItemsList.Where(x => x.GetType().ToString().Contains("SplitMenuItem"));

            IList<IMenuItem> menuItemsForRemove = new List<IMenuItem>();
            if (!splitMenuItems.Any())
                return menuItemsForRemove;

            foreach (IMenuItem menuItem in splitMenuItems)
            {
                foreach (IMenuItem separateItem in menuItem.Items)
                {
                    menuItemsForRemove.Add(separateItem);
                }
            }

            return menuItemsForRemove;
        }

        /// <summary>
        /// Uses an exact type comparison, unlike the name-based checks elsewhere, so a subclass or
        /// any other kind returns null.
        /// </summary>
        private RibbonItemData GetRibbonItemData(IMenuItem menuItem)
        {
            if (menuItem.GetType() == typeof(PushMenuItem))
            {
                var item = menuItem as PushMenuItem;
                var pushData = new PushButtonData(item.Name, item.Title, _assembly, item.ClassName);
                pushData.SetContextualHelp(GetContextualHelp());

                var images = GetRibbonImages(item.SmallImage, item.LargeImage);
                pushData.Image = images.SmallImageOutput;
                pushData.LargeImage = images.LargeImageOutput;
                pushData.ToolTip = item.ToolTip;
                pushData.LongDescription = item.LongDescription;
                pushData.SetContextualHelp(GetContextualHelp());

                return pushData;
            }
            else if (menuItem.GetType() == typeof(PulldownMenuItem))
            {
                var item = menuItem as PulldownMenuItem;
                var pullData = new PulldownButtonData(item.Name, item.Title);
                pullData.SetContextualHelp(GetContextualHelp());

                var images = GetRibbonImages(item.SmallImage, item.LargeImage);
                pullData.Image = images.SmallImageOutput;
                pullData.LargeImage = images.LargeImageOutput;
                pullData.ToolTip = item.ToolTip;
                pullData.LongDescription = item.LongDescription;
                pullData.SetContextualHelp(GetContextualHelp());
                return pullData;
            }

            return null;
        }

        /// <summary>
        /// Returns null unless the entry's type is exactly PushMenuItem.
        /// </summary>
        private PushButtonData GetPushButtonData(IMenuItem menuItem)
        {
            if (menuItem.GetType() == typeof(PushMenuItem))
            {
                var item = menuItem as PushMenuItem;
                string pushItemName = item.Name;
                var item1 = MenuItemsList.FirstOrDefault(x => x.Name == pushItemName) as PushMenuItem;

                return new PushButtonData(item1.Name, item1.Title, _assembly, item1.ClassName);
            }
            return null;
        }

        /// <summary>
        /// Sets images and text on the already created button and returns that same button.
        /// </summary>
        private PulldownButton GetPulldownButtonBitmapsAndTooptips(PulldownMenuItem menuItem, PulldownButton button)
        {
            var images = GetRibbonImages(menuItem.SmallImage, menuItem.LargeImage);
            button.Image = images.SmallImageOutput;
            button.LargeImage = images.LargeImageOutput;
            button.ToolTip = menuItem.ToolTip;
            button.LongDescription = menuItem.LongDescription;
            return button;
        }

        private PushButton GetPushButtonBitmapsAndTooptips(PushMenuItem menuItem, PushButton button)
        {
            var images = GetRibbonImages(menuItem.SmallImage, menuItem.LargeImage);
            button.Image = images.SmallImageOutput;
            button.LargeImage = images.LargeImageOutput;
            button.ToolTip = menuItem.ToolTip;
            button.LongDescription = menuItem.LongDescription;
            return button;
        }

        /// <summary>
        /// For a large image only, the small one is the large image scaled to 16x16. For a small
        /// image only, the large output stays null. For neither, both outputs stay null.
        /// </summary>
        private static RibbonImage GetRibbonImages(Bitmap smallImage, Bitmap largeImage)
        {
            var outputImages = new RibbonImage();

            if (largeImage != null)
                outputImages.LargeImageOutput = ConvertBitmap(largeImage);

            if (smallImage != null)
                outputImages.SmallImageOutput = ConvertBitmap(smallImage);
            // if large image is not null but small image is null, resize large image and put instead of small image
            else if (largeImage != null && smallImage == null)
            {
                // The scaled copy is disposed after conversion; ConvertBitmap has already
                // re-encoded it to PNG.
                using (Bitmap resizedImage = ResizeImage(largeImage, 16, 16))
                    outputImages.SmallImageOutput = ConvertBitmap(resizedImage);
            }

            return outputImages;
        }

        private static ImageSource BitmapToImageSource(Bitmap image)
        {
            if (image == null)
                return null;

            return Imaging.CreateBitmapSourceFromHBitmap(
                 image.GetHbitmap(),
                 IntPtr.Zero,
                 System.Windows.Int32Rect.Empty,
                 BitmapSizeOptions.FromEmptyOptions());
        }

        /// <summary>
        /// Re-encodes the bitmap as PNG in memory and decodes it into a WPF BitmapImage.
        /// </summary>
        private static BitmapImage ConvertBitmap(Bitmap bitmap)
        {
            if (bitmap == null)
                return null;
            using (var memory = new MemoryStream())
            {
                bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                // Save leaves the stream at its end; without rewinding, the decoder would read
                // nothing.
                memory.Position = 0;

                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // OnLoad reads the whole stream during EndInit, so the image survives the stream's
                // disposal when the using block ends.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = memory;
                bitmapImage.EndInit();

                // Freezing makes the image immutable, so it can be used from threads other than
                // the one that created it.
                bitmapImage.Freeze();

                return bitmapImage;
            }
        }

        /// <summary>
        /// Stretches to exactly width by height without keeping the aspect ratio, so 32x24 becomes
        /// 16x16. The caller owns the returned bitmap.
        /// </summary>
        private static Bitmap ResizeImage(Bitmap image, int width = 16, int height = 16)
        {
            Bitmap result = new Bitmap(width, height);

            using (Graphics g = Graphics.FromImage(result))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, 0, 0, width, height);
            }

            return result;
        }

        /// <summary>
        /// Uses the same substring matching as the dispatch loop, testing PulldownMenuItem before
        /// PushMenuItem.
        /// </summary>
        public MenuItemType? GetMenuItemType(IMenuItem menuItem)
        {
            if (menuItem.GetType().ToString().Contains("PulldownMenuItem"))
            {
                return MenuItemType.Pull;
            }
            else if (menuItem.GetType().ToString().Contains("PushMenuItem"))
            {
                return MenuItemType.Push;
            }
            else if (menuItem.GetType().ToString().Contains("StackMenuItem"))
            {
                return MenuItemType.Stack;
            }
            else if (menuItem.GetType().ToString().Contains("SeparatorMenuItem"))
            {
                return MenuItemType.Separator;
            }

            return null;
        }

        /// <summary>
        /// The link is read through GetLocalizedEHeplLink, so it is empty when no delegate was
        /// given.
        /// </summary>
        private ContextualHelp GetContextualHelp()
        {
            if (!(string.IsNullOrEmpty(GetLocalizedEHeplLink())))
            {
                return new ContextualHelp(
                    ContextualHelpType.Url,
                    GetLocalizedEHeplLink());
            }
            else
            {
                return new ContextualHelp(
                    ContextualHelpType.Url,
                    GetLocalizedEHeplLink());
            }
        }
    }
}
