/*
 * Hip rafter birds-mouth depth measurement; it has the same members in the same order as
 * DepthType, but it is a separate type.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum HipRafterBirdsMouthBirdsMouthDepthType
{
    PlumbFromTopSide,

    OrthogonalFromTopSide,

    Depth,
}
