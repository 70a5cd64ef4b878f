/*
 * Slit alignment along Y, also using the names Left, Center and Right.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum SlitAlignDimensionY
{
    Left,

    Center,

    Right,
}
