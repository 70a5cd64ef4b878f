/*
 * Pairs one item with a list of its sub-items, the input shape the hierarchical mapping view model
 * turns into parent and child rows.
 */
using System.Collections.Generic;

namespace LanmeNo.CncWood.ExporterConfiguration.ExportConfigMapping
{
    public class ItemWithSubItems<T>
    {
        public T Item { get; set; }
        public List<T> SubItems { get; set; }
        public ItemWithSubItems(T item, List<T> subItems)
        {
            Item = item;
            SubItems = subItems;
        }
    }
}
