/*
 * XmlSerializer choice identifier naming which CAD position element is present; IncludeInSchema
 * false keeps it out of generated schemas.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes;

using System.Xml.Serialization;

[XmlType(IncludeInSchema = false)]
public enum ItemsChoiceType
{
    CADPositionBase,
    CADPositionZXY,
    CADPositionXYZ,
    CADPositionMatrix
}
