/*
 * Drilling depth source: a given value or infinite; Value is the default.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum DrillingDepthUsing
{
    Value,

    Infinite,
}
