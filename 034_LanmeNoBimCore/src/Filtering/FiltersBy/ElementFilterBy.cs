/*
 * Builds ElementFilterBy descriptors for a Revit parameter, either from a Parameter instance or
 * from a BuiltInParameter plus storage type. Each descriptor bundles the comparers suited to the
 * storage type, a provider that reads the parameter from an element or its type, a checker for
 * entered criterion values, and converters in both directions between entered values and API
 * values. Choices depend on StorageType, refined by the data type spec for unit-bearing Doubles
 * and Yes/No integers. The built-in path never picks unit converters and only checks integer
 * input.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueConverter;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Common.ValueChecking;
using LanmeNo.BimCore.Services.Parameters.ParameterValues.Double;
using LanmeNo.BimCore.Services.Parameters;
using LanmeNo.Common.Filtering.Implementations.CriteriaComparers;
using LanmeNo.BimCore.Services.Parameters.ParameterValues.Integer;
using LanmeNo.BimCore.Services.Parameters.ParameterValues.String;
using LanmeNo.BimCore.Services.Parameters.ValueChecking;
using LanmeNo.BimCore.Services.Parameters.ValueConverter;
using LanmeNo.BimCore.Services.Parameters.ParameterValues.ElementId;
using LanmeNo.Common.ValueProviders.Implementations;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.ElementUtils.ExtensionMethods;

namespace LanmeNo.BimCore.Filtering.FiltersBy
{
    /// <summary>
    /// Plain holder. ValueProvider reads the value, Criterias lists the available comparisons, the
    /// checker validates input, and the two converters translate values toward and away from the
    /// API.
    /// </summary>
    public class ElementFilterBy<TElement,TParameter> : IFilterBy<TElement, TParameter, object>
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public IValueGeterAndSetter<TElement, TParameter, object> ValueProvider { get; set; }
        public List<ICriteriaComparer<TElement, TParameter, object>> Criterias { get; set; }
        public IValueCheckForObject CriteriaValueChecker { get; set; }
        public IValueConverter<object, object> CriteriaValueConverterToApi { get; set; }
        public IValueConverter<object, object> CriteriaValueConverterFromApi { get; set; }
    }

    public static class ElementFilterByFactory
    {
        /// <summary>
        /// Entry point for a Parameter instance. isTypeParameter selects the type-level parameter
        /// providers.
        /// </summary>
        public static ElementFilterBy<Element, Parameter> GetParameterFilter(
            Parameter parameter,
            Document doc,
            bool isTypeParameter = false
            )
        {
            return GetElementFilterByParameter(doc, parameter, isTypeParameter);
        }

        public static ElementFilterBy<Element, Parameter> GetBuiltinParameterFilter(
            BuiltInParameter bic,
            Document doc,
            StorageType storageType,
            ForgeTypeId pt = null,
            bool isTypeParameter = false
            )
        {
            // A null spec becomes an empty ForgeTypeId. An Integer built-in parameter therefore
            // gets the Yes/No criteria only when the caller passes that spec.
            pt ??= new ForgeTypeId();
            return GetElementFilterByBuiltinParameter(doc, bic, storageType, pt, isTypeParameter);
        }

        private static ElementFilterBy<Element, Parameter> GetElementFilterByParameter(Document doc, Parameter par, bool isTypeParameter = false)
        {
            // Name and Guid both take the definition name, so two parameters that share a name
            // produce descriptors with the same Guid.
            var result = new ElementFilterBy<Element, Parameter>()
            {
                Name = par.Definition.Name,
                Guid = par.Definition.Name,
                Criterias = GetCriterias(par.StorageType, par.Definition.GetDataType()),
                ValueProvider = GetValueProvider(par, isTypeParameter),
                CriteriaValueChecker = GetValueChecker(doc, par),
                CriteriaValueConverterToApi = GetValueConverterToApi(doc, par),
                CriteriaValueConverterFromApi = GetValueConverterFromApi(doc, par),
            };
            return result;
        }

        private static ElementFilterBy<Element, Parameter> GetElementFilterByBuiltinParameter(
            Document doc, 
            BuiltInParameter bic, 
            StorageType storageType, 
            ForgeTypeId pt,
            bool isTypeParameter = false
            )
        {
            // Guid is the enum's numeric value as text, so a value of 5 becomes "5". Name is
            // Revit's display label for that parameter.
            var result = new ElementFilterBy<Element, Parameter>()
            {
                Name = LabelUtils.GetLabelFor(bic),
                Guid = ((int)bic).ToString(),
                Criterias = GetCriterias(storageType, pt),
                ValueProvider = GetValueProvider(bic, storageType, isTypeParameter),
                CriteriaValueChecker = GetValueChecker(doc, bic, storageType),
                CriteriaValueConverterToApi = GetValueConverterToApi(doc, bic, storageType),
                CriteriaValueConverterFromApi = GetValueConverterFromApi(doc, bic, storageType),
            };
            return result;
        }

        public static List<ICriteriaComparer<Element, Parameter, object>> GetCriterias(StorageType storageType, ForgeTypeId pt)
        {
            var listEmptyCriteria = new List<ICriteriaComparer<Element, Parameter, object>>() 
            { 
                new EmptyCriteriaComparer<Element, Parameter>() 
            };

            var stringCriterias = CriteriaProvider<Element, Parameter>.GetAllStringCriteriaComparers();

            var doubleCriterias = CriteriaProvider<Element, Parameter>.GetAllDoubleCriteriaComparers();

            //Да/нет = (true, false)
            var yesNoCriterias = CriteriaProvider<Element, Parameter>.GetAllYesNoCriterias();

            // Double and non-Yes/No Integer get numeric comparers, String and ElementId share the
            // string comparers, and any other storage type, such as None, gets a list holding only
            // EmptyCriteriaComparer.
            switch (storageType)
            {
                case StorageType.Double:
                    return doubleCriterias;
                case StorageType.Integer:
                    // A Yes/No parameter stores 0 or 1 as an integer, so it needs the true/false
                    // comparers rather than numeric ones.
                    if (pt == SpecTypeId.Boolean.YesNo) { return yesNoCriterias; }
                    return doubleCriterias;
                case StorageType.String:
                    return stringCriterias;
                case StorageType.ElementId:
                    return stringCriterias;
                default:
                    return listEmptyCriteria;
            }
        }

        /// <summary>
        /// The storage type selects the typed provider. ElementId and None storage get
        /// EmptyValueProvider here, unlike in the built-in overload.
        /// </summary>
        public static IValueGeterAndSetter<Element, Parameter, object> GetValueProvider(Parameter par, bool isTypeParameter = false)
        {
            BuiltInParameter bic = BuiltInParameter.INVALID;
            // An internal definition reports its built-in parameter. Otherwise bic stays INVALID
            // and GetParameterProvider falls back to lookup by definition name.
            if (par.Definition is InternalDefinition internalDefinition)
            {
                bic = internalDefinition.BuiltInParameter;
            }

            if (par.StorageType == StorageType.Double) 
            { 
                return new DoubleByParamValueProvider(
                    GetParameterProvider(par.Definition.Name, bic, isTypeParameter), false
                );
            }

            else if (par.StorageType == StorageType.Integer) 
            { 
                return new IntegerByParamValueProvider(
                    GetParameterProvider(par.Definition.Name, bic, isTypeParameter)
                );
            }
            else if (par.StorageType == StorageType.String) 
            { 
                return new StringByParamValueProvider(
                    GetParameterProvider(par.Definition.Name, bic, isTypeParameter)
                );
            }

            else { return new EmptyValueProvider<Element, Parameter, object>(); }
        }
        /// <summary>
        /// Unlike the Parameter overload, this one also serves ElementId storage, choosing among
        /// three id providers.
        /// </summary>
        public static IValueGeterAndSetter<Element, Parameter, object> GetValueProvider(BuiltInParameter bic, StorageType storageType, bool isTypeParameter = false)
        {
            if (storageType == StorageType.Double) 
            { 
                return new DoubleByParamValueProvider(
                    GetParameterProvider(bic, isTypeParameter), false
                );
            }

            else if (storageType == StorageType.Integer) 
            { 
                return new IntegerByParamValueProvider(
                    GetParameterProvider(bic, isTypeParameter)
                );
            }
            else if (storageType == StorageType.String) 
            { 
                return new StringByParamValueProvider(
                    GetParameterProvider(bic, isTypeParameter)
                );
            }
            else if (storageType == StorageType.ElementId) 
            { 
                // The category parameter gets CategoryIdByParamValueProvider, and one other
                // built-in value cast from a number gets ElementIdByParamValueProvider. Every
                // remaining ElementId parameter gets ElementIdAsElementByParamValueProvider.
                if (bic == BuiltInParameter.ELEM_CATEGORY_PARAM) { 
                    return new CategoryIdByParamValueProvider( GetParameterProvider(bic, isTypeParameter) ); 
                }   
                else if (bic == (BuiltInParameter)(-1002100)) { 
                    return new ElementIdByParamValueProvider( GetParameterProvider(bic, isTypeParameter) ); 
                }
                else { return new ElementIdAsElementByParamValueProvider(GetParameterProvider(bic, isTypeParameter)); }
            }

            else { return new EmptyValueProvider<Element, Parameter, object>(); }
        }

        /// <summary>
        /// Checks are chosen as follows. One specific built-in parameter is exempt. A Double whose
        /// spec passes MyUnit.IsValidUnitType is checked against the document through
        /// ApiValueChecker, and any other Double through DoubleValueChecker. Integers, Yes/No
        /// included, get IntegerValueChecker, and all other parameters are not checked.
        /// </summary>
        public static IValueCheckForObject GetValueChecker(Document doc, Parameter par)
        {
            if (par.GetBuiltInParameter() == (BuiltInParameter)(-1017026))
            {
                return new EmptyValueChecker();
            }

            if (par.StorageType == StorageType.Double)
            {
                if (MyUnit.IsValidUnitType(par.Definition.GetDataType()))
                {
                    return new ApiValueChecker(doc, par.Definition.GetDataType());
                }
                else
                {
                    return new DoubleValueChecker();
                }
            }

            else if (par.StorageType == StorageType.Integer)
            {
                return new IntegerValueChecker();
            }
            return new EmptyValueChecker();
        }

        /// <summary>
        /// Only Integer storage gets a real checker; doc and bic are not consulted.
        /// </summary>
        private static IValueCheckForObject GetValueChecker(Document doc, BuiltInParameter bic, StorageType storageType)
        {
            if (storageType == StorageType.Integer)
            {
                return new IntegerValueChecker();
            }

            return new EmptyValueChecker();
        }

        /// <summary>
        /// Only a Double whose spec passes MyUnit.IsValidUnitType gets ToApiValueConverter, built
        /// from the document and that spec. Every other parameter gets EmptyValueConverter.
        /// </summary>
        public static IValueConverter<object, object> GetValueConverterToApi(Document doc, Parameter par)
        {
            if (par.StorageType == StorageType.Double)
            {
                if (MyUnit.IsValidUnitType(par.Definition.GetDataType()))
                {
                    return new ToApiValueConverter(doc, par.Definition.GetDataType());
                }
                else
                {
                    return new EmptyValueConverter();
                }
            }
            return new EmptyValueConverter();
        }

        /// <summary>
        /// Always EmptyValueConverter, whatever the storage type.
        /// </summary>
        public static IValueConverter<object, object> GetValueConverterToApi(Document doc, BuiltInParameter bic, StorageType storageType)
        {
            return new EmptyValueConverter();
        }

        /// <summary>
        /// Conditions are tested in order, so unit-bearing Doubles, then ElementId storage, then
        /// the Yes/No spec decide the converter. Anything unmatched gets EmptyValueConverter.
        /// </summary>
        public static IValueConverter<object, object> GetValueConverterFromApi(Document doc, Parameter par)
        {
            if (par.StorageType == StorageType.Double && MyUnit.IsValidUnitType(par.Definition.GetDataType()))
            {
                return new FromApiValueConverter(doc, par.Definition.GetDataType());
            }
            else if (par.StorageType == StorageType.ElementId)
            {
                return new ElementAsNameValueConverter();
            }
            else if (par.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
            {
                return new IntAsBoolValueConverter();
            }

            return new EmptyValueConverter();
        }

        /// <summary>
        /// Like the to-API overload, this always returns EmptyValueConverter.
        /// </summary>
        public static IValueConverter<object, object> GetValueConverterFromApi(Document doc, BuiltInParameter bic, StorageType storageType)
        {

            return new EmptyValueConverter();
        }

        /// <summary>
        /// Excludes ElementId and None storage, even though GetCriterias and the built-in
        /// GetValueProvider handle ElementId.
        /// </summary>
        public static bool IsValidParameterForFiltering(Parameter par)
        {
            return
                       par.StorageType == StorageType.Double
                    || par.StorageType == StorageType.String
                    || par.StorageType == StorageType.Integer;
        }

        /// <summary>
        /// Built-in parameters are found by enum and others by definition name, and isTypeParameter
        /// picks the type-level variant in either case. Both branches overwrite the initial
        /// EmptyParameterProvider.
        /// </summary>
        private static IValueProvider<Element, Parameter> GetParameterProvider(string parameterName, 
            BuiltInParameter bip, 
            bool isTypeParameter = false)
        {
            IValueProvider<Element, Parameter> result = new EmptyParameterProvider();
            if (bip!=BuiltInParameter.INVALID)
            {
                if (isTypeParameter)
                {
                    result = new ParameterByTypeBuiltInProvider(bip);
                }
                else
                {
                    result = new ParameterByBuiltInProvider(bip);
                }
            }
            else
            {
                if (isTypeParameter)
                {
                    result = new ParameterByTypeParameterNameProvider(parameterName);
                }
                else
                {
                    result = new ParameterByParameterNameProvider(parameterName);
                }
                    
            }
            return result;
        }

        /// <summary>
        /// Serves the built-in overloads, which always hold an enum, so there is no fallback to
        /// name lookup.
        /// </summary>
        private static IValueProvider<Element, Parameter> GetParameterProvider(BuiltInParameter bip,
            bool isTypeParameter = false)
        {
            if (isTypeParameter)
            {
                return new ParameterByTypeBuiltInProvider(bip);
            }
            else
            {
                return new ParameterByBuiltInProvider(bip);
            }
        }
    }
}
