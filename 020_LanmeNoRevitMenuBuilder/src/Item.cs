/*
 * Common base letting Command and Separator share one item list.
 */
namespace LanmeNo.Revit.MenuBuilder
{
    public abstract class Item
    {
        protected Item() {}
    }
}
