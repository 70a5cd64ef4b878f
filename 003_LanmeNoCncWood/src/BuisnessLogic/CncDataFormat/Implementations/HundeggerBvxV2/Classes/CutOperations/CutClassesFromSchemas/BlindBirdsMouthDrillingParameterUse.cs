/*
 * Blind birds-mouth drilling parameter source, with the same members as the non-blind variant.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum BlindBirdsMouthDrillingParameterUse
{
    OperationParameters,

    ManualInput,
}
