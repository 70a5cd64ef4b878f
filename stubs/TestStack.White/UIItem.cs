// Stands in for TestStack.White.UIItems.UIItem: an automation element; clicking does nothing here (no desktop).
namespace TestStack.White.UIItems
{
    public class UIItem
    {
        public virtual void Click()
        {
        }
    }
}
