/*
 * Builds element parameter filters that test a built-in parameter for equality with a boolean, an
 * element id or a string. The parameter enum is passed as a long to ElementIdWrapper.Create, and
 * the result goes to ParameterFilterRuleFactory.CreateEqualsRule.
 */
using Autodesk.Revit.DB;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.ElementUtils {
    public static class ParameterFilterUtils {
        /// <summary>
        /// A boolean is compared as an integer rule through GetIntFromBool, so true matches a
        /// stored 1 and false matches a stored 0.
        /// </summary>
        public static ElementParameterFilter CreateEqualsFilter(BuiltInParameter bic, bool value) {
            return new ElementParameterFilter(ParameterFilterRuleFactory.CreateEqualsRule(ElementIdWrapper.Create((long)bic), GetIntFromBool(value)));

        }
        public static ElementParameterFilter CreateEqualsFilter(BuiltInParameter bic, ElementId value) {
            return new ElementParameterFilter(ParameterFilterRuleFactory.CreateEqualsRule(ElementIdWrapper.Create((long)bic), value));
        }
        public static ElementParameterFilter CreateEqualsFilter(BuiltInParameter bic, string value) {
            return new ElementParameterFilter(ParameterFilterRuleFactory.CreateEqualsRule(ElementIdWrapper.Create((long)bic), value));
        }

        static int GetIntFromBool(bool value) {
            if (value) {
                return 1;
            }
            else {
                return 0;
            }
        }
    }
}
