/*
 * The add-in's value types for parameters, mapped to and from Revit storage types by
 * ParamInfoExtensions.
 */
namespace LanmeNo.BimCore.Enums;

public enum ParameterValueType
{
    NotDefined,
    Boolean,
    Double,
    Integer,
    String,
    ElementId,
    EnumerationAsInt,
    EnumerationAsDescription,
    Enum,
    BooleanTypeNoUnit,
    IntegerTypeUnitLessValue,
    StringTypeUnitLessValue,
}
