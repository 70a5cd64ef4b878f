/*
 * Connecting wall direction; XmlEnum writes Y as -Y and Y1 as +Y, since signs cannot appear in
 * member names.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum KlingschrotConnectingWallDirection
{
    [System.Xml.Serialization.XmlEnumAttribute("-Y")]
    Y,

    [System.Xml.Serialization.XmlEnumAttribute("+Y")]
    Y1,
}
