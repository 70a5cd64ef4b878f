using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Comparers;
using LanmeNo.Utilities.Extensions;
using LanmeNo.ElementUtils.Properties;
using Document = Autodesk.Revit.DB.Document;

namespace LanmeNo.ElementUtils
{
    /// <summary>
    ///     A set of useful functions for working with element parameters.
    /// </summary>
    public static class ParameterUtilsAc
    {
        private static readonly long[] PhaseParameterIds = { -1012100, -1012101, -1012110 };
        private const long ViewDisciplineParameterId = -1005163;
        private const long RawIntegerParameterId = -1152375;

		public static ForgeTypeId GetParameterTypeForgeId(Definition definition)
        {
            try
            {
                return definition.GetDataType();
            }
            catch (Exception ex)
            {

            }

            return new ForgeTypeId();
        }

		public static ForgeTypeId GetParameterDisplayUnitsForgeId(Parameter p)
        {
            try
            {
                return p.GetUnitTypeId();
            }
            catch (Exception ex)
            {

            }

            return new ForgeTypeId();
        }

		public static ForgeTypeId GetParameterGroupForgeId(this Definition definition)
        {
            try
            {
                return definition.GetGroupTypeId();
            }
            catch (Exception ex)
            {

            }

            return new ForgeTypeId();
        }

        public static BuiltInParameter GetBuiltInParameterEnum(this Parameter p)
        {
            BuiltInParameter bip = BuiltInParameter.INVALID;
            try
            {
                if (p.Id.IntOrLong() < 0)
                {
                    bip = (BuiltInParameter)p.Id.IntOrLong();
														}
            }
            catch
            {

            }
            return bip;
        }

        public static BuiltInParameter GetBuiltInParameterEnum(ElementId id)
        {
            BuiltInParameter bip = BuiltInParameter.INVALID;
            try
            {
                if (id.IntOrLong() < 0)
                {
                    bip = (BuiltInParameter)id.IntOrLong();
                    }
            }
            catch
            {

            }
            return bip;
        }

        /// <summary>
        ///     Gets flag indicating if given parameter is visible or for internal use. (for ex. Prpject Name, Last revision and others)
        /// </summary>
        public static bool IsVisible(this Parameter p)
        {
            try
            {
                if ((object)p != null)
                {
                    ParameterSet parameters = ParametersSet(p.Element);
                        if ((object)parameters != null && parameters.Size > 0)
                        {
                            foreach (Parameter parameter in parameters)
                            {
                                if (p.Definition.Name == parameter.Definition.Name && p.Definition.GetDataType() == parameter.Definition.GetDataType() && GetParameterGroupForgeId(p.Definition) == ParameterUtilsAc.GetParameterGroupForgeId(parameter.Definition) &&
                                    p.StorageType == parameter.StorageType)
                                    return true;
                            }
							        }
                        else
                        {
                            if (p.Definition is ExternalDefinition)
                                return p.Definition is ExternalDefinition && (p.Definition as ExternalDefinition).Visible;
                            if (p.Definition is InternalDefinition)
                                return p.Definition is InternalDefinition && (p.Definition as InternalDefinition).Visible;
                        }
                }
            }
            catch (Exception ex)
            {

            }

            return false;
        }


        public static List<ForgeTypeId> GetListOfStandardGroupes()
        {
            List<ForgeTypeId> groups = new List<ForgeTypeId>();

            foreach (var v in ParameterUtils.GetAllBuiltInGroups())
            {
                groups.Add(v);
            }

            return groups;
        }

        public static Dictionary<string, ForgeTypeId> GetStandartGroupes()
        {
            Dictionary<string, ForgeTypeId> groups = new Dictionary<string, ForgeTypeId>();
            try
            {
                foreach (ForgeTypeId v in ParameterUtilsAc.GetListOfStandardGroupes())
                {
                    if (!groups.ContainsKey(LabelUtils.GetLabelForGroup(v)))
                    {
                        groups.Add(LabelUtils.GetLabelForGroup(v), v);
                    }
                    else
                    {
                        groups.Add(LabelUtils.GetLabelForGroup(v) + " (" + v.ToString() + ")", v);
                    }
                }
            }
            catch
            {
            }

            if (groups != null && groups.Count > 0)
            {
                try
                {
                    groups = groups.OrderBy(x => x.Key, new AlphanumComparatorIvariantCultureInfo<string>()).ToDictionary(k => k.Key, kv => kv.Value);
				}
                catch
                {

                }
            }

            return groups;
        }

        public static ForgeTypeId FindParameterBuiltInGroup(List<ForgeTypeId> availableGroups, string parameterGroupString,
            ForgeTypeId defaultGroup)
        {
            ForgeTypeId bTnGroup = defaultGroup;

            try
            {
                if (!string.IsNullOrWhiteSpace(parameterGroupString))
                {
                    foreach (ForgeTypeId group in availableGroups)
                    {
                        if (parameterGroupString == LabelUtils.GetLabelForGroup(group))
                        {
                            bTnGroup = group;
                            break;
                        }
                    }
                }
            }
            catch
            {
                bTnGroup = defaultGroup;
            }

            return bTnGroup;
        }

