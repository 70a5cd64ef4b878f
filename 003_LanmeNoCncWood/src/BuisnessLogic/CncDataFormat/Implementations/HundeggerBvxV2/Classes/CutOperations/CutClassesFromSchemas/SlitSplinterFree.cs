/*
 * Slit splinter-free mode; it has the two members that SplinterFreeEnum starts with, as a separate
 * type.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum SlitSplinterFree
{
    sfNone,

    sfToolPath,
}
