/*
 * Tells whether formulas apply at a member's start or end: Both counts for either end, Start
 * counts only for the start, and End counts only for the end.
 */
using LanmeNo.CollectionExtensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing
{
    public static class CalculateFormulasForEndsExtensions
    {
        public static bool IsStartCalculatable(this CalculateFormulasForEnds enu)
        {
            return enu == CalculateFormulasForEnds.Both || enu == CalculateFormulasForEnds.Start;
        }

        public static bool IsEndCalculatable(this CalculateFormulasForEnds enu)
        {
            return enu == CalculateFormulasForEnds.Both || enu == CalculateFormulasForEnds.End;
        }
    }
}
