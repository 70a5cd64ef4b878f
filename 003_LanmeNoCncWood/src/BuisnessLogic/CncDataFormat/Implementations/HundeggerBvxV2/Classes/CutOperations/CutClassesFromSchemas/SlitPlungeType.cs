/*
 * Slit plunge type; UseStrategyPlungeType comes first and so is the default, followed by None and
 * the X, Y, XY and Z directions.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum SlitPlungeType
{
    UseStrategyPlungeType,

    None,

    DirectionX,

    DirectionY,

    DirectionXY,

    DirectionZ,
}
