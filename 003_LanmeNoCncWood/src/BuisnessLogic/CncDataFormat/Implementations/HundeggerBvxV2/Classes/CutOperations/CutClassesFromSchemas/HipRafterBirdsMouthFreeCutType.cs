/*
 * Hip rafter birds-mouth free cut: none, outside or inside; None is the default.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum HipRafterBirdsMouthFreeCutType
{
    None,

    Outside,

    Inside,
}
