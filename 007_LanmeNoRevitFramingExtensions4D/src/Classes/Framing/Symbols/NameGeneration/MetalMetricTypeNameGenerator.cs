/*
 * Metric names of steel member types: width x depth in whole millimetres, "41x92".
 */
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols.NameGeneration
{
    public class MetalMetricTypeNameGenerator : ITypeNameGenerator
    {
        private const double MillimetresInFoot = 304.8;

        public string GetTypeName(double width, double depth)
        {
            return Math.Round(width * MillimetresInFoot) + "x" + Math.Round(depth * MillimetresInFoot);
        }
    }
}
