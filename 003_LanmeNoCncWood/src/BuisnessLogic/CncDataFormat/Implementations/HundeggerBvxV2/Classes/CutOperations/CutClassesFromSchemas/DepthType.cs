/*
 * How a depth is measured: plumb or orthogonal from the top side, or given directly.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum DepthType
{
    PlumbFromTopSide,

    OrthogonalFromTopSide,

    Depth,
}
