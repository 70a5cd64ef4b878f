/*
 * Slit alignment along X: left, center or right.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum SlitAlignDimensionX
{
    Left,

    Center,

    Right,
}
