/*
 * Extent of plane machining: all, up to a length, or from a length.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum PlaneArea
{
    All,

    UpToLength,

    FromLength,
}
