/*
 * Conic chamfer shape, round or square, written under member names.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum ConicChamferShape
{
    Round,

    Square,
}
