/*
 * Fastening method along a contour: nail, press, cramp, screw or punch.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum ContourFastenerProceeding
{
    Nail,

    Press,

    Cramp,

    Screw,

    Punch,
}
