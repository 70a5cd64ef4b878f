/*
 * Decides whether a wall end may join a wall it is not connected to. It reads a boolean
 * instance-or-type parameter and allows the join only when that parameter is false.
 */
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    public static class DisconnectedEndsJoinRules
    {
        public static bool IsDisconnectedTJoinAllowed(Wall tJoiner)
        {
            return !tJoiner.GetParameterValueAsBooleanNotNullableInstanceOrType("Ignore Disallowed Joint Connection");

        }

        public static bool IsDisconnectedLJoinAllowed(Wall tJoiner)
        {
            return !tJoiner.GetParameterValueAsBooleanNotNullableInstanceOrType("Ignore Disallowed Joint Connection");
        }

        public static bool IsDisconnectedLJoinAllowed(Wall wall0, Wall wall1)
        {
            // Both walls must allow the join. Because of short-circuit evaluation, the second wall
            // is not read when the first refuses.
            return IsDisconnectedLJoinAllowed(wall0) && IsDisconnectedLJoinAllowed(wall1);
        }
    }
}
