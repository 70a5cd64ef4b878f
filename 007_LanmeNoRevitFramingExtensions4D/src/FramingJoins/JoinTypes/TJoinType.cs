/*
 * The kind of a T join's framing: a custom join configuration (_CustomJoin), or the fixed layout that sets the
 * joining host's studs two along Y, none along X, one along Z as a block (T2YP0X1ZB), which the updater
 * re-frames when the main host changes. Written from its callers; the names are theirs.
 */
namespace LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    public enum TJoinType
    {
        _CustomJoin,
        T2YP0X1ZB
    }
}
