/*
 * Freeform depth source: a given value or infinite depth.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum FreeformDepthUsing
{
    Value,

    Infinite,
}
