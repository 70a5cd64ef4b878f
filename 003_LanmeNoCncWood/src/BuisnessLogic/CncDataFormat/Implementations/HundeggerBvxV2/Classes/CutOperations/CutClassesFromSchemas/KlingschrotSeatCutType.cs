/*
 * Seat cut shape: diagonal, convex or concave, written by name.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum KlingschrotSeatCutType
{
    Diagonal,

    Convex,

    Concave,
}
