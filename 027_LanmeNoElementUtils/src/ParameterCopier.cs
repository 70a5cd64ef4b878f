/*
 * Copies parameter values from a host element into a detail element inserted on it.
 * CopyParametersFromConnectsToInsertedElement takes each of the detail's parameters in a given
 * group and sends it through CopyIfValid three times. It first copies from the host parameter of
 * the same name, then, for names starting with '#', from the name without '#' as a string.
 * Finally, for duct, pipe, fabrication hanger and fabrication pipework hosts, it copies from the
 * built-in parameter that the category map gives for that English name. A later successful write
 * to the same detail parameter replaces an earlier one.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils
{
    using LanmeNo.CollectionExtensions;
    using LanmeNo.ElementUtils.ExtensionMethods;
    using System;
    using System.Collections.Generic;

    public static class ParameterCopier
    {
        /// <summary>
        /// Keyed first by host category, then by the English parameter name used on the detail; a
        /// name absent from a category's inner map takes no part in built-in copying.
        /// </summary>
        public static Dictionary<BuiltInCategory, Dictionary<string, BuiltInParameter>> CategoryToEnParameterNameToBuiltInParameter =
            new Dictionary<BuiltInCategory, Dictionary<string, BuiltInParameter>>
            {
                {
                    BuiltInCategory.OST_DuctCurves, new Dictionary<string, BuiltInParameter>
                    {{
                        "Insulation Thickness", BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS
                    },
                        {"Diameter", BuiltInParameter.RBS_CURVE_DIAMETER_PARAM},
                        {"Width", BuiltInParameter.RBS_CURVE_WIDTH_PARAM},
                        {"Height", BuiltInParameter.RBS_CURVE_HEIGHT_PARAM},
                        {"Slope", BuiltInParameter.RBS_DUCT_SLOPE},

                    }
                },
                {
                    BuiltInCategory.OST_FabricationHangers, new Dictionary<string, BuiltInParameter>
                    {
                        {"Width", BuiltInParameter.FABRICATION_PROXY_WIDTH },
                        {"Height", BuiltInParameter.FABRICATION_PROXY_HEIGHT},
                    }
                },
                {
                    BuiltInCategory.OST_FabricationPipework, new Dictionary<string, BuiltInParameter>
                    {
                        {"Outside Diameter", BuiltInParameter.FABRICATION_PART_OD}
                    }
                },
                {
                    BuiltInCategory.OST_PipeCurves, new Dictionary<string, BuiltInParameter>
                    {
                        {"Outside Diameter", BuiltInParameter.RBS_PIPE_OUTER_DIAMETER},
                        {"Slope", BuiltInParameter.RBS_PIPE_SLOPE},
                        {"Insulation Thickness", BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS},
                        {"Diameter",  BuiltInParameter.RBS_PIPE_DIAMETER_PARAM}
                    }
                }
            };

        /// <summary>
        /// connectTo supplies the values and each detail parameter receives them, since it is
        /// passed as CopyIfValid's parameterTo. Any exception stops the loop and is swallowed,
        /// which also skips regeneration and leaves the copies already made in place.
        /// </summary>
        public static void CopyParametersFromConnectsToInsertedElement(Element connectTo,
               Element detail,
               ForgeTypeId pg,
               bool copyTypeParametersAlso = true,
               bool regenerate = true)
        {

            try
            {
                //Copy the paramters in pg 
                var parametersFrom = GetParametersInGroup(detail, pg);

                bool resType = false;
                foreach (var parameterFrom in parametersFrom)
                {
                    // resType is overwritten by each lookup and tells CopyIfValid whether the
                    // match came from the host's type.
                    var parameterTo = connectTo.GetParameter_InstanceOrType(parameterFrom.Definition.Name, out resType);
                    CopyIfValid(copyTypeParametersAlso, parameterTo, parameterFrom, resType);
                    // The '#' pass sets trySetAsString, so a String detail parameter such as
                    // '#Diameter' can take the host's Diameter value even though the storage types
                    // differ.
                    if (parameterFrom.Definition.Name.StartsWith("#"))
                    {
                        //find parameter in english name and try to pass it as string to isolation thickness and diameter.

                        var parameterName = parameterFrom.Definition.Name.Replace("#", "");
                        // Replace removes every '#', not only the leading one, so '#A#B' is looked
                        // up as 'AB'.
                        parameterTo = connectTo.GetParameter_InstanceOrType(parameterName, out resType);
                        CopyIfValid(copyTypeParametersAlso, parameterTo, parameterFrom, resType, true);
                    }


                    //[En]Check this is a Mep hostParameter
                    CopyMepHostBuiltinParametersToEnglishDetail(connectTo, parameterFrom, copyTypeParametersAlso);
                }

                // Runs once after the whole loop and only when regenerate is true, so a caller
                // copying into many details can pass false and regenerate once itself.
                if (regenerate) DocumentRefreshUtils.RegenerateDocument(detail.Document);

            }
            catch { }
        }


        /// <summary>
        /// Returns the LabelUtils label of the built-in parameter mapped from the host category and
        /// the English name, for example the label of RBS_PIPE_DIAMETER_PARAM for a pipe and
        /// "Diameter". An unmapped category or name yields string.Empty.
        /// </summary>
        public static string GetMepHostBuiltinParameterTranslationFromEnglishDetail(Element connectTo, string parameterInDetail)
        {
            if (CategoryToEnParameterNameToBuiltInParameter.ContainsKey(connectTo.Category.GetBuiltInCategory()))
            {
                var value = connectTo.Category.GetBuiltInCategory();
                if (CategoryToEnParameterNameToBuiltInParameter.ContainsKey(value))
                {
                    {
                        if (CategoryToEnParameterNameToBuiltInParameter[value].ContainsKey(parameterInDetail))
                        {

                            return LabelUtils.GetLabelFor(CategoryToEnParameterNameToBuiltInParameter[value][parameterInDetail]);
                        }
                    }
                }

            }
            return string.Empty;
        }
        /// <summary>
        /// Looks the detail parameter's name up in the host category's map and, if it is found,
        /// copies that built-in parameter from the host. A '#' name is also tried without the '#'
        /// as a string copy.
        /// </summary>
        public static void CopyMepHostBuiltinParametersToEnglishDetail(Element connectTo, Parameter parameterInDetail, bool copyTypeParametersAlso)
        {
            if (CategoryToEnParameterNameToBuiltInParameter.ContainsKey(connectTo.Category.GetBuiltInCategory()))
            {
                var value = connectTo.Category.GetBuiltInCategory();
                if (CategoryToEnParameterNameToBuiltInParameter.ContainsKey(value))
                {
                    CopyBuiltinParameterFromHostByEnglishNameInDetail(connectTo, copyTypeParametersAlso, value, parameterInDetail, parameterInDetail.Definition.Name, false);
                    if (parameterInDetail.Definition.Name.StartsWith("#"))
                    {
                        //find parameter in english name and try to pass it as string to isolation thickness and diameter.
                        var parameterName = parameterInDetail.Definition.Name.Replace("#", "");
                        CopyBuiltinParameterFromHostByEnglishNameInDetail(connectTo, copyTypeParametersAlso, value, parameterInDetail, parameterName, true);
                    }
                }
            }

        }

        /// <summary>
        /// Indexes the outer map directly, so builtInCategory must already be a key, which both
        /// callers check first.
        /// </summary>
        private static void CopyBuiltinParameterFromHostByEnglishNameInDetail(Element connectTo, bool copyTypeParametersAlso, BuiltInCategory builtInCategory, Parameter parameterInDetail, string copyParameterName, bool trySetAsString = false)
        {
            bool resIsType = false;
            if (CategoryToEnParameterNameToBuiltInParameter[builtInCategory].ContainsKey(copyParameterName))
            {
                var parameterFrom = connectTo.GetParameter_InstanceOrType(CategoryToEnParameterNameToBuiltInParameter[builtInCategory][copyParameterName], out resIsType);
                CopyIfValid(copyTypeParametersAlso, parameterFrom, parameterInDetail, resIsType, trySetAsString);
            }
        }

        /// <summary>
        /// Skips null parameters and those without a definition, and keeps those whose group id
        /// equals pg; an empty list makes the caller's loop do nothing.
        /// </summary>
        private static List<Parameter> GetParametersInGroup(Element insertedElement, ForgeTypeId pg)
        {
            var result = new List<Parameter>();
            var parameters = ParameterUtilsAc.ParametersSet(insertedElement);
            foreach (Parameter parameter in parameters)
            {
                if (parameter?.Definition != null &&
                    parameter.Definition.GetParameterGroupForgeId() == pg)
                {
                    result.Add(parameter);
                }
            }
            return result;
        }

        /// <summary>
        /// parameterFrom is the host's parameter supplying the value, and parameterTo is the
        /// detail's parameter receiving it. A value found on the host type is copied only when
        /// copyTypeParametersAlso is set. With trySetAsString, a successful string copy ends here;
        /// otherwise execution falls through to SetParameterValue.
        /// </summary>
        private static void CopyIfValid(bool copyTypeParametersAlso, Parameter parameterFrom, Parameter parameterTo, bool isType, bool trySetAsString = false)
        {
            //CheckValidParameters => Modified to string when aassigning non string type
            if (parameterFrom != null && IsValidToCopy(parameterFrom, parameterTo, trySetAsString) && (!isType | copyTypeParametersAlso))
            {
                //if the target is not valid, set it as string, if this is possible.
                if (trySetAsString && parameterTo.TryToCopyAsString(parameterFrom, parameterFrom.GetParameterValue()))
                {
                    return;
                }
                parameterFrom.SetParameterValue(parameterTo);
            }
        }

        /// <summary>
        /// Accepts a String target whenever trySetAsString is set, whatever the source type.
        /// Otherwise it needs a source definition and equal storage types, so a Double host
        /// diameter is not copied into an Integer detail parameter. parameterTo is dereferenced, so
        /// it must not be null.
        /// </summary>
        public static bool IsValidToCopy(Parameter parameterFrom, Parameter parameterTo, bool trySetAsString)
        {
            if (trySetAsString && parameterTo.StorageType == StorageType.String)
            {
                return true;
            }
            return parameterFrom?.Definition != null && parameterTo.StorageType == parameterFrom.StorageType;
        }
    }
}