        public static bool IsParameterHidden(Definition parameterDefinition)
        {
            try
            {
                if (parameterDefinition is InternalDefinition)
                {
                    if (((InternalDefinition)parameterDefinition).Visible)
                        return false;
                }
                else if (parameterDefinition is ExternalDefinition)
                {
                    if (((ExternalDefinition)parameterDefinition).Visible)
                        return false;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
            }

            return true;
        }

        public static bool IsParameterValid(Parameter oParameter)
        {
            if (oParameter != null)
            {
                if (!oParameter.IsReadOnly)
                    return true;
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// This function will fetch element parameter. If multiple parameters with the same name are present will return first that's being found.
        /// </summary>
        /// <param name="element">Revit element</param>
        /// <param name="oBuiltInParameter">Built-in parameter.</param>
        /// <returns>Parameter as Parameter object or NULL.</returns>
        public static Parameter GetParameter(this Element element, BuiltInParameter oBuiltInParameter)
        {
            Parameter result = null;
            try
            {
                if (element != null)
                    result = element.get_Parameter(oBuiltInParameter);
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// This function will fetch element parameter by it's name. If multiple parameters with the same name are present will return first that's being found.
        /// </summary>
        /// <param name="elem">Revit element</param>
        /// <param name="name">Parameter name.</param>
        /// <param name="alternativeName">Parameter name used when the first one is not found.</param>
        /// <returns>Parameter as Parameter object or NULL.</returns>
        public static Parameter GetParameter(Element elem, string name, string alternativeName)
        {
            Parameter p = null;
            p = ParameterUtilsAc.GetParameter(elem, name);
            if (p == null)
                p = ParameterUtilsAc.GetParameter(elem, alternativeName);
            return p;
        }

        /// <summary>
        /// This function will try to fetch associated element type parameter.
        /// If multiple parameters with the same name are present will return first that's being found.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="parameterName"></param>
        /// <returns></returns>
        public static Parameter GetTypeParameter(this Element element, string parameterName)
        {
            try
            {
                Element elementType = ElementInfoUtils.GetObjectTypeAsElement(element);
                if (elementType != null)
                {
                    Parameter p = ParameterUtilsAc.GetParameter(elementType, parameterName);
                    if (p != null)
                        return p;
                }
            }
            catch (System.Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// This function will fetch element parameter by it's name. If multiple parameters with the same name are present will return first that's being found.
        /// </summary>
        /// <param name="element">Revit element</param>
        /// <param name="parameterName">Parameter name.</param>
        /// <returns>Parameter as Parameter object or NULL.</returns>
        public static Parameter GetParameter(this Element element, string parameterName)
        {
            return element?.LookupParameter(parameterName);
        }


        /// <summary>
        /// Gets element parameter by parameter name and by it's type - shared or project parameter - the first one, if found.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="parameterName"></param>
        /// <param name="isShared"></param>
        /// <returns></returns>
        public static Parameter GetParameterProjectOrShared(Element element, string parameterName, bool isShared)
        {
            try
            {
                return element?.GetParameters(parameterName)?.FirstOrDefault(x => x.IsShared == isShared);
            }
            catch
            {
            }

            return null;
        }


        /// <summary>
        /// This function will get parameter by BuiltInParameter parameter first from given element, then if not - from the associated element type.
        /// Take into account that if multiple parameters with the same name are present it will return the first one that's found.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="builtInParameter"></param>
        /// <returns></returns>
        public static Parameter GetParameter_InstanceOrType(Element element, BuiltInParameter builtInParameter)
        {
            try
            {
                Parameter p = ParameterUtilsAc.GetParameter(element, builtInParameter);
                if (p == null)
                {
                    Element elementType = ElementInfoUtils.GetObjectTypeAsElement(element);
                    if (elementType != null)
                    {
                        p = ParameterUtilsAc.GetParameter(elementType, builtInParameter);
                    }
                }

                return p;
            }
            catch (System.Exception ex)
            {
            }

            return null;
        }


        /// <summary>
        /// This function will try to fetch parameter by it's name first from given element, then if not found - from associated element type (Family Symbol).
        /// If multiple parameters with the same name are present will return first that's being found.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="parameterName"></param>
        /// <returns></returns>
        public static Parameter GetParameter_InstanceOrType(this Element element, string parameterName)
        {
            bool dummyIsType = false;
            return ParameterUtilsAc.GetParameter_InstanceOrType(element, parameterName, ref dummyIsType);
        }

        /// <summary>
        /// This function will get parameter first from given element and if not found then from associated element type (Family Symbol).
        /// Take into account that if multiple parameters with the same name are present it will return the first one that's found.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="parameterNames"></param>
        /// <returns></returns>
        public static Parameter GetParameter_InstanceOrType(this Element element, List<string> parameterNames)
        {
            try
            {
                if (element != null && !CollectionUtils.IsNullOrEmptyIList(parameterNames))
                {
                    foreach (string parameterName in parameterNames)
                    {
                        bool dummyIsType = false;
                        Parameter p = ParameterUtilsAc.GetParameter_InstanceOrType(element, parameterName, ref dummyIsType);
                        if (p != null)
                            return p;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// This function will attempt to get parameter by name first from given element, then if not found - from associated element type (Family Symbol).
        /// Take into account that if multiple parameters with the same name are present it will return the first one that's found.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="parameterName"></param>
        /// <param name="isType"></param>
        /// <returns></returns>
        public static Parameter GetParameter_InstanceOrType(this Element element, string parameterName, ref bool isType)
        {
            try
            {
                Parameter p = ParameterUtilsAc.GetParameter(element, parameterName);
                if (p != null)
                {
                    isType = false;
                    return p;
                }
                else
                {
                    Element elementType = ElementInfoUtils.GetObjectTypeAsElement(element);
                    if (elementType != null)
                    {
                        p = ParameterUtilsAc.GetParameter(elementType, parameterName);
                        if (p != null)
                        {
                            isType = true;
                            return p;
                        }
                    }
                }
            }
            catch
            {
            }

            return null;
        }


        /// <summary>
        /// This function will attempt to get parameter by BuiltInParameter first from given element, then if not found - from associated element type (Family Symbol).
        /// Take into account that if multiple parameters with the same name are present it will return the first one that's found.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="bic"></param>
        /// <param name="isType"></param>
        /// <returns></returns>
        public static Parameter GetParameter_InstanceOrType(Element element, BuiltInParameter bic, ref bool isType)
        {
            try
            {
                Parameter p = ParameterUtilsAc.GetParameter(element, bic);
                if (p != null)
                {
                    isType = false;
                    return p;
                }
                else
                {
                    Element elementType = ElementInfoUtils.GetObjectTypeAsElement(element);
                    if (elementType != null)
                    {
                        p = ParameterUtilsAc.GetParameter(elementType, bic);
                        if (p != null)
                        {
                            isType = true;
                            return p;
                        }
                    }
                }
            }
            catch
            {
            }

            return null;
        }





        /// <summary>
        /// This function will fetch value from element's parameter by built-in parameter.
        /// </summary>
        /// <param name="element">Revit element</param>
        /// <param name="builtInParameter">Built-in parameter.</param>
        /// <returns>Value of the parameter as Object Type, or NULL.</returns>
        public static object GetParameterValue(this Element element, BuiltInParameter builtInParameter)
        {
            if (element != null && builtInParameter != BuiltInParameter.INVALID)
            {
                Parameter p = element.get_Parameter(builtInParameter);
                if (p == null)
                    return null;

                return ParameterUtilsAc.GetParameterValue(p);
            }

            return null;
        }

        /// <summary>
        /// False if the BuiltInParameter does not exist in element. In this case value will be null. if no exception thrown.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="builtInParameter"></param>
        /// <param name="parameterExists"></param>
        /// <returns></returns>
        public static object GetParameterValue(Element element, BuiltInParameter builtInParameter, out bool parameterExists)
        {
            parameterExists = false;
            if (element != null && builtInParameter != BuiltInParameter.INVALID)
            {
                Parameter p = element.get_Parameter(builtInParameter);
                if (p == null)
                    return null;

                parameterExists = true;
                return ParameterUtilsAc.GetParameterValue(p);
            }

            return null;
        }

        /// <summary>
        /// This function will fetch value from parameter object.
        /// </summary>
        public static object GetParameterValue(this Parameter p)
        {
            try
            {
                if (p != null)
                {
                    switch (p.StorageType)
                    {
                        case StorageType.Double:
                            return p.AsDouble();
                        case StorageType.String:
                            return p.AsString();
                        case StorageType.ElementId:
                            return p.AsElementId();
                        case StorageType.Integer:
                            if (p.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                            {
                                if (p.AsInteger() == 1)
                                    return true;
                                else
                                    return false;
                            }
                            return p.AsInteger();
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// Returns element stored in element id parameter.
        /// </summary>
        public static Element GetParameterValueAsElement(Element element, BuiltInParameter oBuiltInParameter)
        {
            Parameter p = element.get_Parameter(oBuiltInParameter);
            return ParameterUtilsAc.GetParameterValueAsElement(element.Document, p);
        }

        /// <summary>
        /// Returns element stored by it's id in element id parameter.
        /// </summary>
        public static Element GetParameterValueAsElement(Document doc, Parameter p)
        {
            if (p == null)
                return null;

            ElementId elemId = ParameterUtilsAc.GetParameterValue(p) as ElementId;
            if (elemId != null && elemId != ElementId.InvalidElementId)
            {
                return LanmeNo.ElementUtils.CollectorUtils.GetElement(doc, elemId);
            }

            return null;
        }

        /// <summary>
        /// Returns element stored by it's id in element id parameter.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="parameterName"></param>
        /// <returns></returns>
        public static Element GetParameterValueAsElement(Element element, string parameterName)
        {
            Parameter p = ParameterUtilsAc.GetParameter(element, parameterName);
            return ParameterUtilsAc.GetParameterValueAsElement(element.Document, p);
        }

        /// <summary>
        /// This function will returns element id from element's id parameter value.
        /// </summary>
        public static ElementId GetParameterValueAsElementId(this Element element, BuiltInParameter oBuiltInParameter)
        {
            try
            {
                if (element == null)
                    return ElementId.InvalidElementId;

                Parameter p = element.get_Parameter(oBuiltInParameter);
                if (p == null)
                    return ElementId.InvalidElementId;

                ElementId elemId = ParameterUtilsAc.GetParameterValue(p) as ElementId;
                if (null != elemId)
                {
                    return elemId;
                }
            }
            catch (Exception ex)
            {
            }

            return ElementId.InvalidElementId;
        }

        /// <summary>
        /// This function will fetch the type and will get value from parameter as Element Id. 
        /// </summary>
        public static ElementId GetTypeParameterValueAsElementId(Element element, string parameterName)
        {
            try
            {
                Element elementType = ElementInfoUtils.GetObjectTypeAsElement(element);
                Parameter p = ParameterUtilsAc.GetParameter(elementType, parameterName);
                if (p == null)
                    return ElementId.InvalidElementId;

                ElementId elemId = ParameterUtilsAc.GetParameterValue(p) as ElementId;
                if (null != elemId)
                {
                    return elemId;
                }
            }
            catch
            {
            }

            return ElementId.InvalidElementId;
        }


        /// <summary>
        /// This function will fetch value from element parameter and return value as integer.
        /// </summary>
        public static int GetParameterValueAsInteger(this Element element, string parameterName, int defaultValue = 0)
        {
            try
            {
                return GetParameterValueAsInteger(GetParameter(element, parameterName), defaultValue);
            }
            catch
            {
            }

            return defaultValue;
        }

        public static int GetParameterValueAsInteger(Parameter p, int defaultValue)
        {
            try
            {
                if (p != null)
                {
                    if (p.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                    {
                        return (bool)GetParameterValue(p) ? 1 : 0;
                    }
                    else
                        return (int)GetParameterValue(p);
                }

            }
            catch
            {

            }
            return defaultValue;
        }

        /// <summary>
        /// This function will fetch value from parameter as a string value.
        /// </summary>
        public static string GetParameterValueAsStringNotNullable(this Parameter p, string defaultValue = "")
        {
            try
            {
                if(p == null)
												    return string.Empty;

				string returnValue = p.AsString();
			
				return returnValue == null ? defaultValue : returnValue;
            }
            catch
            {

            }

            return defaultValue;
        }

		/// <summary>
        /// This function will fetch value from parameter as a string value.
        /// </summary>
        public static string GetParameterValueAsValueStringNotNullable(Parameter p, string defaultValue)
        {
            try
            {
                if(p == null)
												    return string.Empty;

				string returnValue = p.AsValueString();
			
				return returnValue == null ? defaultValue : returnValue;
            }
            catch
            {

            }

            return defaultValue;
        }

        /// <summary>
        /// This function will fetch value from element parameter and return value as double.
        /// </summary>
        public static double GetParameterValueAsDouble(Element element, string parameterName, double defaultValue)
        {
            try
            {
                Parameter p = GetParameter(element, parameterName);
                if (p != null)
                    return (double)GetParameterValue(p);
            }
            catch
            {
            }

            return defaultValue;
        }

        /// <summary>
        /// This function will fetch value from element parameter and return value as double.
        /// </summary>
        public static double GetParameterValueAsDouble(Element element, BuiltInParameter parameterName, double defaultValue)
        {
            try
            {
                return (double)GetParameterValue(GetParameter(element, parameterName));
            }
            catch
            {
            }

            return defaultValue;
        }


        /// <summary>
        /// This function will fetch value from element parameter and return value as double.
        /// </summary>
        public static double GetParameterValueAsDoubleNotNullable(this Element oElement, BuiltInParameter paramName)
        {
            try
            {
                object value = GetParameterValue(oElement, paramName);
                if (value == null)
                    return 0;

                return Convert.ToDouble(value);
            }
            catch (Exception ex)
            {
            }

            return 0;
        }

        /// <summary>
        /// This function will fetch value from element parameter and return value as integer.
        /// </summary>
        public static int GetParameterValueAsInteger(this Element element, BuiltInParameter builtInParameter, int defaultValue)
        {
            try
            {
                Parameter p = element.get_Parameter(builtInParameter);
                if (p != null)
                {
                    return GetParameterValueAsInteger(p, defaultValue);
                }
            }
            catch
            {
            }

            return defaultValue;
        }


        /// <summary>
        /// Returns always a bool valug. No null.
        /// </summary>
        public static bool GetParameterValueAsBooleanNotNullable(this Element oElement, string name)
        {
            try
            {
                bool? param = GetParameterValueAsBooleanNullable(oElement, name);
                if (!param.HasValue)
                    return false;
                return param.Value;
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        /// <summary>
        /// Returns always a bool valug. No null.
        /// Will also try to fetch the parameter from the element type.
        /// </summary>
        public static bool GetParameterValueAsBooleanNotNullableInstanceOrType(this Element oElement, string name)
        {
            try
            {
                bool? param = GetParameterValueAsBooleanNullableInstanceOrType(oElement, name);
                if (!param.HasValue)
                    return false;
                return param.Value;
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        /// <summary>
        /// Returns always a bool valug. No null.
        /// </summary>
        public static bool GetParameterValueAsBooleanNotNullable(this Element oElement, BuiltInParameter builtInParameter)
        {
            try
            {
                bool? param = GetParameterValueAsBooleanNullable(oElement, builtInParameter);
                if (!param.HasValue)
                    return false;
                return param.Value;
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        /// <summary>
        /// This function will set the value for boolean parameter if not already equal to given value.
        /// </summary>
        public static bool SetBooleanValueIfExistingValueIsDifferent(Element element, string parameterName, bool setValue)
        {
            try
            {
                Parameter p = GetParameter(element, parameterName);
                if (p == null)
                    return false;
                var oldValue = GetParameterValue(p);
                if (oldValue == null)
                    return false;
                if (Convert.ToBoolean(oldValue) != setValue)
                    return SetParameterValue(p, setValue);
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Returns parameter value as nullable bool type. Returns null if the parameter has no value and false if conversion fails. No exception will be thrown.
        /// </summary>
        /// <param name="oElement"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool? GetParameterValueAsBooleanNullable(Element oElement, string name)
        {
            try
            {
                var val = GetParameterValue(oElement, name);
                if (val == null)
                    return null;
                return Convert.ToBoolean(val);
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        /// <summary>
        /// Returns parameter value as nullable bool type. Returns null if the parameter has no value and false if conversion fails. No exception will be thrown.
        /// </summary>
        public static bool? GetParameterValueAsBooleanNullableInstanceOrType(Element oElement, string name)
        {
            try
            {
                var val = GetParameterValue(oElement, name);
                if (val == null)
                {
                    Element elementType = ElementInfoUtils.GetObjectTypeAsElement(oElement);
                    if (elementType != null)
                    {
                        val = GetParameterValue(elementType, name);
                        if (val != null)
                            return Convert.ToBoolean(val);
                    }
                    return null;
                }
                return Convert.ToBoolean(val);
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        /// <summary>
        /// Returns parameter value as nullable bool type. Returns null if the parameter has no value and false if conversion fails. No exception will be thrown.
        /// </summary>
        public static bool? GetParameterValueAsBooleanNullable(Element oElement, BuiltInParameter builtInParameter)
        {
            try
            {
                var val = GetParameterValue(oElement, builtInParameter);
                if (val == null)
                    return null;
                return Convert.ToBoolean(val);
            }
            catch (Exception ex)
            {
            }
            return false;
        }


        /// <summary>
        /// This function will fetch value from element parameter.
        /// </summary>
        public static object GetParameterValue(this Element element, string parameterName)
        {
            try
            {
                Parameter p = GetParameter(element, parameterName);
                if (p == null)
                    return null;

                return GetParameterValue(p);
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// This function will fetch value from element parameter.
        /// parameterExists is false if the parameter can not be found in the specified element. In this case the value will be null
        /// if no exception is thrown.
        /// </summary>
        public static object GetParameterValue(Element element, string parameterName, out bool parameterExists)
        {
            parameterExists = false;
            try
            {
                Parameter p = GetParameter(element, parameterName);
                if (p == null)
                    return null;

                parameterExists = true;
                return GetParameterValue(p);
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// nullable double fetch from element by bic name.
        /// </summary>
        /// <param name="oElement"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static double? GetParameterValueAsDoubleNullable(this Element oElement, BuiltInParameter param)
        {
            try
            {
                var l = GetParameterValue(oElement, param);
                if (l == null)
                    return null;
                return Convert.ToDouble(l);
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// nullable double fetch from element by parameter name.
        /// </summary>
        /// <param name="oElement"></param>
        /// <param name="paramName"></param>
        /// <returns></returns>
        public static double? GetParameterValueAsDoubleNullable(Element oElement, string paramName)
        {
            try
            {
                var l = GetParameterValue(oElement, paramName);
                if (l == null)
                    return null;
                return Convert.ToDouble(l);
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// nullable double fetch from parameter object.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public static double? GetParameterValueAsDoubleNullable(this Parameter parameter)
        {
            try
            {
                var l = GetParameterValue(parameter);
                if (l == null)
                    return null;
                return Convert.ToDouble(l);
            }
            catch (Exception ex)
            {
            }
            return null;
        }


        public static List<Parameter> GetElementParameters(this Element element, ForgeTypeId parameterType)
        {
            try
            {
                List<Parameter> parameters = new List<Parameter>();
                foreach (Parameter p in ParametersSet(element))
                {
                    if (p.Definition.GetDataType() == parameterType)
                        parameters.Add(p);
                }

                return parameters;
            }
            catch (Exception ex)
            {

            }

            return null;
        }

        public static Parameter GetMultiLanguageParameter(Element element, string parameterTranslations)
        {
            try
            {
                List<string> parameterNames = parameterTranslations.Split(';').ToList();
                return GetMultiLanguageParameter(element, parameterNames);
            }
            catch
            {
                return null;
            }
        }

        public static Parameter GetMultiLanguageParameter(this Element element, List<string> parameterNames)
        {
            Parameter p = null;
            try
            {
                foreach (string parameterName in parameterNames)
                {
                    p = GetParameter(element, parameterName.Trim());
                    if (p != null)
                        return p;
                }
            }
            catch
            {
            }

            return p;
        }

        /// <summary>
        /// Will try to find parameter by multilingual names, passed in string separated with ';'. Try with shared only
        /// </summary>
        public static Parameter GetMultiLanguageSharedParameter(Element element, string parameterTranslations)
        {
            try
            {
                string[] parameterNames = parameterTranslations.Split(';');
                return GetMultiLanguageSharedParameter(element, parameterNames.ToList());
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Will try to find parameter by multilingual names. Try with shared only
        /// </summary>
        /// <param name="element"></param>
        /// <param name="parameterTranslations"></param>
        /// <returns></returns> 
        public static Parameter GetMultiLanguageSharedParameter(this Element element, List<string> parameterTranslations)
        {
            try
            {
                List<Parameter> parameters = element.GetOrderedParameters().ToList();
                foreach (string sParameterName in parameterTranslations)
                {
                    Parameter parameter = parameters.Find(x => x != null && x.IsShared && x.Definition.Name == sParameterName);
                    if (parameter != null)
                        return parameter;
                }
            }
            catch
            {
            }

            return null;
        }





        /// <summary>
        /// from multiple params
        /// </summary>
        /// <param name="oElement"></param>
        /// <param name="parameterTranslations"></param>
        /// <returns></returns>
        public static double GetMultiLanguageParameterValueAsDoubleNotNullable(Element oElement, string parameterTranslations)
        {
            try
            {
                return GetParameterValueAsDoubleNotNullable(GetMultiLanguageParameter(oElement, parameterTranslations));
            }
            catch (Exception ex)
            {
            }

            return 0;
        }

        public static FamilyParameter GetMultiLanguageParameter(FamilyManager familyManager, string parameterTranslations)
        {
            try
            {
                string[] parameterNames = parameterTranslations.Split(';');
                FamilyParameter p = null;
                foreach (string parameterName in parameterNames)
                {
                    p = GetParameter(familyManager, parameterName.Trim());
                    if (p != null)
                        return p;
                }

                return p;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        ///     This function will attempt to find a parameter from a given list of names.
        /// </summary>
        /// <param name="oBeam"></param>
        /// <param name="parameterNames"></param>
        /// <returns></returns>
        public static Parameter GetParameter(Element oBeam, List<string> parameterNames)
        {
            try
            {
                if (oBeam != null)
                {
                    foreach (string parameterName in parameterNames)
                    {
                        var parameter = GetParameter(oBeam, parameterName);
                        if (parameter != null)
                            return parameter;
                    }

                    ElementType beamType = CollectorUtils.GetObjectType(oBeam);
                    if (beamType != null)
                    {
                        foreach (string parameterName in parameterNames)
                        {
                            Parameter parameter = ParameterUtilsAc.GetParameter(beamType, parameterName);
                            if (parameter != null)
                                return parameter;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        ///     Sets parameter value in string format.
        /// </summary>
        public static bool SetParameterValue(Parameter p, string value)
        {
            try
            {
                if (!p.IsReadOnly)
                    return p.Set(value);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        ///     Sets parameter value in integer format.
        /// </summary>
        public static bool SetParameterValue(Parameter p, int value)
        {
            try
            {
                if (!p.IsReadOnly)
                    return p.Set(value);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        ///     Sets parameter value in element id format.
        /// </summary>
        public static bool SetParameterValue(Parameter p, ElementId value)
        {
            try
            {
                if (!p.IsReadOnly)
                    return p.Set(value);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        ///     Sets parameter value in double format.
        /// </summary>
        public static bool SetParameterValue(this Parameter p, double value)
        {
            try
            {
                if (p != null && !p.IsReadOnly)
                    return p.Set(value);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        ///     Sets parameter value according to the type of the given value. Null resets the parameter.
        /// </summary>
        public static bool SetParameterValue(this Parameter p, object value)
        {
            try
            {
                if (p == null)
                    return false;

                if (value is DBNull == false && value != null)
                {
                    if (!p.IsReadOnly)
                    {
                        if (value is string)
                        {
                            string s = value.ToString();
                            return p.Set(s);
                        }
                        else if (value is double)
                        {
                            double d = (double)value;
                            return p.Set(d);
                        }
                        else if (value is decimal)
                        {
                            double d = Convert.ToDouble(value);
                            return p.Set(d);
                        }
                        else if (value is Element)
                        {
                            ElementId elId = (value as Element).Id;
                            return p.Set(elId);
                        }
                        else if (value is ElementId)
                        {
                            ElementId elId = value as ElementId;
                            return p.Set(elId);
                        }
                        else if (value is int)
                        {
                            int i = (int)value;
                            return p.Set(i);
                        }
                        else if (value is bool)
                        {
                            bool b = (bool)value;
                            int i = 0;
                            if (b)
                                i = 1;
                            return p.Set(i);
                        }
                    }
                }

                if (value is DBNull || value == null)
                {
                    switch (p.StorageType)
                    {
                        case StorageType.Double:
                            return p.Set(0d);
                        case StorageType.ElementId:
                            return p.Set(ElementId.InvalidElementId);
                        case StorageType.String:
                            return p.Set(string.Empty);
                        case StorageType.Integer:
                            return p.Set(0);
                    }
                }
            }
            catch
            {
            }

            return false;
        }


        /// <summary>
        /// Set value into double parameter.
        /// Original set supports value in ft. This function supports ft and inch values passed as strings.
        /// Uses UnitUtils.ConvertToInternalUnits function.
        /// Supports value set as double as well. Will convert to internal units.
        /// If value is string - will consider it as set in ft, and will try to convert it to internal units.
        /// </summary>
        public static bool SetParameterValueNonApi(Document doc, Parameter p, object value)
        {
            try
            {
                if (value is DBNull == false && value != null && p.StorageType == StorageType.Double)
                {
                        if (value is string)
                        {
                            double d = 0;
                            if (DoubleUtilities.TryParse((string)value, ref d))
                            {
                                d = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToInternalUnitsParameter(d, p);
                                return p.Set(d);
                            }
                            else if (MyUnit.ConvertToApiFromVisibleStringValue((string)value, doc.GetUnits(),
                                p.Definition.GetDataType(), ref d))
                            {
                                return p.Set(d);
                            }
                        }
                        else
                        {
                            double d = MyUnit.ConvertToInternalUnitsParameter((double)value, p);
                            return p.Set(d);
                        }
                }
                else
                {
                    return SetParameterValue(p, value);
                }
            }
            catch
            {

            }

            return false;
        }

        /// <summary>
        ///     Sets parameter value by provided BuiltInParameter and element.
        /// </summary>
        public static bool SetParameterValue(this Element element, BuiltInParameter builtInParameter, string value)
        {
            Parameter p = element.get_Parameter(builtInParameter);
            return p != null && ParameterUtilsAc.SetParameterValue(p, value);
        }

        /// <summary>
        ///     Sets the element id value of the element's parameter of that name.
        /// </summary>
        public static bool SetParameterValue(this Element element, string parameterName, ElementId value)
        {
            Parameter p = GetParameter(element, parameterName);
            return p != null && ParameterUtilsAc.SetParameterValue(p, value);
        }

        /// <summary>
        ///     Sets parameter value by provided BuiltInParameter and element.
        /// </summary>
        public static bool SetParameterValue(this Element element, BuiltInParameter builtInParameter, double value)
        {
            Parameter p = element.get_Parameter(builtInParameter);
            return p != null && ParameterUtilsAc.SetParameterValue(p, value);
        }

        /// <summary>
        ///     Sets parameter value by provided BuiltInParameter and element.
        /// </summary>
        public static bool SetParameterValue(this Element element, BuiltInParameter builtInParameter, bool value)
        {
            Parameter p = element.get_Parameter(builtInParameter);
            return p != null && ParameterUtilsAc.SetParameterValue(p, value);
        }

        /// <summary>
        ///     Sets parameter value by provided BuiltInParameter and element.
        /// </summary>
        public static bool SetParameterValue(Element element, BuiltInParameter builtInParameter, int value)
        {
            Parameter p = element.get_Parameter(builtInParameter);
            return p != null && ParameterUtilsAc.SetParameterValue(p, value);
        }

        /// <summary>
        ///     Sets parameter value by provided BuiltInParameter and element.
        /// </summary>
        public static bool SetParameterValue(this Element element, BuiltInParameter builtInParameter, ElementId value)
        {
            Parameter p = element.get_Parameter(builtInParameter);
            return p != null && ParameterUtilsAc.SetParameterValue(p, value);
        }

        /// <summary>
        ///     Sets parameter value by parameter name identifier.
        /// </summary>
        public static bool SetParameterValue(this Element element, string parameterName, string value)
        {
                if (element == null)
                    return false;

                Parameter p = GetParameter(element, parameterName);
                return p != null && ParameterUtilsAc.SetParameterValue(p, value);
        }

        /// <summary>
        ///     Sets parameter value by parameter name identifier.
        /// </summary>
        public static bool SetParameterValue(this Element element, string parameterName, double value)
        {
            Parameter p = GetParameter(element, parameterName);
            return p != null && ParameterUtilsAc.SetParameterValue(p, value);
        }

        /// <summary>
        ///     Sets parameter value by parameter name identifier.
        /// </summary>
        public static bool SetParameterValue(this Element element, string parameterName, int value)
        {
            Parameter p = GetParameter(element, parameterName);
            return p != null && ParameterUtilsAc.SetParameterValue(p, value);
        }

        /// <summary>
        ///     Sets a yes/no parameter by parameter name identifier.
        /// </summary>
        public static bool SetParameterValue(this Element element, string parameterName, bool value)
        {
            Parameter p = GetParameter(element, parameterName);
            return p != null && ParameterUtilsAc.SetParameterValue(p, value ? 1 : 0);
        }

        /// <summary>
        ///     Sets parameter value by parameter name identifier.
        /// </summary>
        public static bool SetParameterValue(this Element element, string parameterName, object value)
        {
            Parameter p = GetParameter(element, parameterName);
            return p != null && ParameterUtilsAc.SetParameterValue(p, value);
        }

        /// <summary>
        ///     Sets parameter value by provided parameter name in Family.
        /// </summary>
        public static bool SetParameterValue(FamilyManager familyManager, string parameterName, double value)
        {
            FamilyParameter p = GetParameter(familyManager, parameterName);
            return p != null && Set(familyManager, p, value);
        }

        /// <summary>
        ///     Sets parameter value by provided parameter name in Family.
        /// </summary>
        public static bool SetParameterValue(FamilyManager familyManager, string parameterName, string value)
        {
            FamilyParameter p = GetParameter(familyManager, parameterName);
            return p != null && Set(familyManager, p, value);
        }

        /// <summary>
        ///     Sets parameter value by provided parameter name in Family.
        /// </summary>
        public static bool SetParameterValue(FamilyManager familyManager, string parameterName, object value)
        {
            if (value is double)
                return SetParameterValue(familyManager, parameterName, (double)value);
            else if (value is string)
                return SetParameterValue(familyManager, parameterName, (string)value);
            return false;
        }

        /// <summary>
        ///     Sets parameter value by provided BuiltInParameter and element.
        /// </summary>
        public static bool SetParameterValue(Element element, BuiltInParameter bic, object value)
        {
            Parameter p = element.get_Parameter(bic);
            return p != null && ParameterUtilsAc.SetParameterValue(p, value);
        }

        /// <summary>
        ///     Copies value from one parameter to another.
        /// </summary>
        public static bool CopyParameterValue(this Element from, Element to, BuiltInParameter bic)
        {
            try
            {
                if (from != null && to != null)
                {
                    return SetParameterValue(to, bic, GetParameterValue(from, bic));
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        ///     Copies value from one parameter to another.
        /// </summary>
        public static bool CopyParameterValue(this Element from, Element to, string parameterName)
        {
            try
            {
                if (from != null && to != null)
                {
                    return SetParameterValue(to, parameterName, GetParameterValue(from, parameterName));
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        ///     This function will set parameter value to element. Value is converted to given type.
        /// </summary>
        public static bool SetParameterValue(Element element, string parameterName, object value, Type type)
        {
            Parameter p = GetParameter(element, parameterName);
            if (p != null)
            {
                try
                {
                    object o = Convert.ChangeType(value, type);
                    return SetParameterValue(p, o);
                }
                catch
                {
                }
            }

            return false;
        }

        /// <summary>
        /// First it tries to assign to instance parameter, then if it can not fetch parameter with the given name from instance, it will get the type from this element and will try to assign to type.
        /// No exception is thrown here.
        /// </summary>
        public static bool SetParameterValueInstanceOrType(Element element, string parameterName, object value)
        {
            Parameter p = GetParameter(element, parameterName);
            if (p != null)
                return SetParameterValue(p, value);
            else
            {
                Element elementType = ElementInfoUtils.GetObjectTypeAsElement(element);
                if (elementType != null)
                {
                    p = GetParameter(elementType, parameterName);
                    if (p != null)
                        return SetParameterValue(p, value);
                }
            }
            return false;
        }

        /// <summary>
        /// Sets value to the only editable parameter in a given element.
        /// If more than one available will not do anything and will return false.
        /// </summary>
        public static bool SetParameterSingleValue1(Element element, string value)
        {
            ParameterSet eps = ParametersSet(element);
            List<Parameter> editableParams = new List<Parameter>();
            foreach (Parameter ep in eps)
                if (!ep.IsReadOnly)
                    editableParams.Add(ep);

            if (editableParams.Count == 1)
                return ParameterUtilsAc.SetParameterValue(editableParams[0], value);

            return false;
        }

        /// <summary>
        /// Copies value stored in one parameter to another.
        /// </summary>
        public static void SetParameterValue(this Parameter parameterFrom, Parameter parameterTo)
        {
            if (parameterTo == null || parameterFrom == null)
                return;

            //at least one must have a value
            if (!parameterFrom.HasValue && !parameterTo.HasValue)
                return;

            if (parameterTo.StorageType == StorageType.Double)
            {
                double val = parameterFrom.AsDouble();
                if (parameterFrom.StorageType == StorageType.Double)
                {
                    try
                    {
                        if (!parameterTo.IsReadOnly)
                            parameterTo.Set(val);
                    }
                    catch
                    {
                    }
                }
            }
            else if (parameterTo.StorageType == StorageType.ElementId)
            {
                ElementId val = parameterFrom.AsElementId();
                try
                {
                    if (!parameterTo.IsReadOnly)
                        parameterTo.Set(val);
                }
                catch
                {
                }
            }
            else if (parameterTo.StorageType == StorageType.Integer)
            {
                int val = parameterFrom.AsInteger();
                if (parameterFrom.StorageType == StorageType.Integer)
                {
                    try
                    {
                        if (!parameterTo.IsReadOnly)
                            parameterTo.Set(val);
                    }
                    catch
                    {
                    }
                }
            }
            else if (parameterTo.StorageType == StorageType.String)
            {
                String val = "";
                switch (parameterFrom.StorageType)
                {
                    case StorageType.String:
                        val = parameterFrom.AsString();
                        break;
                    case StorageType.ElementId:
                        val = parameterFrom.AsValueString();
                        break;
                }

                try
                {
                    if (!parameterTo.IsReadOnly)
                        parameterTo.Set(val);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns the value of the only editable parameter in a given element as string.
        /// If more than one is available returns an empty string.
        /// </summary>
        public static string GetParameterSingleValueAsString1(Element element)
        {
            try
            {
                ParameterSet eps = ParametersSet(element);
                List<Parameter> editableParams = new List<Parameter>();
                foreach (Parameter ep in eps)
                    if (!ep.IsReadOnly)
                        editableParams.Add(ep);

                if (editableParams.Count == 1)
                    return GetParameterValueString(editableParams[0]);
            }
            catch
            {
            }

            return "";
        }

        /// <summary>
        /// Copies values of all parameters of the source element into the editable parameters of the destination element.
        /// </summary>
        public static void CopyAllInstanceParameters(Element source, Element destination, bool exludePhase = false, bool excludeMark = false, bool doNotAssignNull = false)
        {
            foreach (Parameter sourceParameter in ParametersSet(source))
            {
                try
                {
                    Parameter destinationParameter = null;
                    InternalDefinition internalDefinition = sourceParameter.Definition as InternalDefinition;
                    if (internalDefinition != null && internalDefinition.BuiltInParameter != BuiltInParameter.INVALID)
                    {
                        if (exludePhase && PhaseParameterIds.Contains((long)internalDefinition.BuiltInParameter))
                            continue;

                        if (excludeMark && internalDefinition.BuiltInParameter == BuiltInParameter.ALL_MODEL_MARK)
                            continue;

                        destinationParameter = GetParameter(destination, internalDefinition.BuiltInParameter);
                    }
                    else
                    {
                        destinationParameter = GetParameter(destination, sourceParameter.Definition.Name);
                    }

                    if (destinationParameter != null && !destinationParameter.IsReadOnly)
                    {
                        object value = GetParameterValue(sourceParameter);
                        if (doNotAssignNull && value == null)
                            continue;

                        SetParameterValue(destinationParameter, value);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Fills every editable parameter of the destination element with the value of the same named instance or type parameter of the source element.
        /// </summary>
        public static void CopyAllInstanceOrTypeParameters(Element source, Element destination)
        {
            foreach (Parameter destinationParameter in ParametersSet(destination))
            {
                try
                {
                    if (destinationParameter != null && !destinationParameter.IsReadOnly)
                    {
                        object value = GetParameterValueInstaceOrType(source, destinationParameter.Definition.Name);
                        if (value != null)
                            SetParameterValue(destinationParameter, value);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Fetches parameter value from the instance, and if there is none - from the element type.
        /// </summary>
        public static object GetParameterValueInstaceOrType(this Element _element, string ParameterName)
        {
            Parameter p = null;
            return GetParameterValueInstaceOrType(_element, ParameterName, ref p);
        }

        public static string GetParameterValueInstaceOrTypeAsStringNotNullable(this Element _element, string ParameterName)
        {
            try
            {
                object value = GetParameterValueInstaceOrType(_element, ParameterName);
                if (value != null && value is string)
                    return value.ToString();
            }
            catch
            {
            }

            return string.Empty;
        }

        public static double GetParameterValueInstaceOrTypeDoubleNotNulable(this Element _element, string ParameterName)
        {
            double result = 0;
            try
            {
                Parameter p = null;
                object value = GetParameterValueInstaceOrType(_element, ParameterName, ref p);
                if (value != null)
                    result = (double)value;
            }
            catch
            {
            }

            return result;
        }

        public static double GetParameterValueInstaceOrTypeDoubleNotNulable(Element _element, string ParameterName, out Parameter p)
        {
            p = null;
            double result = 0;
            try
            {
                object value = GetParameterValueInstaceOrType(_element, ParameterName, ref p);
                if (value != null)
                    result = (double)value;
            }
            catch
            {
            }

            return result;
        }

        public static double GetParameterValueInstaceOrTypeDoubleNotNulable(Element _element, BuiltInParameter bic, out Parameter p)
        {
            p = null;
            double result = 0;
            try
            {
                object value = GetParameterValueInstaceOrType(_element, bic, ref p);
                if (value != null)
                    result = (double)value;
            }
            catch
            {
            }

            return result;
        }

        public static int GetParameterValueInstaceOrTypeIntegerNotNulable(this Element _element, string ParameterName)
        {
            int result = 0;
            try
            {
                Parameter p = null;
                object value = GetParameterValueInstaceOrType(_element, ParameterName, ref p);
                if (value != null)
                    result = value is bool ? ((bool)value ? 1 : 0) : (int)value;
            }
            catch
            {
            }

            return result;
        }

        public static bool GetParameterValueInstaceOrTypeBooleanNotNulable(this Element _element, string ParameterName)
        {
            try
            {
                if (_element != null)
                {
                    Parameter p = null;
                    object value = GetParameterValueInstaceOrType(_element, ParameterName, ref p);
                    bool result = false;
                    if (value != null && bool.TryParse(value.ToString(), out result))
                        return result;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Fetches parameter value from the instance, and if there is none - from the element type. The parameter used is returned in p.
        /// </summary>
        public static object GetParameterValueInstaceOrType(Element _element, string parameterName, ref Parameter p)
        {
            try
            {
                object value = null;
                p = GetParameter(_element, parameterName);
                if (p != null)
                    value = GetParameterValue(p);

                if (value == null)
                {
                    Element elementType = ElementInfoUtils.GetObjectTypeAsElement(_element);
                    if (elementType != null)
                    {
                        p = GetParameter(elementType, parameterName);
                        if (p == null)
                            return null;

                        value = GetParameterValue(p);
                    }
                }

                return value;
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// Fetches parameter value from the instance, and if there is none - from the element type. The parameter used is returned in p.
        /// </summary>
        public static object GetParameterValueInstaceOrType(Element _element, BuiltInParameter bic, ref Parameter p)
        {
            try
            {
                object value = null;
                p = GetParameter(_element, bic);
                if (p != null)
                    value = GetParameterValue(p);

                if (value == null)
                {
                    Element elementType = ElementInfoUtils.GetObjectTypeAsElement(_element);
                    if (elementType != null)
                    {
                        p = GetParameter(elementType, bic);
                        if (p == null)
                            return null;

                        value = GetParameterValue(p);
                    }
                }

                return value;
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// Returns parameter value as string. Never returns null for a missing value.
        /// </summary>
        public static string GetParameterValueString(Parameter p, bool returnApiValueAsString = false)
        {
            try
            {
                switch (p?.StorageType)
                {
                    case StorageType.Double:
                        if (!returnApiValueAsString)
                        {
                            string valueString = p.AsValueString();
                            if (valueString == null)
                                return "";
                            return valueString;
                        }
                        return p.HasValue ? Convert.ToString(p.AsDouble()) : "";
                    case StorageType.String:
                        {
                            string value = p.AsString();
                            if (value == null)
                                return "";
                            return value;
                        }
                    case StorageType.ElementId:
                        if (!returnApiValueAsString)
                        {
                            ElementId elemId = ElementIdWrapper.Create(p.AsElementId().IntOrLong());
                            Element el = CollectorUtils.GetElement(p.Element.Document, elemId);
                            if (el == null || el.Name == null)
                                return p.AsValueString();
                            return el.Name;
                        }
                        return p.AsElementId().IntOrLong().ToString();
                    case StorageType.Integer:
                        {
                            InternalDefinition internalDefinition = p.Definition as InternalDefinition;
                            if ((long)internalDefinition.BuiltInParameter == ViewDisciplineParameterId)
                            {
                                int value = p.AsInteger();
                                if (Enum.IsDefined(typeof(ViewDiscipline), value))
                                    return ((ViewDiscipline)value).ToString();
                                return value.ToString();
                            }

                            if ((long)internalDefinition.BuiltInParameter == RawIntegerParameterId)
                                return Convert.ToString(p.AsInteger());

                            if (p.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                            {
                                if (p.AsInteger() == 1)
                                    return Convert.ToString(true);
                                return Convert.ToString(false);
                            }

                            string valueString = "";
                            try
                            {
                                valueString = p.AsValueString();
                            }
                            catch
                            {
                            }

                            if (!string.IsNullOrWhiteSpace(valueString))
                                return valueString;
                            return Convert.ToString(p.AsInteger());
                        }
                }
            }
            catch (Exception ex)
            {
            }

            return "";
        }

        public static string GetParameterValueString(this Element element, string parameterName)
        {
            try
            {
                if (element != null)
                {
                    Parameter p = GetParameter(element, parameterName);
                    if (p == null)
                        return "";
                    return GetParameterValueString(p);
                }
            }
            catch
            {
            }

            return "";
        }

        public static string GetTypeParameterValueString(this Element element, string parameterName)
        {
            try
            {
                if (element != null)
                {
                    Parameter p = GetParameter(ElementInfoUtils.GetObjectTypeAsElement(element), parameterName);
                    if (p == null)
                        return "";
                    return GetParameterValueString(p);
                }
            }
            catch
            {
            }

            return "";
        }

        public static string GetParameterValueString(this Element element, BuiltInParameter builtInParameter)
        {
            try
            {
                Parameter p = element?.get_Parameter(builtInParameter);
                if (p == null)
                    return "";
                return GetParameterValueString(p);
            }
            catch
            {
            }

            return "";
        }

        /// <summary>
        /// Copies values of all parameters of the source element into the same named editable parameters of the destination element, except the given parameter ids.
        /// </summary>
        public static void CopyAllInstanceParameters(Element source, Element destination, long[] exeptions)
        {
            foreach (Parameter sourceParameter in ParametersSet(source))
            {
                try
                {
                    Parameter destinationParameter = GetParameter(destination, sourceParameter.Definition.Name);
                    if (exeptions.Contains(destinationParameter.Id.IntOrLong()))
                        continue;

                    if (destinationParameter != null && !destinationParameter.IsReadOnly)
                    {
                        object value = GetParameterValue(sourceParameter);
                        SetParameterValue(destinationParameter, value);
                    }
                }
                catch
                {
                }
            }
        }

        public static object GetValue(Element elem, string name, string alternativeName)
        {
            Parameter p = GetParameter(elem, name, alternativeName);
            if (p != null)
                return GetParameterValue(p);
            return null;
        }

        /// <summary>
        /// This function will fetch value from element parameter and return value as double.
        /// </summary>
        public static double GetParameterValueAsDoubleNotNullable(this Element oElement, string paramName)
        {
            try
            {
                if (oElement == null)
                    return 0;

                object value = GetParameterValue(oElement, paramName);
                if (value == null)
                    return 0;

                return Convert.ToDouble(value);
            }
            catch (Exception ex)
            {
            }

            return 0;
        }

        /// <summary>
        /// This function will fetch value from parameter and return value as double.
        /// </summary>
        public static double GetParameterValueAsDoubleNotNullable(this Parameter param)
        {
            try
            {
                object value = GetParameterValue(param);
                if (value == null)
                    return 0;

                if (value is double)
                    return (double)value;

                double d;
                if (double.TryParse(value.ToString(), out d))
                    return d;

                return 0;
            }
            catch (Exception ex)
            {
            }

            return 0;
        }

        public static void SetParameterValues(this Element element, Dictionary<string, object> parameters)
        {
            foreach (KeyValuePair<string, object> parameter in parameters)
            {
                Parameter p = GetParameter(element, parameter.Key);
                if (p != null)
                    SetParameterValue(p, parameter.Value);
            }
        }

        public static bool SetParameterValueString(Parameter p, string value)
        {
            try
            {
                return p.SetValueString(value);
            }
            catch
            {
            }

            return false;
        }

        public static bool SetParameterValueString(Element element, string parameterName, string value)
        {
            try
            {
                Parameter p = GetParameter(element, parameterName);
                if (p != null)
                {
                    if (p.StorageType == StorageType.String)
                        return p.Set(value);
                    return SetParameterValueString(p, value);
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Checks if the given text can be used as value for a parameter of the given type.
        /// </summary>
        public static bool ValidateValue(Document doc, bool isDouble, StorageType storageType, ForgeTypeId parameterType, string value)
        {
            if (isDouble)
            {
                bool isValid = false;
                if (MyUnit.IsValidUnitType(parameterType))
                    MyUnit.ConvertToApiFromVisibleStringValue(value, doc, parameterType, ref isValid);

                if (!isValid)
                {
                    double d = 0;
                    if (!double.TryParse(value, out d))
                        return false;
                }
            }
            else if (storageType == StorageType.Integer)
            {
                if (parameterType == SpecTypeId.Boolean.YesNo)
                {
                    if (!value.ToLower().Equals("true") && !value.ToLower().Equals("false"))
                        return false;
                }
                else
                {
                    int i = 0;
                    if (!int.TryParse(value, out i))
                        return false;
                }
            }

            return true;
        }


        /// <summary>
        ///     Retrieves length parameter from element as double or returns 0 if not found.
        /// </summary>
        public static double GetLengthByName(this Element element)
        {
            try
            {
                var r = GetLengthByNameNullable(element);
                if (!r.HasValue)
                    return 0;
                return r.Value;
            }
            catch (Exception ex)
            {
            }
            return 0;
        }

        /// <summary>
        /// nullable
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static double? GetLengthByNameNullable(Element element)
        {
            try
            {
                var names = Resources.mlLength.Split(';');

                Parameter p = null;
                foreach (var nameTranslation in names)
                {
                    p = ParameterUtilsAc.GetParameter(element, nameTranslation);
                    if (p != null && p.StorageType == StorageType.Double)
                        return p.AsDouble();
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        ///     This function will fetch parameter from element by given parameter.
        /// </summary>
        public static Parameter GetParameter(this Element element, Definition definition)
        {
            Parameter result = null;
            try
            {
                result = element.get_Parameter(definition);
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        ///     This function will fetch parameter from element by given parameter.
        /// </summary>
        public static Parameter GetParameter(FamilySymbol element, Definition definition)
        {
            Parameter result = null;
            try
            {
                result = element.get_Parameter(definition);
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        ///     This function will fetch parameter from element by given parameter.
        /// </summary>
        public static Parameter GetParameter(FamilyInstance element, Definition definition)
        {
            Parameter result = null;
            try
            {
                result = element.get_Parameter(definition);
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        ///     This function will fetch parameter from element by given name of parameter.
        /// </summary>
        public static FamilyParameter GetParameter(FamilyManager familyManager, string name,
            bool ignoreSpecialChars = true)
        {
            FamilyParameter result = null;
            try
            {
                result = familyManager.get_Parameter(name);

                if (result == null && ignoreSpecialChars)
                    result = familyManager.GetParameters().Where(w => w.Definition.Name.RemoveSpecialCharacters() == name.RemoveSpecialCharacters()).FirstOrDefault();
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        ///     This function will fetch parameter from element by given BuiltInParameter parameter.
        /// </summary>
        public static FamilyParameter GetParameter(FamilyManager familyManager, BuiltInParameter builtInParameter)
        {
            FamilyParameter result = null;
            try
            {
                result = familyManager.get_Parameter(builtInParameter);
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        ///     This function will add new parameter to family with given properties.
        /// </summary>
        public static FamilyParameter AddParameter(FamilyManager familyManager, string name, ForgeTypeId builtInParameterGroup, ForgeTypeId parameterType, bool instance)
        {
            FamilyParameter result = null;
            try
            {
                result = familyManager.AddParameter(name, builtInParameterGroup, parameterType, instance);
            }
            catch
            {
                result = null;
            }

            return result;
        }


        public static bool SetNonApi(Document familyDoc, FamilyParameter parameter, object value)
        {
            bool res = true;
            try
            {
                if (value is DBNull == false && value != null && parameter.StorageType == StorageType.Double)
                {
                        if (value is string)
                        {
                            double d = 0;
                            if (DoubleUtilities.TryParse((string)value, ref d))
                            {
                                d = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToInternalUnitsParameter(d, parameter);
                                familyDoc.FamilyManager.Set(parameter, d);
                            }
                            else if (MyUnit.ConvertToApiFromVisibleStringValue((string)value, familyDoc.GetUnits(),
                                    parameter.Definition.GetDataType(), ref d))
                            {
                                familyDoc.FamilyManager.Set(parameter, d);
                            }
                            else
                            {
                                res = false;
                            }
                        }
                        else
                        {
                            double d = MyUnit.ConvertToInternalUnitsParameter((double)value, parameter);
                            familyDoc.FamilyManager.Set(parameter, d);
                        }
                }
                else
                {
                        string asString = "";
                        try
                        {
                            asString = value.ToString();
                        }
                        catch
                        {
                        }
                        familyDoc.FamilyManager.Set(parameter, asString);
                }
            }
            catch
            {
                res = false;
            }

            return res;
        }

        /// <summary>
        ///     This function will set a value into given family parameter.
        /// </summary>
        public static bool Set(FamilyManager familyManager, FamilyParameter parameter, string value)
        {
            bool res = true;
            try
            {
                familyManager.Set(parameter, value);
            }
            catch
            {
                res = false;
            }

            return res;
        }

        /// <summary>
        ///     This function will set a value into given family parameter.
        /// </summary>
        public static bool Set(FamilyManager familyManager, FamilyParameter parameter, double value)
        {
            bool res = true;
            try
            {
                familyManager.Set(parameter, value);
            }
            catch
            {
                res = false;
            }

            return res;
        }

        /// <summary>
        /// This function will set a value string into given family parameter.
        /// </summary>
        public static bool SetValueString(FamilyManager familyManager, FamilyParameter parameter, string value)
        {
            bool res = true;
            try
            {
                familyManager.SetValueString(parameter, value);
            }
            catch
            {
                res = false;
            }

            return res;
        }


        public static string GetParameterValueAsString(Document familyDocument, FamilyType familyType, FamilyParameter familyParameter)
        {
            try
            {
                switch (familyParameter.StorageType)
                {
                    case StorageType.Double:
                        {
                            return familyType.AsValueString(familyParameter);
                        }
                    case StorageType.String:
                        return familyType.AsString(familyParameter);
                    case StorageType.ElementId:
                        {
                            ElementId elemId = familyType.AsElementId(familyParameter);
                            Element el = LanmeNo.ElementUtils.CollectorUtils.GetElement(familyDocument, elemId);
                            if (el != null)
                                return el.Name;
                            return string.Empty;
                        }
                    case StorageType.Integer:
                        {
                            if (familyParameter.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                            {
                                if (familyType.AsInteger(familyParameter) == 1)
                                    return Convert.ToString(true);
                                else
                                    return Convert.ToString(false);
                            }
                            return familyType.AsInteger(familyParameter).ToString();
                        }
                }
            }
            catch
            {
                return string.Empty;
            }

            return string.Empty;
        }





        public static List<ElementId> SetAllowVaryBetweenGroups(Document doc, Parameter p, bool varies)
        {
            return SetAllowVaryBetweenGroups(doc, p.Definition as InternalDefinition, varies);
        }

        public static List<ElementId> SetAllowVaryBetweenGroups(Document doc, InternalDefinition parameterInternalDef, bool varies)
        {
            List<ElementId> setToGroups = new List<ElementId>();
            try
            {
                setToGroups = parameterInternalDef.SetAllowVaryBetweenGroups(doc, varies).ToList();
            }
            catch
            {
            }

            return setToGroups;
        }

        public static List<ElementId> SetAllowVaryBetweenGroupsIfNot(Document doc, Parameter p)
        {
            try
            {
                var parameterDef = p.Definition as InternalDefinition;
                if (parameterDef != null && !parameterDef.VariesAcrossGroups)
                    return SetAllowVaryBetweenGroups(doc, parameterDef, true);
            }
            catch
            {

            }
            return null;
        }


        public static void SetVariesAcrossGroups(Document doc, ref List<long> parameterIdsSetForGroupsAsVariance, ref Parameter p)
        {
            if (!parameterIdsSetForGroupsAsVariance.Contains(p.Id.IntOrLong()))
            {
                try
                {
                    if (p != null && !(p.Definition as InternalDefinition).VariesAcrossGroups)
                    {
                        (p.Definition as InternalDefinition).SetAllowVaryBetweenGroups(doc, true);
                        parameterIdsSetForGroupsAsVariance.Add(p.Id.IntOrLong());
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        ///     Copies value of the given builtin parameter into the parameter with the given name.
        /// </summary>
        public static bool CopyParameter(Element oElement, BuiltInParameter bic, string parameterName)
        {
            try
            {
                return SetParameterValue(oElement, parameterName, GetParameterValue(oElement, bic));
            }
            catch
            {

            }

            return false;
        }


        /// <summary>
        ///     Copies one given to the second one given parameter.
        /// </summary>
        public static void CopyParameter(Element oElement, string copyFrom, string copyTo)
        {
            try
            {
                SetParameterValue(oElement, copyTo, GetParameterValue(oElement, copyFrom));
            }
            catch
            {

            }
        }

        /// <summary>
        ///     Copies one given to the second one given parameter.
        ///     First tries to find instance parameter values, if not found - then fetches it from element type.
        /// </summary>
        public static bool CopyParameterInstanceOrType(Element oElement, string copyFrom, string copyTo)
        {
            try
            {
                return SetParameterValueInstanceOrType(oElement, copyTo, GetParameterValueInstaceOrType(oElement, copyFrom));
            }
            catch
            {

            }

            return false;
        }


        /// <summary>
        /// This function will simply fetch parameter value from one element and will set it into another element.
        /// It will first try to fetch the parameter with the given name from the instance element and if it cant - then it will attempt to read it from the element type.
        /// It will also try to set it into the parameter with the same name from the element type if can not do it to the instance.
        /// </summary>
        public static bool CopyParameterInstanceOrType(Element elementTo, Element elementFrom, string parameterName)
        {
            try
            {
                return SetParameterValueInstanceOrType(elementTo, parameterName, GetParameterValueInstaceOrType(elementFrom, parameterName));
            }
            catch
            {

            }

            return false;
        }

        /// <summary>
        /// This function will simply fetch parameter value from one element and will set it into another element by another name.
        /// It will first try to fetch the parameter with the given 1st name from the instance element and if it cant - then it will attempt to read it from the element type.
        /// It will also try to set it into the parameter with the same name from the element type if can not do it to the instance.
        /// It will also try to set the value into the parameter with the 2nd name.
        /// </summary>
        public static bool CopyParameterInstanceOrType(Element elementTo, string parameterNameTo, Element elementFrom, string parameterNameFrom)
        {
            try
            {
                return SetParameterValueInstanceOrType(elementTo, parameterNameTo, GetParameterValueInstaceOrType(elementFrom, parameterNameFrom));
            }
            catch
            {

            }

            return false;
        }


        public static bool ContainsTypeParameter(List<string> parameterNames, List<Element> elements)
        {
            if (parameterNames != null && parameterNames.Count > 0 && elements != null && elements.Count > 0)
            {
                foreach (Element elem in elements)
                {
                    try
                    {
                        foreach (string pName in parameterNames)
                        {
                            bool isTypeParam = false;
                            Parameter p = ParameterUtilsAc.GetParameter_InstanceOrType(elem, pName, ref isTypeParam);
                            if (p != null && isTypeParam == true)
                                return true;
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return false;
        }

        /// <summary>
        ///     Returns true by given parameter name.
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="parameterName"></param>
        /// <returns></returns>
        public static bool HasParameter(this Element elem, string parameterName)
        {
            try
            {
                if (elem != null)
                {
                    return ParameterUtilsAc.GetParameter(elem, parameterName) != null;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        ///     Returns true by given parameter name.
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="parameterName"></param>
        /// <returns></returns>
        public static bool HasParameterInstanceOrType(Element elem, string parameterName)
        {
            try
            {
                if (elem != null)
                {
                    return ParameterUtilsAc.GetParameter_InstanceOrType(elem, parameterName) != null; // parameter fetching already fetches and instance or type parameter with the given name.
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        ///     Returns true by given built-in parameter.
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="bic"></param>
        /// <returns></returns>
        public static bool HasParameter(this Element elem, BuiltInParameter bic)
        {
            try
            {
                if (elem != null)
                {
                    return ParameterUtilsAc.GetParameter(elem, bic) != null;
                }
            }
            catch
            {
            }
            return false;
        }


        public static List<string> GetParameterNamesInGroup(Element element, ForgeTypeId parameterGroup)
        {
            List<string> pNames = new List<string>();
            try
            {
                if (element != null)
                {
                    foreach (Parameter p in element.Parameters)
                    {
                        if (ParameterUtilsAc.GetParameterGroupForgeId(p.Definition) == parameterGroup)
                            pNames.Add(p.Definition.Name);
                    }
                }
            }
            catch
            {

            }

            return pNames;
        }

        public static void CopyParameterValues(Element from, Element to, List<string> parameterNames)
        {
            try
            {
                foreach (string pName in parameterNames)
                {
                    ParameterUtilsAc.CopyParameterValue(from, to, pName);
                }                
            }
            catch
            {
            }
        }

        public static void CopyParameterValues(this Element from, Element to, List<Tuple<string, string>> parameterNames, Action<Element, string, object> onCopyParameter = null)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(parameterNames))
                {
                    foreach (var parameterName in parameterNames)
                    {
                        var value = ParameterUtilsAc.GetParameterValue(from, parameterName.Item2);
                        if (value != null)
                        {
                            ParameterUtilsAc.SetParameterValue(to, parameterName.Item1, value);
                            if (onCopyParameter != null)
                                onCopyParameter(to, parameterName.Item1, value);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public static void CopyParameterValues(Element from, Element to, List<BuiltInParameter> parameters)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(parameters))
                {
                    foreach (BuiltInParameter bic in parameters)
                    {
                        var value = ParameterUtilsAc.GetParameterValue(from, bic);
                        if (value != null)
                            ParameterUtilsAc.SetParameterValue(to, bic, value);
                    }
                }
            }
            catch
            {
            }
        }



        #region FamilyType Value
        /// <summary>
        ///     This function will fetch parameter value from family type and will return as a string.
        /// </summary>
        public static string GetParameterValueAsString(Document familyDocument, FamilyType familyType, FamilyParameter familyParameter, bool returnApi = false, bool forTypeCatalogExport = false)
        {
            try
            {
                switch (familyParameter.StorageType)
                {
                    case StorageType.Double:
                        {
                            string val = "";
                            if (forTypeCatalogExport && MyUnit.HasDisplayUnitType(familyParameter.Definition.GetDataType()))
                            {
                                double? asDouble = familyType.AsDouble(familyParameter);
                                if (asDouble != null)
                                {
                                    FormatOptions opt = null;
                                    try
                                    {
                                        opt = new FormatOptions((ForgeTypeId)familyParameter.GetUnitTypeId());
                                        if (familyParameter.GetUnitTypeId() == UnitTypeId.FractionalInches)
                                            opt.SetUnitTypeId(UnitTypeId.Inches);
                                        if (familyParameter.GetUnitTypeId() == UnitTypeId.FeetFractionalInches)
                                            opt.SetUnitTypeId(UnitTypeId.Feet);

                                        opt.Accuracy = 0.001;
                                    }
                                    catch
                                    {
                                    }
                                    val = MyUnit.ConvertFromApiToVisibleStringValue((double)asDouble, familyDocument, familyParameter, false, opt);
                                }
                                else
                                    return "";
                            }
                            else if (MyUnit.HasDisplayUnitType(familyParameter.Definition.GetDataType()) && returnApi)
                            {
                                val = familyType.AsDouble(familyParameter) != null ? familyType.AsDouble(familyParameter).ToString() : "";
                            }
                            else
                            {
                                val = familyType.AsValueString(familyParameter);
                            }

                            if (forTypeCatalogExport && !string.IsNullOrWhiteSpace(val) && val.Contains('.'))
                            {
                                val = val.TrimEnd('0');
                                var v2 = val.EndsWith(".");
                                if (v2)
                                    val = val.TrimEnd('.');
                            }
                            return val;
                        }
                    case StorageType.String:
                        return familyType.AsString(familyParameter);
                    case StorageType.ElementId:
                        {
                            ElementId elemId = familyType.AsElementId(familyParameter);
                            Element el = LanmeNo.ElementUtils.CollectorUtils.GetElement(familyDocument, elemId);
                            if (el != null)
                                return el.Name;
                            return string.Empty;
                        }
                    case StorageType.Integer:
                        {
                            if (returnApi)
                                return familyType.AsInteger(familyParameter).ToString();
                            else
                            {
                              	if(familyParameter.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                              	{
                                  if (familyType.AsInteger(familyParameter) == 1)
                                      return Convert.ToString(true);
                                  else
                                      return Convert.ToString(false);
                              	}
                                
                                return familyType.AsInteger(familyParameter).ToString();
                            }
                        }
                }
            }
            catch
            {
                return string.Empty;
            }

            return string.Empty;
        }


        public static ParameterSet ParametersSet(this Element e)
        {
            try
            {
                var parameters = e.GetOrderedParameters();
                if (parameters != null)
                {
                    var parameterSet = new ParameterSet();
                    foreach (var p in parameters)
                    {
                        parameterSet.Insert(p);
                    }

                    return parameterSet;
                }
            }
            catch
            {

            }

            return new ParameterSet();
        }

        public static IEnumerable<Parameter> Parameters(Element e)
        {
            if (e != null)
                foreach (var p in e.GetOrderedParameters())
                    yield return p;
        }

        /// <summary>
        ///     This function will fetch parameter value from one element and will set it into another element.
        /// </summary>
        public static void CopyParameter(Element to, string toName, Element from, string fromName)
        {
            try
            {
                if (from != null && to != null)
                {
                    SetParameterValue(to, toName, GetParameterValue(from, fromName));
                }
            }
            catch
            {

            }
        }

        /// <summary>
        ///     This function will fetch parameter value from one element and will set it into another element.
        /// </summary>
        public static void CopyParameter(Element to, Element from, BuiltInParameter bic)
        {
            try
            {
                if (from != null && to != null)
                {
                    SetParameterValue(to, bic, GetParameterValue(from, bic));
                }
            }
            catch
            {

            }
        }

        public static string GetMark(this Element element)
        {
            return ParameterUtilsAc.GetParameterValueString(element, BuiltInParameter.ALL_MODEL_MARK);
        }

        public static void SetMark(this Element element, string mark)
        {
            ParameterUtilsAc.SetParameterValue(element, BuiltInParameter.ALL_MODEL_MARK, mark);
        }

        #endregion


        public static void AssociateFamilyParameter(FamilyManager familyManager, string familyParamName, Element element, BuiltInParameter elementParamName)
        {
            var elementParam = ParameterUtilsAc.GetParameter(element, elementParamName);
            AssociateFamilyParameter(familyManager, familyParamName, elementParam);
        }

        public static void AssociateFamilyParameter(FamilyManager familyManager, string familyParamName, Element element, string elementParamName)
        {
            var elementParam = ParameterUtilsAc.GetParameter(element, elementParamName);
            AssociateFamilyParameter(familyManager, familyParamName, elementParam);
        }

        public static void AssociateFamilyParameter(FamilyManager familyManager, string familyParamName, Parameter elementParam)
        {
            var familyParam = ParameterUtilsAc.GetParameter(familyManager, familyParamName);
            if (familyParam != null && elementParam != null)
            {
                try
                {
                    familyManager.AssociateElementParameterToFamilyParameter(elementParam, familyParam);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// After SAT import.
        /// </summary>
        public static void CopyParameterValues(Element from, Element to, string toElementParameterPrefix)
        {
            if (from != null && to != null && !string.IsNullOrWhiteSpace(toElementParameterPrefix))
            {
                foreach (Parameter p in to.Parameters)
                {
                    if (p.Definition.Name.StartsWith(toElementParameterPrefix))
                        ParameterUtilsAc.CopyParameterValue(p, from, p.Definition.Name.Replace(toElementParameterPrefix, ""));
                }
            }
        }

        public static void CopyParameterValue(Parameter toParameter, Element fromElement, string parameterName)
        {
            Parameter fromParameter = ParameterUtilsAc.GetParameter(fromElement, parameterName);
            if (fromParameter != null)
            {
                if (!TryToCopyAsString(toParameter, fromParameter, ParameterUtilsAc.GetParameterValue(fromParameter)))
                    ParameterUtilsAc.SetParameterValue(toParameter, ParameterUtilsAc.GetParameterValue(fromParameter));
            }
        }

        /// <summary>
        /// After SAT import.
        /// </summary>
        public static void CopyParameterValues(this Element from, Element to, ForgeTypeId fromParameterGroup, string startsWith, bool takeNamesFromToElement = false, bool trySetAsString = false)
        {
            try
            {
                List<string> parameterNames = new List<string>();
                if (takeNamesFromToElement)
                {
                    parameterNames.AddRange(ParameterUtilsAc.GetParameterNamesInGroup(to, fromParameterGroup));

                    Element toElType = ElementInfoUtils.GetElementType(to);
                    if (toElType != null)
                        parameterNames.AddRange(ParameterUtilsAc.GetParameterNamesInGroup(toElType, fromParameterGroup));
                }
                else
                {
                    parameterNames = ParameterUtilsAc.GetParameterNamesInGroup(from, fromParameterGroup);

                    Element fromElType = ElementInfoUtils.GetElementType(from);
                    if (fromElType != null)
                        parameterNames.AddRange(ParameterUtilsAc.GetParameterNamesInGroup(fromElType, fromParameterGroup));
                }

                parameterNames = parameterNames.FindAll(x => x.StartsWith(startsWith)).Distinct().ToList();

                if (parameterNames.Count > 0)
                {
                    List<Tuple<string, string>> parametersToCopy = new List<Tuple<string, string>>();
                    if (takeNamesFromToElement)
                        parameterNames.ForEach(x => parametersToCopy.Add(new Tuple<string, string>(x, x.Replace(startsWith, ""))));
                    else
                        parameterNames.ForEach(x => parametersToCopy.Add(new Tuple<string, string>(x.Replace(startsWith, ""), x)));
                    ParameterUtilsAc.CopyParameterValuesInstanceOrType(from, to, parametersToCopy, trySetAsString);
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// When element(like direct shape e.g.) does not maintain Edit Type functionality.
        /// </summary>
        public static void CopyParameterValuesInstanceOrType(Element from, Element to, List<Tuple<string, string>> parameterNames, bool trySetAsString = false)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(parameterNames))
                {
                    foreach (var parameterName in parameterNames)
                    {
                        var value = ParameterUtilsAc.GetParameterValueInstaceOrType(from, parameterName.Item2);
                        if (value != null)
                        {
                            Parameter p = ParameterUtilsAc.GetParameter_InstanceOrType(to, parameterName.Item1);
                            if (p != null)
                            {
                                if (!trySetAsString || !TryToCopyAsString(p, ParameterUtilsAc.GetParameter_InstanceOrType(from, parameterName.Item2), value))
                                    ParameterUtilsAc.SetParameterValueInstanceOrType(to, parameterName.Item1, value);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// If the target is a string parameter, sets the source value into it as text.
        /// </summary>
        public static bool TryToCopyAsString(this Parameter targetP, Parameter sourceP, object fromValue)
        {
            if (targetP.StorageType == StorageType.String)
            {
                string v = GetParameterValueString(sourceP);
                if (string.IsNullOrWhiteSpace(v) && fromValue != null)
                    if (!string.IsNullOrWhiteSpace($"{fromValue}"))
                        v = $"{fromValue}";
                if (!string.IsNullOrWhiteSpace(v))
                {
                    ParameterUtilsAc.SetParameterValue(targetP, v);
                    return true;
                }
            }

            return false;
        }

        public static List<Parameter> GetParametersInGroupWhichStartWith(Element element, ForgeTypeId parameterGroup, string startsWith)
        {
            List<Parameter> pNames = new List<Parameter>();
            try
            {
                if (element != null)
                {
                    foreach (Parameter p in element.Parameters)
                    {
                        if (ParameterUtilsAc.GetParameterGroupForgeId(p.Definition) == parameterGroup)
                        {
                            if (startsWith != null && p.Definition.Name.StartsWith(startsWith))
                                pNames.Add(p);
                            else if (String.IsNullOrEmpty(startsWith))
                                pNames.Add(p);
                        }
                    }
                }
            }
            catch
            {

            }

            return pNames;
        }

        public static bool SetDescription(FamilyManager familyManager, FamilyParameter parameter, string value)
        {
            bool res = true;
            try
            {
                familyManager.SetDescription(parameter, value);
            }
            catch
            {
                res = false;
            }

            return res;
        }

        #region ClassificationAttributes

        public static BuiltInParameter GetAssemblyCode()
        {
            return BuiltInParameter.UNIFORMAT_CODE;
        }
        public static BuiltInParameter GetAssemblyDescription()
        {
            return BuiltInParameter.UNIFORMAT_DESCRIPTION;
        }
        public static BuiltInParameter GetClassificationDescription()
        {
            return BuiltInParameter.OMNICLASS_DESCRIPTION;
        }
        public static BuiltInParameter GetClassificationCode()
        {
            return BuiltInParameter.OMNICLASS_CODE;
        }
        #endregion
		}
}
