namespace LanmeNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// The if, and and not of Revit family formulas, so that the grid's derived values can be
    /// written in C# the way the grid family computes them.
    /// </summary>
    public static class FamilyFormulaCalcUtilities
    {
        public static double _if(bool condition, double valueIfTrue, double valueIfFalse)
        {
            return condition ? valueIfTrue : valueIfFalse;
        }

        public static bool _and(bool a, bool b)
        {
            return a && b;
        }

        public static bool _not(bool a)
        {
            return !a;
        }
    }
}
