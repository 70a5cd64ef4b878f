/*
 * Pilot hole creation mode; the member names, prefixes included, are the serialized text.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum DrillingPilotHoleCreation
{
    phcProductionParameter,

    phcNever,
}
