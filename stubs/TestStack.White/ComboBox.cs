// Stands in for TestStack.White.UIItems.ListBoxItems.ComboBox: its item list; setting a value does nothing here (no desktop).
using System.Collections.Generic;

namespace TestStack.White.UIItems.ListBoxItems
{
    public class ComboBox : UIItem
    {
        public List<ListItem> Items { get; } = new List<ListItem>();

        public void SetValue(object value)
        {
        }
    }
}
