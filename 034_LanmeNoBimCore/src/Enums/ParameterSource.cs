/*
 * Where a parameter is read from. Each plain source is directly followed by its shared variant, so
 * adding 1 to a plain source gives the shared one (ParamInfoProvider relies on this).
 */
namespace LanmeNo.BimCore.Enums;

public enum ParameterSource
{
    Instance,
    InstanceShared,
    Type,
    TypeShared,
    Family,
    FamilyShared,
    HostInstance,
    HostInstanceShared,
    HostType,
    HostTypeShared,
    HostFamily,
    HostFamilyShared,
    Calculated,
    CalculatedInstance,
    CalculatedInstanceShared,
    CalculatedType,
    CalculatedTypeShared,
    CalculatedFamily,
    CalculatedFamilyShared,
}
