/*
 * End tool connecting wall direction; XmlEnum serializes Y as -Y and Y1 as +Y, since signs cannot
 * be in names.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum KlingschrotEndToolConnectingWallDirection
{
    [System.Xml.Serialization.XmlEnumAttribute("-Y")]
    Y,

    [System.Xml.Serialization.XmlEnumAttribute("+Y")]
    Y1,
}
