/*
 * Cutting creation mode: automatic, never or always; Automatic is the default value.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum CuttingCreationState
{
    Automatic,

    Never,

    Always,
}
