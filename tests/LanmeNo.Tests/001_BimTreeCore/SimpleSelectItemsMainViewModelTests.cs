/*
 * Checks that opening the selection view model restores a saved selection. Items whose GUIDs were
 * saved move to SelectedItems in the saved order; the rest stay available in their original order.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.BimTreeCore.Models.SimpleItemsSelect;
using LanmeNo.Wpf.Extensions.Base;
using Xunit;

namespace LanmeNo.Tests.BimTreeCore
{
    public class SimpleSelectItemsMainViewModelTests
    {
        private class Item : ISelectedItemVM
        {
            public string GUID { get; set; }
            public bool IsSelected { get; set; }
        }

        [Fact]
        public void Selected_items_open_in_the_saved_order_of_their_guids()
        {
            var available = new List<Item> { new Item { GUID = "A" }, new Item { GUID = "B" }, new Item { GUID = "C" } };
            // C is saved before A, so C comes first although A precedes it in the available list.
            // B is not saved.
            var viewModel = new SimpleSelectItemsMainViewModel<Item>(available, new List<string> { "C", "A" });

            viewModel.ViewLoaded();

            Assert.Equal(new[] { "C", "A" }, viewModel.SelectItemsVM.SelectedItems.Select(i => i.GUID));
            Assert.Equal(new[] { "B" }, viewModel.SelectItemsVM.AvailableItems.Select(i => i.GUID));
        }
    }
}
