/*
 * Operation production state: unmachined, produced or ignored; the ops-prefixed names are what
 * gets serialized.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum ProductionStateEnum
{
    opsUnmachined,

    opsProduced,

    opsIgnore,
}
