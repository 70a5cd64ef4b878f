/*
 * Whether birds-mouth drilling takes operation parameters or manual input; written by name.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum BirdsMouthDrillingParameterUse
{
    OperationParameters,

    ManualInput,
}
