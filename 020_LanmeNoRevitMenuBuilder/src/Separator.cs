/*
 * Marks a divider between entries in a DropDownButton's item list.
 */
namespace LanmeNo.Revit.MenuBuilder
{
    public class Separator : Item { }
}
