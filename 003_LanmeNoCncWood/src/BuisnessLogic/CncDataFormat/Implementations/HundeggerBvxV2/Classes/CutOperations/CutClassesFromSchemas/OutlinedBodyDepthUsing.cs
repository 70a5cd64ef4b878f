/*
 * Outlined body depth source: a given value or infinite.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum OutlinedBodyDepthUsing
{
    Value,

    Infinite,
}
