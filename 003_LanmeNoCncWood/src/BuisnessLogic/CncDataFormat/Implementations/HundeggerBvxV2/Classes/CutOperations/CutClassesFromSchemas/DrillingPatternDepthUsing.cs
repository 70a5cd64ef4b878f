/*
 * Drilling pattern depth source: a given value or infinite, written by name.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum DrillingPatternDepthUsing
{
    Value,

    Infinite,
}
