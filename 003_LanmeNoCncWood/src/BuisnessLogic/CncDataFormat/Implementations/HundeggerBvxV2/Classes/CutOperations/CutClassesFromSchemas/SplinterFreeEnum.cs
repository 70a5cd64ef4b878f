/*
 * Splinter-free mode; sfNone and sfToolPath match SlitSplinterFree, and it adds inside, outside
 * and regardless options, all written by name.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum SplinterFreeEnum
{
    sfNone,

    sfToolPath,

    sfAdditionalOperationInside,

    sfAdditionalOperationOutside,

    sfRegardless,
}
