/*
 * End tool form; OutsideWall is written by name, while TIntermediate is written as T-Intermediate
 * because hyphens are not allowed in member names.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable()]
public enum KlingschrotEndToolForm
{
    OutsideWall,

    [System.Xml.Serialization.XmlEnumAttribute("T-Intermediate")]
    TIntermediate,
}
