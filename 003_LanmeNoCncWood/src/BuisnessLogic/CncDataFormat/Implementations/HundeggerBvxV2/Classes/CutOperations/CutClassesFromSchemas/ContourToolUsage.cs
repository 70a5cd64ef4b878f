/*
 * Which tool face cuts a contour, side or front; written by name.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum ContourToolUsage
{
    Side,

    Front,
}
