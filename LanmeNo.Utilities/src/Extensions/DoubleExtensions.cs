/*
 * Compares doubles as extension methods, within the shared 0.0001 tolerance.
 */
namespace LanmeNo.Utilities.Extensions
{
    public static class DoubleExtensions
    {
        public static bool IsDoubleEqual(this double d1, double d2) => DoubleUtilities.IsDoublesEqual(d1, d2);
    }
}
