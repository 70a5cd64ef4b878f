/*
 * Contour arc direction, CW or CCW, written as these exact names.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum ContourArcDirection
{
    CW,

    CCW,
}
