/*
 * Saw cut side, left or right, written by member name.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum SawCutOrientation
{
    Left,

    Right,
}
