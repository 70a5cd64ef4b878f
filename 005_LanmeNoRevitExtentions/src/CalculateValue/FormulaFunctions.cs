/*
 * Wraps System.Math calls as instance methods so that a formula evaluated by JITCalculator, which
 * passes an instance of this class as the script's globals, can call them by bare name.
 */
using System;

namespace LanmeNo.Revit.Extentions.CalculateValue
{
    /// <summary>
    /// Globals of a formula compiled by <see cref="JITCalculator"/>: the function names listed by
    /// CommonForCalculateValue.GetAvailableMathFunctionNamesByStorageType, callable by name.
    /// </summary>
    public class FormulaFunctions
    {
        public double abs(double x) => Math.Abs(x);
        public double acos(double x) => Math.Acos(x);
        public double asin(double x) => Math.Asin(x);
        public double atan(double x) => Math.Atan(x);
        public double cos(double x) => Math.Cos(x);
        public double exp(double x) => Math.Exp(x);
        /// <summary>
        /// This is base 10, not the natural logarithm: log(100) gives 2.
        /// </summary>
        public double log(double x) => Math.Log10(x);
        public double pi() => Math.PI;
        /// <summary>
        /// Midpoints round away from zero, so round(2.5) is 3 and round(-2.5) is -3.
        /// </summary>
        public double round(double x) => Math.Round(x, MidpointRounding.AwayFromZero);
        /// <summary>
        /// This floors, so rounddown(-1.5) is -2, not -1.
        /// </summary>
        public double rounddown(double x) => Math.Floor(x);
        public double roundup(double x) => Math.Ceiling(x);
        public double sin(double x) => Math.Sin(x);
        public double sqrt(double x) => Math.Sqrt(x);
        public double tan(double x) => Math.Tan(x);
    }
}
