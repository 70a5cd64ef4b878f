using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    // Reading and writing the parameters of framing members: the frame's own calls over ParameterUtilsAc.
    public static class FramingParameterUtils
    {
        // Parameters found by SetCachedParameterValue, by element id and parameter name.
        private static readonly Dictionary<Tuple<ElementId, string>, Parameter> CachedParameters =
            new Dictionary<Tuple<ElementId, string>, Parameter>();

        // Sets the value by the type it has (string, double, int, bool, ElementId, Element); false when the element
        // has no such parameter or it can't be set.
        public static bool SetParameterValue(this Element element, string parameterName, object value)
        {
            if (element == null || string.IsNullOrEmpty(parameterName))
                return false;

            return ParameterUtilsAc.SetParameterValue(element, parameterName, value);
        }

        // Sets a built-in parameter by the type its value has; false when the element has no such parameter.
        public static bool SetParameterValue(Element element, BuiltInParameter builtInParameter, object value)
        {
            var p = element?.get_Parameter(builtInParameter);
            return p != null && ParameterUtilsAc.SetParameterValue(p, value);
        }

        // Like SetParameterValue, but the parameter looked up for an element and name is kept for the next call.
        public static bool SetCachedParameterValue(Element element, string parameterName, object value)
        {
            if (element == null || string.IsNullOrEmpty(parameterName))
                return false;

            var key = Tuple.Create(element.Id, parameterName);
            if (!CachedParameters.TryGetValue(key, out Parameter p))
            {
                p = ParameterUtilsAc.GetParameter(element, parameterName);
                if (p == null)
                    return false;
                CachedParameters[key] = p;
            }

            return ParameterUtilsAc.SetParameterValue(p, value);
        }

        public static bool GetParameterValueAsBooleanNotNullable(Element element, string parameterName)
        {
            return element != null && ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(element, parameterName);
        }

        public static bool GetParameterValueInstaceOrTypeBooleanNotNulable(Element element, string parameterName)
        {
            return element != null && ParameterUtilsAc.GetParameterValueInstaceOrTypeBooleanNotNulable(element, parameterName);
        }

        public static string GetParameterValueAsString(Element element, BuiltInParameter builtInParameter)
        {
            return ParameterUtilsAc.GetParameterValue(element, builtInParameter)?.ToString();
        }

        // Names and values of the element's parameters in the group.
        public static List<(string Name, object Value)> GetParameterNamesAndValuesInGroup(Element element, ForgeTypeId parameterGroup)
        {
            return ParameterUtilsAc.GetParameterNamesInGroup(element, parameterGroup)
                .Select(name => (name, ParameterUtilsAc.GetParameterValue(element, name)))
                .ToList();
        }

        // The beam's "#"-prefixed construction parameters, each paired (to, from) with the name without "#" that
        // its value is copied from.
        public static List<Tuple<string, string>> GetParametersToCopy(Element beam)
        {
            return ParameterUtilsAc.GetParameterNamesInGroup(beam, GroupTypeId.Construction)
                .Where(x => x.StartsWith("#"))
                .Select(x => new Tuple<string, string>(x, x.Replace("#", "")))
                .ToList();
        }
    }
}
