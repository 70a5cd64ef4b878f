/*
 * Turns a numeric value into a whole number plus a reduced fraction whose denominator divides
 * LargestDenominator. It rounds the fractional part to the nearest step of that size. Input that
 * is not numeric returns null.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LanmeNo.Revit.Extentions.VB
{
    public class UtilitiesVB1
    {
        public UtilitiesVB1()
        {
        }

        public static string MakeFraction(object DecimalNumber, long LargestDenominator = 64L, bool bShowDash = false)
        {
            string result = null;
            if (Versioned.IsNumeric(DecimalNumber))
            {
                double value = Conversions.ToDouble(DecimalNumber);
                long whole = (long)Math.Truncate(value);
                long denominator = LargestDenominator;
                // Scales the fractional part and rounds it through the "0" format. For example,
                // 2.3 with 64 gives 0.3 × 64 ≈ 19.2, which becomes 19.
                long numerator = Conversions.ToLong(Strings.Format(denominator * Math.Abs(value - whole), "0"));
                // Rounding can reach a full unit, so it carries one into whole in the direction of
                // the sign. For example, 1.999 gives 63.9, which rounds to 64, so the result is
                // "2".
                if (numerator == denominator)
                {
                    whole += Math.Sign(value);
                    numerator = 0L;
                }
                if (numerator != 0L)
                {
                    // Euclid's algorithm: when the loop ends, divisor holds the greatest common
                    // divisor. For example, 16 against 64 gives 64 % 16 = 0, so the divisor is 16
                    // and the fraction becomes 1/4.
                    long divisor = LargestDenominator;
                    long remainderSource = numerator;
                    long remainder;
                    do
                    {
                        remainder = divisor % remainderSource;
                        divisor = remainderSource;
                        remainderSource = remainder;
                    }
                    while (remainder != 0L);

                    numerator /= divisor;
                    denominator /= divisor;
                    // A whole part of zero has no sign, so a "-" is added for negative values. For
                    // example, -0.25 gives "-0  1/4". Otherwise the parts are joined with a dash
                    // or two spaces.
                    result = (whole == 0L && value < 0.0 ? "-" : "") + Conversions.ToString(whole) + (bShowDash ? "-" : "  ") + Conversions.ToString(numerator) + "/" + Conversions.ToString(denominator);
                }
                else
                {
                    result = Conversions.ToString(whole);
                }
            }
            return result;
        }
    }
}
