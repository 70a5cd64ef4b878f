/*
 * End tool notch orientation along Y; XmlEnum writes Y as -Y and Y1 as +Y.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum LogDovetailEndToolNotchOrientation
{
    [System.Xml.Serialization.XmlEnumAttribute("-Y")]
    Y,

    [System.Xml.Serialization.XmlEnumAttribute("+Y")]
    Y1,
}
