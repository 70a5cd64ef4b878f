/*
 * Arch cut curvature, concave or convex, written by member name.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum ArchCutArch
{
    Concave,

    Convex,
}
