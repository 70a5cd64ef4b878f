/*
 * Text direction: normal, upside down, or vertical to the right or to the left.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum TextOutputTextDirection
{
    Normal,

    UpsideDown,

    VerticalRight,

    VerticalLeft,
}
