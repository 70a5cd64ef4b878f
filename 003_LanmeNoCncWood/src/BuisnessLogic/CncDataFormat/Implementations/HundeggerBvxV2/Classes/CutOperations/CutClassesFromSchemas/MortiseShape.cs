/*
 * Mortise end shape: round, radius or square, written by name.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum MortiseShape
{
    Round,

    Radius,

    Square,
}
