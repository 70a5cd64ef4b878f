/*
 * Horizontal text placement: min, center or max, pm-prefixed in XML.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum TextOutputPlacementX
{
    pmMin,

    pmCenter,

    pmMax,
}
