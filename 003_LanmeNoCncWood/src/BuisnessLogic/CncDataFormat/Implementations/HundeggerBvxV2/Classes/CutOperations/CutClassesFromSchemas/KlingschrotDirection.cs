/*
 * Direction along X; XmlEnum writes X as -X and X1 as +X in the output.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum KlingschrotDirection
{
    [System.Xml.Serialization.XmlEnumAttribute("-X")]
    X,

    [System.Xml.Serialization.XmlEnumAttribute("+X")]
    X1,
}
