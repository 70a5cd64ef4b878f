/*
 * Vertical text alignment: top, center or bottom; Top is the default.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum TextOutputVAlign
{
    Top,

    Center,

    Bottom,
}
