/*
 * Holds the data common to every machining operation, written as attributes next to the Version
 * and Key inherited from BvxBase. It also keeps a runtime link to the cut the operation was made
 * from, which is not written.
 */
using System.Xml;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations;

public class OperationBaseBvx : BvxBase
{

    [System.Xml.Serialization.XmlAttribute()]
    public int FrameId { get; set; }

    /// <summary>
    /// Has no XmlAttribute, so the serializer writes this as a child OperationNumber element rather
    /// than an attribute.
    /// </summary>
    public int OperationNumber { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public string Description { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public string StrategyKey { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public bool AllowMachiningCollision { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public bool Produced { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public bool IsInternalOperation { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public int ProductionPriority { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public SplinterFreeEnum SplinterFree { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public ProductionStateEnum ProductionState { get; set; }

    /// <summary>
    /// On read this collects every attribute that no other member claims and writes them back out,
    /// so unknown attributes survive a read and write.
    /// </summary>
    [System.Xml.Serialization.XmlAnyAttribute()]
    public XmlAttribute[] AnyAttr { get; set; }
    
    [System.Xml.Serialization.XmlIgnore()]
    public ICut CreatedFromCut { get; set; }
}
