/*
 * Blind birds-mouth drilling side, with the same three members as BirdsMouthDrillingPosition.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum BlindBirdsMouthDrillingPosition
{
    BothWay,

    RoofUnderside,

    RoofUpside,
}
