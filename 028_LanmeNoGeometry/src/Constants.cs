/*
 * Shared numeric constants for geometry code: finite bounds of plus and minus 1e18, pi and pi over
 * two.
 */
#region Namespaces


#endregion Namespaces

namespace LanmeNo.Geometry
{
    public class Constants
    {
        #region Fields

        public const double DOUBLE_MAX_VALUE = 1.0E+18;
        public const double DOUBLE_MIN_VALUE = -1.0E+18;
        public const double Pi = System.Math.PI;
        public const double PiOverTwo = System.Math.PI / 2;

        #endregion Fields
    }
}
