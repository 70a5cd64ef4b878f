/*
 * Dovetail end tool position: start or end of the member.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum LogDovetailEndToolPosition
{
    Start,

    End,
}
