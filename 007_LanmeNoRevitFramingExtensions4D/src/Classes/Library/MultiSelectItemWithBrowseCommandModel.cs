/*
 * An entry of a directory list the user can browse for (002's export destination): the folder
 * path as the item and the name the list shows for it.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Library
{
    public class MultiSelectItemWithBrowseCommandModel : MultiSelectItemModel<string>
    {
    }
}
