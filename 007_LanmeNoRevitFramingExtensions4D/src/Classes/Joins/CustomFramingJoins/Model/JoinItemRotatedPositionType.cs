/*
 * Where a turned item stands across the layer; CenterExternal counts as external and
 * CenterInternal as internal.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public enum JoinItemRotatedPositionType
    {
        Center,
        Internal,
        External,
        CenterInternal,
        CenterExternal,
        /// <summary>
        /// The only position that cannot join onto the group before.
        /// </summary>
        AutomaticDepthByJoining
    }
}
