/*
 * Name, Title and visibility shared by items, which start visible.
 */
namespace LanmeNo.Revit.MenuBuilder.Ribbon
{
    public class MenuItemBase
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public bool IsVisible { get; set; } = true;
    }
}
