/*
 * The parameter helpers of this part as extension methods on parameters and definitions. Each one
 * only hands over to ParameterUtilsAc.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils
{
    public static class ParameterUtilsExtensions
    {
        public static object GetParameterValue(this Parameter parameter) => ParameterUtilsAc.GetParameterValue(parameter);

        public static BuiltInParameter GetBuiltInParameterEnum(this Parameter parameter) => ParameterUtilsAc.GetBuiltInParameterEnum(parameter);

        public static bool IsVisible(this Parameter parameter) => ParameterUtilsAc.IsVisible(parameter);

        public static bool SetParameterValue(this Parameter parameter, double value) => ParameterUtilsAc.SetParameterValue(parameter, value);

        public static bool SetParameterValue(this Parameter parameter, object value) => ParameterUtilsAc.SetParameterValue(parameter, value);

        public static void SetParameterValue(this Parameter parameterFrom, Parameter parameterTo) => ParameterUtilsAc.SetParameterValue(parameterFrom, parameterTo);

        public static bool TryToCopyAsString(this Parameter targetParameter, Parameter sourceParameter, object fromValue) =>
            ParameterUtilsAc.TryToCopyAsString(targetParameter, sourceParameter, fromValue);

        public static ForgeTypeId GetParameterGroupForgeId(this Definition definition) => ParameterUtilsAc.GetParameterGroupForgeId(definition);
    }
}
