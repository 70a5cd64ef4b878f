/*
 * Klingschrot form; OutsideWall keeps its name in XML, while TOuter and TIntermediate are written
 * with hyphens as T-Outer and T-Intermediate.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum KlingschrotForm
{
    OutsideWall,

    [System.Xml.Serialization.XmlEnumAttribute("T-Outer")]
    TOuter,

    [System.Xml.Serialization.XmlEnumAttribute("T-Intermediate")]
    TIntermediate,
}
