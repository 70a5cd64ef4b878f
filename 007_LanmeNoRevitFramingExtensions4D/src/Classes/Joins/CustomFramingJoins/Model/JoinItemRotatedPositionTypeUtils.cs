/*
 * Which side of the layer a turned member's position puts it on, and which positions let a group
 * join onto the group before it.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public static class JoinItemRotatedPositionTypeUtils
    {
        public static bool IsAnywayExternal(this JoinItemRotatedPositionType position)
        {
            return position == JoinItemRotatedPositionType.External || position == JoinItemRotatedPositionType.CenterExternal;
        }

        public static bool IsAnywayInternal(this JoinItemRotatedPositionType position)
        {
            return position == JoinItemRotatedPositionType.Internal || position == JoinItemRotatedPositionType.CenterInternal;
        }

        /// <summary>
        /// A depth taken from the joining layer has no place of its own to join onto.
        /// </summary>
        public static bool IsRotatedPositionAllowedForJoinToPrevious(this JoinItemRotatedPositionType position)
        {
            return position != JoinItemRotatedPositionType.AutomaticDepthByJoining;
        }
    }
}
