// Stands in for TestStack.White.UIItems.Button: a push button element.
namespace TestStack.White.UIItems
{
    public class Button : UIItem
    {
    }
}
