/*
 * Shoulder offset direction: backward, centered or forward, written by name.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum LogHome2ShoulderOffset
{
    Backward,

    Centered,

    Forward,
}
