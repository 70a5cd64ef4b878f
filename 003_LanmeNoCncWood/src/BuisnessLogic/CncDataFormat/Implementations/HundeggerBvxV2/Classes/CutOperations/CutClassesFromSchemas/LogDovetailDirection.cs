/*
 * Dovetail direction along X; XmlEnum serializes X as -X and X1 as +X.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum LogDovetailDirection
{
    [System.Xml.Serialization.XmlEnumAttribute("-X")]
    X,

    [System.Xml.Serialization.XmlEnumAttribute("+X")]
    X1,
}
