/*
 * ParameterUtilsAc.GetParameter_InstanceOrType in extension form for callers that pass the
 * "is type" flag by ref (ElementUtilsExtensions holds the out form; one class can't hold both).
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils
{
    public static class ParameterInstanceOrTypeExtensions
    {
        /// <summary>The instance parameter, or else the type's; isType tells which was found.</summary>
        public static Parameter GetParameter_InstanceOrType(this Element element, string parameterName, ref bool isType) =>
            ParameterUtilsAc.GetParameter_InstanceOrType(element, parameterName, ref isType);
    }
}
