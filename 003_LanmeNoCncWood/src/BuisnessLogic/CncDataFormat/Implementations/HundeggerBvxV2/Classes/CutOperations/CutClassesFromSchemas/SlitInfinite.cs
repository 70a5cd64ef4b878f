/*
 * Two-state flag kept as an enum; False comes first, so it is the default.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum SlitInfinite
{
    False,

    True,
}
