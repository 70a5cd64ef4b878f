/*
 * Builds an IParamInfo that describes a Revit parameter: its name, source, storage and data type,
 * a string key, converters to and from API values, a value checker, and a provider that later
 * finds the same parameter on other elements. Provide hands the args to ConstructParamInfo, which
 * fills the object one field at a time. The static ConstructParameterGuid overloads supply the
 * key, and GetParameterProvider picks the lookup strategy from the source and the built-in id. The
 * document and both factories are stored by the constructor and used on every call.
 */
using LanmeNo.BimCore.Enums;
using LanmeNo.BimCore.ExtensionMethods;
using LanmeNo.BimCore.Filtering.FiltersBy;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimCore.Services.Parameters.ValueConverter;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Revit.UnitUtilities;

using Autodesk.Revit.DB;
using System;

namespace LanmeNo.BimCore.Services.Parameters;

public class ParamInfoProvider : IParamInfoProvider {
    private Document _doc;

    private IFactory<IValueGeterAndSetter<Element, Parameter, object>, Parameter>
        _parameterValueProviderFactory;

    private IFactory<ICriteriaComparer<Element, Parameter, object>, Parameter>
        _parameterValueComparisionFactory;

    public ParamInfoProvider(Document doc,
        IFactory<IValueGeterAndSetter<Element, Parameter, object>, Parameter> parameterValueProviderFactory,
        IFactory<ICriteriaComparer<Element, Parameter, object>, Parameter> parameterValueComparisionFactory) {
        _doc = doc;
        _parameterValueProviderFactory = parameterValueProviderFactory;
        _parameterValueComparisionFactory = parameterValueComparisionFactory;
    }

    /// <summary>
    /// Returns null when any step of construction throws, so callers must check the result.
    /// </summary>
    public IParamInfo Provide(ParamInfoProviderArgs args) {
        return ConstructParamInfo(args.P, args.Source);
    }

    private IParamInfo? ConstructParamInfo(Parameter p, Enums.ParameterSource parameterSource) {
        ParamInfo? info = null;
        try {
            // If the parameter is shared but the given source does not report itself as shared,
            // the source moves to the next enum member. This adjusted value is the one that is
            // stored, used in the key and used to pick the provider.
            parameterSource = p.IsShared && !parameterSource.IsShared()
                ? parameterSource + 1
                : parameterSource;

            BuiltInParameter bip = ParameterUtilsAc.GetBuiltInParameterEnum(p);

            Type enumType;
            // Built-in parameters whose values map to an enum type get a ParamInfoEnum and are
            // read as integers; enumType is also needed for the converter further down.
            if (!bip.IsEnumerable(out enumType)) {
                info = new ParamInfo();
            } else {
                info = new ParamInfoEnum(enumType);
                info.ValueType = Enums.ParameterValueType.EnumerationAsInt;
            }

            info.P = p;
            info.Name = p.Definition.Name;

            info.Source = parameterSource;

            info.ParamStorageType = p.StorageType;
            info.Type = p.Definition.GetDataType();
            info.Uid = ConstructParameterGuid(p, parameterSource, bip);
            info.BiP = bip;
            info.IsReadOnly = p.IsReadOnly;
            // This default converter can be replaced by the ElementId, Yes/No and integer-enum
            // rules below, applied in that order, so the last rule that matches wins. For example,
            // an integer enum parameter whose data type is also Yes/No ends up with the
            // enum-string converter.
            info.ValueConverterFromApi = ElementFilterByFactory.GetValueConverterFromApi(_doc, info.P);

            if (info.P.StorageType == StorageType.ElementId) {
                // Two specific built-in ids get their own converters, and every other
                // ElementId-stored parameter gets ElementAsNameValueConverter.
                if ((long)bip == -1140362L) {
                    info.ValueConverterFromApi = new CategoryAsNameValueConverter();
                } else if ((long)bip == -1002100L) {
                    info.ValueConverterFromApi = new ElementIdAsIntValueConverter();
                } else {
                    info.ValueConverterFromApi = new ElementAsNameValueConverter();
                }
            }

            if (info.Type == SpecTypeId.Boolean.YesNo) {
                info.ValueConverterFromApi = new IntAsBoolValueConverter();
            }

            if (info.P.StorageType == StorageType.Integer && info is IEnumParamInfo) {
                // enumType was assigned by IsEnumerable in the branch that created the enum info.
                info.ValueConverterFromApi = new IntAsEnumStringValueConverter(enumType!);
            }

            info.ValueChecker = ElementFilterByFactory.GetValueChecker(_doc, info.P);
            // Failures in the unit lookup are swallowed. A parameter without a usable unit type
            // then keeps DUT and the to-API converter unset, instead of the whole info being
            // discarded.
            try {
                info.UT = p.Definition.GetDataType();
                if (MyUnit.IsValidUnitType(p.Definition.GetDataType())) {
                    info.DUT = MyUnit.GetDisplayUnitTypeId(p);
                    info.ValueConverterToApi = new ToApiValueConverter(_doc, info.UT);
                }
            } catch {
            }

            info.ParameterProvider = _parameterValueProviderFactory.Construct(p);
            // The comparison factory may be null, which leaves CriteriaComparer null. The
            // value-provider factory has no such guard, because its result is dereferenced on the
            // next line.
            info.CriteriaComparer = _parameterValueComparisionFactory?.Construct(p);


            // Gives the value provider a way to locate this parameter on any element, based on the
            // adjusted source and the built-in id.
            info.ParameterProvider.ParameterProvider = GetParameterProvider(p, info.Source, info.BiP);

            if (info is IEnumParamInfo enumInfo) {
                // The enumeration members are turned into a list once, so later reads do not call
                // GetRevitEnumerationMembers again.
                enumInfo.Members = enumInfo.GetRevitEnumerationMembers().ToList();
            }
        } catch {
            // Any failure, including one thrown by a factory, discards the partly built info.
            info = null;
        }

        return info;
    }


