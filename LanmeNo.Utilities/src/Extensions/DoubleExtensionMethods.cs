/*
 * Double comparisons under the class name some callers use (see DoubleExtensions).
 */
namespace LanmeNo.Utilities.Extensions
{
    public static class DoubleExtensionMethods
    {
        public static bool IsDoubleEqual(double d1, double d2) => DoubleUtilities.IsDoublesEqual(d1, d2);
    }
}
