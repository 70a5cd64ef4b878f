/*
 * What a T join's framing kind tells: whether it hands the join to a custom join configuration.
 */
namespace LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    public static class TJoinTypeUtils
    {
        public static bool IsCustomJoin(this TJoinType joinType) => joinType == TJoinType._CustomJoin;
    }
}
