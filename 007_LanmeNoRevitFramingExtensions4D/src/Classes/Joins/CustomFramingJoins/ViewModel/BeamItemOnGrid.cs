/*
 * One member of a custom join as drawn on the join's canvas: the section polygon (with the render
 * transform that places it) and whether its join item is selected in the settings screen.
 * Written from its callers.
 */
using System.Windows.Shapes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class BeamItemOnGrid
    {
        public BeamItemOnGrid(ItemInJoinVm item, Polygon poly)
        {
            Item = item;
            Poly = poly;
        }

        public ItemInJoinVm Item { get; }

        public Polygon Poly { get; }

        public bool IsSelectedInUI => Item != null && Item.IsSelectedInUI;
    }
}
