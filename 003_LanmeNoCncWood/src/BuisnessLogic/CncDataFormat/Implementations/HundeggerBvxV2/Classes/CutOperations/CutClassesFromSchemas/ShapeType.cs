/*
 * Shape of a machined end: round, radius or square.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum ShapeType
{
    Round,

    Radius,

    Square,
}
