/*
 * End tool position on the member: start or end.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum KlingschrotEndToolPosition
{
    Start,

    End,
}
