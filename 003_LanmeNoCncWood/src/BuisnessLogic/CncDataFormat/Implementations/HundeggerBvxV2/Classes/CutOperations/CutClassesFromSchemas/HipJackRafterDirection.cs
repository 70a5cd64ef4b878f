/*
 * Hip jack rafter direction, left or right, written by name.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum HipJackRafterDirection
{
    Left,

    Right,
}
