/*
 * Birds-mouth drilling side: both ways, roof underside or roof upside.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum BirdsMouthDrillingPosition
{
    BothWay,

    RoofUnderside,

    RoofUpside,
}
