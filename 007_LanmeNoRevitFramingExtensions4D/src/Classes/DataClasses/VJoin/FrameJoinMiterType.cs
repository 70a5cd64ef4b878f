/*
 * Whether the hosts of a V join meet in a mitre (along the bisecting plane) or not (one butts
 * against the other).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.VJoin
{
    public enum FrameJoinMiterType
    {
        NonMiter,
        Miter
    }
}
