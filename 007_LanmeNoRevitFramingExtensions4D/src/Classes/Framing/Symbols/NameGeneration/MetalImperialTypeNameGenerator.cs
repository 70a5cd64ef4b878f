/*
 * Imperial names of steel member types: width x depth in inches to the nearest sixteenth, written
 * as whole inches and a reduced fraction, 1 5/8"x3 5/8".
 */
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols.NameGeneration
{
    public class MetalImperialTypeNameGenerator : ITypeNameGenerator
    {
        private const int Sixteenths = 16;

        public string GetTypeName(double width, double depth)
        {
            return ToInches(width) + "x" + ToInches(depth);
        }

        private static string ToInches(double feet)
        {
            var sixteenths = (int)Math.Round(feet * 12 * Sixteenths);
            var whole = sixteenths / Sixteenths;
            var numerator = sixteenths % Sixteenths;
            if (numerator == 0)
                return whole + "\"";
            var denominator = Sixteenths;
            while (numerator % 2 == 0)
            {
                numerator /= 2;
                denominator /= 2;
            }
            return (whole > 0 ? whole + " " : "") + numerator + "/" + denominator + "\"";
        }
    }
}