    public static string ConstructParameterGuid(ParamInfoProviderArgs paramsArgs) {
        return ConstructParameterGuid(paramsArgs.P, paramsArgs.Source);
    }

    /// <summary>
    /// Looks up the built-in id itself; use the three-argument overload when the id is already
    /// known.
    /// </summary>
    public static string ConstructParameterGuid(Parameter p, Enums.ParameterSource parameterSource) {
        parameterSource = p.IsShared && !parameterSource.IsShared() ? parameterSource + 1 : parameterSource;

        BuiltInParameter bip = ParameterUtilsAc.GetBuiltInParameterEnum(p);
        return ConstructParameterGuidFinal(p, parameterSource, bip);
    }

    public static string ConstructParameterGuid(Parameter p, Enums.ParameterSource parameterSource,
        BuiltInParameter bip) {
        // Applies the shared-source adjustment again; ConstructParamInfo calls this method with a
        // source it has already adjusted.
        parameterSource = p.IsShared && !parameterSource.IsShared() ? parameterSource + 1 : parameterSource;

        return ConstructParameterGuidFinal(p, parameterSource, bip);
    }

    private static string ConstructParameterGuidFinal(Parameter p, Enums.ParameterSource parameterSource,
        BuiltInParameter bip) {
        // The key format is name-source-guid-bip. Built-in parameters are named by their enum name
        // and all others by their definition name, and non-shared parameters use -1 in place of
        // the GUID. For example, a non-shared, non-built-in parameter "Zone" with source Type
        // gives "Zone-Type--1--1".
        string name = (long)bip == -1L ? p.Definition.Name : bip.ToString();
        // This one built-in id is always keyed under the fixed name ALL_MODEL_MARK instead of its
        // enum name.
        if ((long)bip == -1001203L) {
            name = "ALL_MODEL_MARK";
        }

        string sGuid = p.IsShared ? p.GUID.ToString() : "-1";

        return $"{name}-{parameterSource}-{sGuid}-{(long)bip}";
    }

    /// <summary>
    /// Builds the same key format from separate values when no Parameter object is available. It
    /// does not adjust the source, so callers must pass the already adjusted source to get matching
    /// keys.
    /// </summary>
    public static string ConstructParameterGuid(string displayName, Enums.ParameterSource parameterSource,
        BuiltInParameter bip, bool isShared, string sharedParameterGuid) {
        string name = (long)bip != -1L ? bip.ToString() : displayName;
        if ((int)bip == -1001203) {
            name = "ALL_MODEL_MARK";
        }

        string sGuid = isShared ? sharedParameterGuid : "-1";

        return $"{name}-{parameterSource.ToString()}-{sGuid}-{(int)bip}";
    }


    /// <summary>
    /// Built-in parameters are found again by id, using a provider chosen by the source. Other
    /// parameters are found by definition name, with the shared flag set when the source is the
    /// shared member of its pair.
    /// </summary>
    private static IValueProvider<Element, Parameter> GetParameterProvider(Parameter p,
        Enums.ParameterSource source, BuiltInParameter bip) {
        // This default is always replaced, because both branches below end in an unconditional
        // else.
        IValueProvider<Element, Parameter> generator = new EmptyParameterProvider();

        if ((long)bip != -1L) {
            if (source == Enums.ParameterSource.Type) {
                generator = new ParameterByTypeBuiltInProvider(bip);
            } else if (source == Enums.ParameterSource.Family) {
                generator = new ParameterByFamilyBuiltInProvider(bip);
            } else if (source == Enums.ParameterSource.HostInstance) {
                generator = new ParameterByHostBuiltInProvider(bip);
            } else if (source == Enums.ParameterSource.HostType) {
                generator = new ParameterByHostTypeBuiltInProvider(bip);
            } else {
                // Every other source, including the shared ones, uses the plain built-in lookup.
                generator = new ParameterByBuiltInProvider(bip);
            }
        } else {
            if (source == Enums.ParameterSource.Type ||
                source == Enums.ParameterSource.TypeShared) {
                generator = new ParameterByTypeParameterNameProviderAndSharedOrNot(p.Definition.Name,
                    source == Enums.ParameterSource.TypeShared);
            } else if (source == Enums.ParameterSource.Family ||
                       source == Enums.ParameterSource.FamilyShared) {
                generator = new ParameterByFamilyParameterNameProvider(p.Definition.Name,
                    source == Enums.ParameterSource.FamilyShared);
            } else if (source == Enums.ParameterSource.HostInstance ||
                       source == Enums.ParameterSource.HostInstanceShared) {
                generator = new ParameterByHostParameterNameProviderAndSharedOrNot(p.Definition.Name,
                    source == Enums.ParameterSource.HostInstanceShared);
            } else if (source == Enums.ParameterSource.HostType ||
                       source == Enums.ParameterSource.HostTypeShared) {
                generator = new ParameterByHostTypeParameterNameProviderAndSharedOrNot(p.Definition.Name,
                    source == Enums.ParameterSource.HostTypeShared);
            } else {
                // Fallback for every other source; the shared flag is true only for
                // InstanceShared.
                generator = new ParameterByParameterNameProviderAndSharedOrNot(p.Definition.Name,
                    source == Enums.ParameterSource.InstanceShared);
            }
        }

        return generator;
    }
}
