/*
 * Extent of a hip ridge cut: all, up to a length, or from a length.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum HipRidgeCutArea
{
    All,

    UpToLength,

    FromLength,
}
