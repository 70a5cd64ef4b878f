/*
 * Reference frame for a cramp angle: the feature or the segment.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum ContourFastenerCrampAngleCoordSys
{
    Feature,

    Segment,
}
