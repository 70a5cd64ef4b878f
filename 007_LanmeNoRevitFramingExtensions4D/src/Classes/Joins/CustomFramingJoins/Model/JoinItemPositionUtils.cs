/*
 * Which side a join item's position names where one join serves two sides: the two sides of a
 * ridge (side 1, external, the higher; internal the lower), the left (door) and right (window)
 * trimmers of a joined bottom trimmer. Standart, Center and Normal items belong to both sides of a
 * simple ridge.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public static class JoinItemPositionUtils
    {
        public static bool IsRidgeHigherSide(this JoinItemPossition position)
        {
            return position == JoinItemPossition.ExternalSide1;
        }

        public static bool IsRidgeLowerSide(this JoinItemPossition position)
        {
            return position == JoinItemPossition.InternalSide1;
        }

        public static bool IsLeftSideStudOrSimpleRidge(this JoinItemPossition position)
        {
            return position == JoinItemPossition.ExternalSide1 || IsSimple(position);
        }

        public static bool IsRightSideStudOrSimpleRidge(this JoinItemPossition position)
        {
            return position == JoinItemPossition.InternalSide1 || IsSimple(position);
        }

        public static bool IsJoinedBottomTrimmerLeftSide(this JoinItemPossition position)
        {
            return position == JoinItemPossition.ExternalSide1;
        }

        public static bool IsJoinedBottomTrimmerRightSide(this JoinItemPossition position)
        {
            return position == JoinItemPossition.InternalSide1;
        }

        public static bool IsJoinedBottomTrimmerDoorSide(this JoinItemPossition position)
        {
            return IsJoinedBottomTrimmerLeftSide(position);
        }

        public static bool IsJoinedBottomTrimmerWindowSide(this JoinItemPossition position)
        {
            return IsJoinedBottomTrimmerRightSide(position);
        }

        private static bool IsSimple(JoinItemPossition position)
        {
            return position == JoinItemPossition.Standart || position == JoinItemPossition.Center || position == JoinItemPossition.Normal;
        }
    }
}
