/*
 * Whether contour depth comes from a value or is infinite.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum ContourDepthUsing
{
    Value,

    Infinite,
}
