/*
 * Behaviour of the tree list view's text boxes when their text changes. So far only created, to
 * load this assembly early.
 */
namespace LanmeNo.TreeListViewControl.TreeListViewCustom
{
    public class TextChangedBehavior
    {
    }
}
