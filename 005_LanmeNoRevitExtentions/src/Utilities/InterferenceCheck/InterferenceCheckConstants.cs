/*
 * Names of the rule parameters that size the proximity solid of an interference check.
 */
namespace LanmeNo.Revit.Extentions.Utilities.InterferenceCheck
{
    public static class InterferenceCheckConstants
    {
        /// <summary>Least radius of the proximity solid around the checked element.</summary>
        public static string Radius_ParameterName = "Radius";

        /// <summary>Least height of the proximity solid around the checked element.</summary>
        public static string Height_ParameterName = "Height";
    }
}
