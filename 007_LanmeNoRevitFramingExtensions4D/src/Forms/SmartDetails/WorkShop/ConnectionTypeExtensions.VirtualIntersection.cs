/*
 * The virtual intersections that run in a direction: Top & Bottom (vertical) and Left & Right
 * (horizontal); the Start & End virtual intersection runs along the element instead.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public static partial class ConnectionTypeExtensions
    {
        public static bool IsHorizontalOrVerticalIntersectionVirtualConnectionType(this ConnectionType connectionType)
            => connectionType is ConnectionType.Vertical or ConnectionType.Horizontal;
    }
}
