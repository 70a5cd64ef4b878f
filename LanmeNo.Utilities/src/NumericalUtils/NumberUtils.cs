/*
 * Tells parity from the remainder after division by two.
 */
namespace LanmeNo.Utilities.NumericalUtils
{
    /// <summary>Parity of whole numbers.</summary>
    public static class NumberUtils
    {
        public static bool IsEven(int number)
        {
            return number % 2 == 0;
        }

        public static bool IsOdd(int number)
        {
            // -3 % 2 is -1 in C#, so testing != 0 also counts negative odd numbers.
            return number % 2 != 0;
        }
    }
}
