/*
 * Which point of a delta range applies: minimum, center or maximum.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum DeltaUsage
{
    Minimum,

    Center,

    Maximum,
}
