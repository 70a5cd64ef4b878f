/*
 * Horizontal alignment values; with no XmlEnum mapping, XmlSerializer writes the member name.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum AlignmentType
{
    Left,

    Center,

    Right,
}
