/*
 * Shoulder offset direction, with the same members as LogHome2ShoulderOffset but as a separate
 * type.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum LogHomeShoulderOffset
{
    Backward,

    Centered,

    Forward,
}
