/*
 * Tests the ribbon menu code against a panel built as BuildMenu would leave it: tab CNC, panel
 * Export, holding one push button, a stack of two buttons and a split button of two. CustomMenu
 * restyles items and names unnamed ones, MenuBuilder flattens menu item trees and sets visibility,
 * and RevitRibbonToggleButton keeps a checked state. The checks read the Autodesk.Windows ribbon,
 * where item ids end in % and the button name. The ribbon is shared through ComponentManager, so
 * the tests sit in one xUnit collection and do not run in parallel.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using LanmeNo.Revit.MenuBuilder.MenuExtensions;
using LanmeNo.Revit.MenuBuilder.Ribbon;
using Xunit;

namespace LanmeNo.Tests.RevitMenuBuilder
{
    // MenuCreator.Create, MenuBuilder.BuildMenu and Menu name System.Drawing and WPF image types, which don't
    // run on Linux: these tests start from the ribbon panel BuildMenu leaves in Revit and run what works on it.
    [Collection("Revit ribbon")]
    public class MenuBuilderTests
    {
        /// <summary>
        /// Each test calls this first, so the panel holds exactly the items built here, in this
        /// order.
        /// </summary>
        private static UIControlledApplication RevitWithCncPanel()
        {
            var app = new UIControlledApplication();
            app.CreateRibbonTab("CNC");
            RibbonPanel panel = app.CreateRibbonPanel("CNC", "Export");
            panel.AddItem(Push("cExportWalls"));
            panel.AddStackedItems(Push("cSettings"), Push("cAbout"));
            var split = (SplitButton)panel.AddItem(new SplitButtonData("More", "More"));
            split.AddPushButton(Push("cExportRoofs"));
            split.AddPushButton(Push("cExportFloors"));
            return app;
        }

        /// <summary>
        /// Each button's name and text are the given name, and all of them point at the same
        /// assembly; the class name is the commands namespace followed by the button name.
        /// </summary>
        private static PushButtonData Push(string name) => new PushButtonData(name, name, "LanmeNo.CncWood.dll", "LanmeNo.CncWood.Commands." + name);

        /// <summary>
        /// The three menu items match the panel's three top-level items in order; an option left
        /// null asks for no change.
        /// </summary>
        private static List<IMenuItem> CncMenu(bool? stackTitles = null, bool? stackLargeImages = null, bool? splitSynchronized = null) => new List<IMenuItem>
        {
            new PushMenuItem { Name = "cExportWalls" },
            new StackMenuItem { Name = "Settings", Item1 = "cSettings", Item2 = "cAbout", ShowMenuItemTitle = stackTitles, UseMenuItemLargeImage = stackLargeImages },
            new SplitMenuItem { Name = "More", IsSynchronizedWithCurrentItem = splitSynchronized },
        };

        /// <summary>
        /// Reads the items of the single panel on the tab whose Id is CNC, from the
        /// Autodesk.Windows ribbon rather than from Revit's API objects.
        /// </summary>
        private static List<Autodesk.Windows.RibbonItem> RibbonItems() =>
            Autodesk.Windows.ComponentManager.Ribbon.Tabs.Single(t => t.Id == "CNC").Panels.Single().Source.Items;

        [Fact]
        public void CustomizeMenu_restyles_the_stack_and_unsynchronizes_the_split_button()
        {
            RevitWithCncPanel();

            // Titles off and large images on should make both stacked buttons Large with no text;
            // with synchronizing off, only cExportFloors remains among the split button's Items.
            new CustomMenu().CustomizeMenu("CNC", "Export", CncMenu(stackTitles: false, stackLargeImages: true, splitSynchronized: false));

            var stacked = RibbonItems().OfType<Autodesk.Windows.RibbonRowPanel>().Single().Items;
            Assert.All(stacked, i => Assert.Equal((Autodesk.Windows.RibbonItemSize.Large, false), (i.Size, i.ShowText)));
            var split = RibbonItems().OfType<Autodesk.Windows.RibbonSplitButton>().Single();
            Assert.False(split.IsSynchronizedWithCurrentItem);
            Assert.EndsWith("%cExportFloors", Assert.Single(split.Items).Id);
        }

        [Fact]
        public void CustomizeMenu_leaves_items_whose_menu_asks_for_nothing()
        {
            RevitWithCncPanel();

            // With the stack options null and the split left synchronized, the stacked buttons
            // keep Standard size and the split button keeps both items.
            new CustomMenu().CustomizeMenu("CNC", "Export", CncMenu(splitSynchronized: true));

            Assert.All(RibbonItems().OfType<Autodesk.Windows.RibbonRowPanel>().Single().Items, i => Assert.Equal(Autodesk.Windows.RibbonItemSize.Standard, i.Size));
            Assert.Equal(2, RibbonItems().OfType<Autodesk.Windows.RibbonSplitButton>().Single().Items.Count);
        }

        [Fact]
        public void Unnamed_stack_takes_its_menu_name_so_its_visibility_can_be_set()
        {
            UIControlledApplication app = RevitWithCncPanel();
            var builder = new MenuBuilder();
            // The stack made by AddStackedItems has no name of its own; this call gives it the
            // menu item's name, Settings, which UpdateMenuItemVisibility then finds.
            new CustomMenu().CreateNamesForUnnamedTopLevelMenuItems(CncMenu(), "CNC", "Export");

            builder.UpdateMenuItemVisibility("CNC", "Export", "Settings", false);
            // Called without its last argument, the call hides cExportWalls, as the Revit button's
            // Visible shows below.
            builder.UpdateMenuItemVisibility("CNC", "Export", "cExportWalls");

            Assert.False(RibbonItems().OfType<Autodesk.Windows.RibbonRowPanel>().Single().IsVisible);
            Assert.False(app.GetRibbonPanels("CNC").Single().GetItems().Single(i => i.Name == "cExportWalls").Visible);
        }

        [Fact]
        public void Names_are_given_only_when_the_panel_holds_the_menu_items_one_to_one()
        {
            RevitWithCncPanel();

            // Two menu items for three panel items: the counts differ, so no names are given and
            // the row panel's Id stays empty.
            new CustomMenu().CreateNamesForUnnamedTopLevelMenuItems(CncMenu().Take(2).ToList(), "CNC", "Export");

            Assert.Equal("", RibbonItems().OfType<Autodesk.Windows.RibbonRowPanel>().Single().Id);
        }

        [Fact]
        public void Toggle_button_keeps_its_stacked_ribbon_button_active_while_checked()
        {
            RevitWithCncPanel();

            // The id names the stacked cSettings button; the second argument starts the toggle
            // checked, which makes the ribbon item active.
            var toggle = new RevitRibbonToggleButton("%cSettings", true);
            Assert.True(toggle.RibbonItem.IsActive);

            // OnToggleChanged flips the state and returns the new one, false here, and the ribbon
            // item's IsActive follows it.
            Assert.False(toggle.OnToggleChanged());
            Assert.False(toggle.RibbonItem.IsActive);
        }

        [Fact]
        public void Builder_lists_nested_items_and_picks_out_those_stacks_and_split_buttons_build_themselves()
        {
            var builder = new MenuBuilder();
            var roofs = new PushMenuItem { Name = "cExportRoofs" };
            var floors = new PushMenuItem { Name = "cExportFloors" };
            var stack = new StackMenuItem { Name = "Settings", Item1 = "cSettings", Item2 = "cAbout", Items = { new PushMenuItem { Name = "cSettings" }, new PushMenuItem { Name = "cAbout" } } };
            var split = new SplitMenuItem { Name = "More", Items = { roofs, new PulldownMenuItem { Name = "Nested", Items = { floors } } } };

            // AddMenuItem walks nested Items depth first and lists each parent before its
            // children, while MenuItemsTopLevelList holds only the items passed in.
            builder.AddMenuItem(stack);
            builder.AddMenuItem(split);

            Assert.Equal(new[] { "Settings", "cSettings", "cAbout", "More", "cExportRoofs", "Nested", "cExportFloors" }, builder.MenuItemsList.Select(i => i.Name));
            Assert.Equal(new[] { "Settings", "More" }, builder.MenuItemsTopLevelList.Select(i => i.Name));
            Assert.Equal(new[] { "cSettings", "cAbout" }, builder.GetStackMenuItemsList(builder.MenuItemsList).Select(i => i.Name));
            // Only direct children of the split button are returned, so Nested is listed but
            // cExportFloors inside it is not.
            Assert.Equal(new[] { "cExportRoofs", "Nested" }, builder.GetSplitMenuListItems(builder.MenuItemsList).Select(i => i.Name));
        }
    }
}
