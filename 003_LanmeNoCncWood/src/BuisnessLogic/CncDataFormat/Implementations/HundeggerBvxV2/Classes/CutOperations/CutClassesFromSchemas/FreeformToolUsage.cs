/*
 * Which tool face machines a freeform, side or front.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum FreeformToolUsage
{
    Side,

    Front,
}
