// Stands in for TestStack.White.UIItems.ListBoxItems.ListItem: an entry of a list control with its text.
namespace TestStack.White.UIItems.ListBoxItems
{
    public class ListItem : UIItem
    {
        public string Text { get; }
    }
}
