/*
 * An outline point with a bevel and a creation state. It has no AreEqual of its own, so comparing
 * two points uses the base check on X and Y alone.
 */
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.Outline;

public class PointBvx : BaseOutlineType
{
    [System.Xml.Serialization.XmlAttribute()]
    public double Bevel { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public CuttingCreationState CuttingCreationState { get; set; }
}
