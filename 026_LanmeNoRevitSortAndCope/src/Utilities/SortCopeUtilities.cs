/*
 * Reads and sets how far a framing member reaches past the ends of its location line (its start
 * and end extension), and sets recorded parameters again.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.SortAndCope.Utilities
{
    public static class SortCopeUtilities
    {
        public static void SetStartExtension(FamilyInstance beam, double extension) => SetExtension(beam, BuiltInParameter.START_EXTENSION, extension);

        public static void SetEndExtension(FamilyInstance beam, double extension) => SetExtension(beam, BuiltInParameter.END_EXTENSION, extension);

        /// <summary>The name and value of the member's start extension; both stay as given when it has none.</summary>
        public static void GetStartExtension(FamilyInstance beam, ref string parameterName, ref double value) => GetExtension(beam, BuiltInParameter.START_EXTENSION, ref parameterName, ref value);

        public static void GetEndExtension(FamilyInstance beam, ref string parameterName, ref double value) => GetExtension(beam, BuiltInParameter.END_EXTENSION, ref parameterName, ref value);

        /// <summary>Sets the recorded parameter of its element to the value.</summary>
        public static void SetValue(ParameterInfo parameter, double value)
        {
            Parameter p = parameter?.Element?.LookupParameter(parameter.ParameterName);
            if (p != null && !p.IsReadOnly)
            {
                p.Set(value);
            }
        }

        private static void SetExtension(FamilyInstance beam, BuiltInParameter extension, double value)
        {
            Parameter p = ParameterUtilsAc.GetParameter(beam, extension);
            if (p != null && !p.IsReadOnly)
            {
                p.Set(value);
            }
        }

        private static void GetExtension(FamilyInstance beam, BuiltInParameter extension, ref string parameterName, ref double value)
        {
            Parameter p = ParameterUtilsAc.GetParameter(beam, extension);
            if (p != null)
            {
                parameterName = p.Definition.Name;
                value = p.AsDouble();
            }
        }
    }
}
