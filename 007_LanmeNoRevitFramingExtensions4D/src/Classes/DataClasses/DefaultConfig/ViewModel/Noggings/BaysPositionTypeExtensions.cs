/*
 * Helpers that classify bay position and nogging bay type values. IsValid combines the global wall
 * mode with IsLConnection, so the six L-corner and L-butt positions decide validity.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public static class BaysPositionTypeExtensions
    {
        /// <summary>
        /// Outside wall mode every L-connection position is rejected. In wall mode it is rejected
        /// only for diagonal noggings: LButt is valid for a straight wall nogging but not for a
        /// diagonal one.
        /// </summary>
        public static bool IsValid(this BaysPossitionType enu, bool isDiagonalNoggings)
        {
            if (!GLOBAL_STATE.IsWall())
            {
                return !IsLConnection(enu);
            }
            if (isDiagonalNoggings && IsLConnection(enu))
            {
                return false;
            }
            return true;
        }
        public static bool IsLConnection(this BaysPossitionType enu)
        {
            return (enu == BaysPossitionType.LOuterCorner || enu == BaysPossitionType.LInnerCorner ||
                enu == BaysPossitionType.LCorner || enu == BaysPossitionType.LButt || enu == BaysPossitionType.LButtInnerCorner || enu == BaysPossitionType.LButtOuterCorner);
        }

        public static bool IsStartOrEnd(this BaysPossitionType enu)
        {
            return (enu == BaysPossitionType.StartSide || enu == BaysPossitionType.EndSide);
        }

    }


    public static class NoggingBayTypeExtensions
    {
        public static bool IsShortBays(this NoggingBayType enu)
        {
            return (enu == NoggingBayType.Short);
        }
    }
}
