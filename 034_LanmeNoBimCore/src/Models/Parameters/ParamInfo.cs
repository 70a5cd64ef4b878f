/*
 * A parameter descriptor read from the model (see ParamInfoProvider) or built by a caller around a
 * value provider. Reading and writing go through ParameterProvider; the converters translate
 * between API values and what the user sees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Enumerations;
using LanmeNo.BimCore.Enums;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueChecking;
using LanmeNo.Common.ValueConverter;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Models.Parameters
{
    /// <summary>
    /// Describes one parameter and reads or writes its value on an element. A read goes through
    /// ParameterProvider; when UnderlingElementParameterProvider is set and the value is itself an
    /// element, that element is read in turn, and the result is converted for display. A write
    /// converts the value through ValueConverterToApi and hands it to ParameterProvider. The
    /// IBimElement indexer unwraps the element and goes through the Element one. Uid may hold
    /// several identifiers joined by UidDivider; GetAllUniqueIdentifiers splits them, and
    /// SameOrAlternativeUid matches against the whole Uid or any part.
    /// </summary>
    public class ParamInfo : IParamInfo
    {
        public virtual string Uid { get; set; }
        public virtual string Name { get; set; }
        public virtual string NameSource => $"{Name} ({Source.GetDescription()})";
        public virtual ParameterSource Source { get; set; }
        public virtual Parameter P { get; set; }
        /// <summary>
        /// Until a caller sets them, BiP is INVALID, storage type is None and value type is
        /// NotDefined.
        /// </summary>
        public virtual BuiltInParameter BiP { get; set; } = BuiltInParameter.INVALID;
        public virtual StorageType ParamStorageType { get; set; } = StorageType.None;
        public virtual ParameterValueType ValueType { get; set; } = ParameterValueType.NotDefined;
        public virtual ForgeTypeId Type { get; set; }
        public virtual ForgeTypeId UT { get; set; }
        public virtual ForgeTypeId DUT { get; set; }
        public virtual bool IsReadOnly { get; set; }
        /// <summary>
        /// Gives an empty string when there is no parameter, no definition or no group id.
        /// </summary>
        public virtual string BiPgId => P?.Definition?.GetGroupTypeId()?.TypeId ?? string.Empty;
        public virtual string Group => LabelUtils.GetLabelForGroup(P?.Definition?.GetGroupTypeId());
        public DisplayGroupType DisplayGroup { get; set; }
        public virtual IValueConverter<object, object> ValueConverterFromApi { get; set; }
        public virtual IValueConverter<object, object> ValueConverterToApi { get; set; }
        public virtual IValueCheckForObject ValueChecker { get; set; }
        public virtual IValueGeterAndSetter<Element, Parameter, object> ParameterProvider { get; set; }
        public virtual IValueGeterAndSetter<Element, Parameter, object> UnderlingElementParameterProvider { get; set; }
        public virtual ICriteriaComparer<Element, Parameter, object> CriteriaComparer { get; set; }

        public ParamInfo()
        {
        }

        /// <summary>
        /// Only the provider is set here, so Uid and Name stay null until assigned.
        /// </summary>
        public ParamInfo(IValueGeterAndSetter<Element, Parameter, object> parameterProvider)
        {
            ParameterProvider = parameterProvider;
        }

        public ParamInfo(string uid, string name, ParameterSource source = default)
        {
            Uid = uid;
            Name = name;
            Source = source;
        }

        public virtual object this[Element e, bool apiValue, bool appendUnitSymbol, bool throwOnError]
        {
            get
            {
                try
                {
                    // With no ParameterProvider this throws, so a read then gives null unless
                    // throwOnError is set.
                    object value = ParameterProvider.Provide(e);
                    // Follows one level only: a provider that returns an element, such as a
                    // material, is replaced by that element's own value.
                    if (UnderlingElementParameterProvider != null && value is Element underlying)
                    {
                        value = UnderlingElementParameterProvider.Provide(underlying);
                    }
                    // Gives the raw value when apiValue is set or there is no converter.
                    return apiValue || ValueConverterFromApi == null ? value : ValueConverterFromApi.Convert(value, appendUnitSymbol);
                }
                catch (Exception) when (!throwOnError)
                {
                    return null;
                }
            }
            set
            {
                try
                {
                    // Writes always go to the element itself through ParameterProvider;
                    // UnderlingElementParameterProvider is used only for reads.
                    ParameterProvider.SetValue(e, apiValue || ValueConverterToApi == null ? value : ValueConverterToApi.Convert(value, appendUnitSymbol));
                }
                catch (Exception) when (!throwOnError)
                {
                }
            }
        }

        public virtual object this[IBimElement e, bool apiValue, bool appendUnitSymbol, bool throwOnError]
        {
            // A null wrapper passes a null element on, so the result depends on the provider and
            // on throwOnError.
            get => this[e?.E, apiValue, appendUnitSymbol, throwOnError];
            set => this[e?.E, apiValue, appendUnitSymbol, throwOnError] = value;
        }

        public virtual bool IsValidForElement(IBimElement item)
        {
            try
            {
                // True only if the provider's inner ParameterProvider finds a Parameter on the
                // element; any exception counts as false.
                return item?.E != null && ParameterProvider?.ParameterProvider?.Provide(item.E) != null;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// "a{!}b" gives ["a", "b"], a plain "a" gives ["a"], and a null Uid gives an empty list;
        /// empty parts are dropped.
        /// </summary>
        public virtual List<string> GetAllUniqueIdentifiers() =>
            Uid?.Split(new[] { AlternativeParamInfoHelper.UidDivider }, StringSplitOptions.RemoveEmptyEntries).ToList() ?? new List<string>();

        /// <summary>
        /// A null uid never matches; the first test also matches a joined Uid compared whole.
        /// </summary>
        public bool SameOrAlternativeUid(string uid) => uid != null && (uid == Uid || GetAllUniqueIdentifiers().Contains(uid));

        /// <summary>
        /// Lists show the name followed by the source caption in parentheses.
        /// </summary>
        public override string ToString() => NameSource;
    }
}
