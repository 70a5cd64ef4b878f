/*
 * Blind birds-mouth side; Right is listed first, so it is the default value.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum BlindBirdsMouthLocation
{
    Right,

    Left,
}
