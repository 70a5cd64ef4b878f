/*
 * Extension methods on the parameter source and info-type enums. Predicates sort sources into
 * shared, instance and calculated groups, and one method matches a calculated source to the
 * element sources it stands for. Captions are fetched by passing a key and an English default text
 * to Ac.Mui.Localization.GetString.
 */
using System;

namespace LanmeNo.BimCore.Enums;

public static class ParameterSourceExtensions
{
    /// <summary>
    /// Internal gets its own caption; Calculated and any unlisted value share the calculated
    /// caption keyed globalCaptionCalculatedCustom.
    /// </summary>
    public static string GetDescription(this ParamInfoType type)
    {
        switch (type)
        {
            case ParamInfoType.Internal: return Ac.Mui.Localization.GetString("globalCaptionInternal", "Internal");
            case ParamInfoType.Calculated:
            default: return Ac.Mui.Localization.GetString("globalCaptionCalculatedCustom", "Calculated");
        }
    }

    /// <summary>
    /// Every shared variant counts, host and calculated ones included; the plain Calculated source
    /// does not.
    /// </summary>
    public static bool IsShared(this ParameterSource enu) => enu == ParameterSource.TypeShared || enu == ParameterSource.InstanceShared || enu == ParameterSource.HostTypeShared || enu == ParameterSource.HostFamilyShared || enu == ParameterSource.HostInstanceShared || enu == ParameterSource.FamilyShared ||
        enu == ParameterSource.CalculatedInstanceShared || enu == ParameterSource.CalculatedTypeShared || enu == ParameterSource.CalculatedFamilyShared;
    /// <summary>
    /// Host instance sources are excluded, while calculated instance sources are included.
    /// </summary>
    public static bool IsInstance(this ParameterSource enu) => enu == ParameterSource.Instance || enu == ParameterSource.InstanceShared || enu == ParameterSource.CalculatedInstance || enu == ParameterSource.CalculatedInstanceShared;
    /// <summary>
    /// The plain Calculated source and all six Calculated variants count as custom; every other
    /// source, host sources included, does not.
    /// </summary>
    public static bool IsCustom(this ParameterSource source) 
    {
        var isCustom = false;
        switch (source)
        {
            case ParameterSource.Calculated:
            case ParameterSource.CalculatedFamily:
            case ParameterSource.CalculatedFamilyShared:
            case ParameterSource.CalculatedInstance:
            case ParameterSource.CalculatedInstanceShared:
            case ParameterSource.CalculatedType:
            case ParameterSource.CalculatedTypeShared:
                isCustom = true;
                break;
        }
        return isCustom;
    }

    /// <summary>
    /// Equal sources always correspond. Otherwise only a calculated instance, type or family source
    /// matches, and it matches the element source of the same level in both plain and shared form:
    /// CalculatedTypeShared corresponds to Type, and CalculatedType to TypeShared. Host sources,
    /// plain Calculated and any non-calculated first argument give false.
    /// </summary>
    public static bool CorrespondsToElementSource(this ParameterSource calculated, ParameterSource other)
    {
        if (calculated == other)
            return true;

        return calculated switch
        {
            ParameterSource.CalculatedInstance => other == ParameterSource.Instance || other == ParameterSource.InstanceShared,
            ParameterSource.CalculatedType => other == ParameterSource.Type || other == ParameterSource.TypeShared,
            ParameterSource.CalculatedFamily => other == ParameterSource.Family || other == ParameterSource.FamilyShared,
            ParameterSource.CalculatedInstanceShared => other == ParameterSource.InstanceShared || other == ParameterSource.Instance,
            ParameterSource.CalculatedTypeShared => other == ParameterSource.TypeShared || other == ParameterSource.Type,
            ParameterSource.CalculatedFamilyShared => other == ParameterSource.FamilyShared || other == ParameterSource.Family,
            _ => false,
        };
    }

    /// <summary>
    /// Calculated variants reuse the element captions with a trailing asterisk in the default text,
    /// while plain Calculated has none; unlisted values get the Unknown caption.
    /// </summary>
    public static string GetDescription(this ParameterSource source)
    {
        switch (source)
        {
            case ParameterSource.Instance: return Ac.Mui.Localization.GetString("globalCaptionInstance", "Instance");
            case ParameterSource.InstanceShared: return Ac.Mui.Localization.GetString("globalCaptionInstanceShared", "Instance Shared");
            case ParameterSource.Type: return Ac.Mui.Localization.GetString("globalCaptionType", "Type");
            case ParameterSource.TypeShared: return Ac.Mui.Localization.GetString("globalCaptionTypeShared", "Type Shared");
            case ParameterSource.Family: return Ac.Mui.Localization.GetString("globalCaptionFamily", "Family");
            case ParameterSource.FamilyShared: return Ac.Mui.Localization.GetString("globalCaptionFamilyShared", "Family Shared");

            case ParameterSource.HostInstance: return Ac.Mui.Localization.GetString("globalCaptionHostInstance", "Host Instance");
            case ParameterSource.HostInstanceShared: return Ac.Mui.Localization.GetString("globalCaptionHostInstanceShared", "Host Instance Shared");
            case ParameterSource.HostType: return Ac.Mui.Localization.GetString("globalCaptionHostType", "Host Type");
            case ParameterSource.HostTypeShared: return Ac.Mui.Localization.GetString("globalCaptionHostTypeShared", "Host Type Shared");
            case ParameterSource.HostFamily: return Ac.Mui.Localization.GetString("globalCaptionHostFamily", "Host Family");
            case ParameterSource.HostFamilyShared: return Ac.Mui.Localization.GetString("globalCaptionHostFamilyShared", "Host Family Shared");

            case ParameterSource.Calculated: return Ac.Mui.Localization.GetString("globalCaptionCalculated", "Calculated");
            case ParameterSource.CalculatedInstance: return Ac.Mui.Localization.GetString("globalCaptionCalculatedInstance", "Instance*");
            case ParameterSource.CalculatedInstanceShared: return Ac.Mui.Localization.GetString("globalCaptionCalculatedInstanceShared", "Instance Shared*");
            case ParameterSource.CalculatedType: return Ac.Mui.Localization.GetString("globalCaptionCalculatedType", "Type*");
            case ParameterSource.CalculatedTypeShared: return Ac.Mui.Localization.GetString("globalCaptionCalculatedTypeShared", "Type Shared*");
            case ParameterSource.CalculatedFamily: return Ac.Mui.Localization.GetString("globalCaptionCalculatedFamily", "Family*");
            case ParameterSource.CalculatedFamilyShared: return Ac.Mui.Localization.GetString("globalCaptionCalculatedFamilyShared", "Family Shared*");

            default: return Ac.Mui.Localization.GetString("globalCaptionUnknown", "Unknown");
        }
    }
}
