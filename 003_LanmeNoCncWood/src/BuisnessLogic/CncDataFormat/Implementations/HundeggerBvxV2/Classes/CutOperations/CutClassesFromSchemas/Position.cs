/*
 * Start or end position, written by member name; Start is the default.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum Position
{
    Start,

    End,

    // the side a birds mouth is cut from (BirdsMouth.CreateOperation)
    Right,

    Left,
}
