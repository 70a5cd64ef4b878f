/*
 * Maps a BlockingGroove element to attributes through XmlSerializer. The element holds a
 * two-coordinate placement (X, Y), two string side selectors, a width with its alignment, depth,
 * angle and bevel, plus the common production flags. Decimals and the enum are always written.
 * Strings are written only when not null, and attributes nothing maps are kept in AnyAttr.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable]
[XmlRoot(Namespace = "", IsNullable = false)]
public class BlockingGroove : OperationBaseBvx
{
    private string descriptionField;
    private decimal xField;
    private decimal yField;
    /// <summary>
    /// GrooveSide and GrooveOpp are strings, not enums, so any value round-trips unchecked, and
    /// null omits the attribute.
    /// </summary>
    private string grooveSideField;
    private string grooveOppField;
    private decimal widthField;
    /// <summary>
    /// WidthOrientation has no Specified flag, so it is always written, as the AlignmentType zero
    /// value unless it is set.
    /// </summary>
    private AlignmentType widthOrientationField;
    private decimal depthField;
    /// <summary>
    /// Angle and Bevel are always emitted. A missing attribute on read gives 0, which cannot be
    /// told apart from an explicit 0.
    /// </summary>
    private decimal angleField;
    private decimal bevelField;
    private string producedField;
    private string splinterFreeField;
    private string productionPriorityField;
    private string isInternalOperationField;
    private string doNotSubtractFromPartField;
    private string productionStateField;
    private string strategyKeyField;
    private string allowMachiningCollisionField;
    private string automaticOffcutField;
    private XmlAttribute[] anyAttrField;

    [XmlAttribute]
    public string Description
    {
        get => descriptionField;
        set => descriptionField = value;
    }

    [XmlAttribute]
    public decimal X
    {
        get => xField;
        set => xField = value;
    }

    [XmlAttribute]
    public decimal Y
    {
        get => yField;
        set => yField = value;
    }

    [XmlAttribute]
    public string GrooveSide
    {
        get => grooveSideField;
        set => grooveSideField = value;
    }

    [XmlAttribute]
    public string GrooveOpp
    {
        get => grooveOppField;
        set => grooveOppField = value;
    }

    [XmlAttribute]
    public decimal Width
    {
        get => widthField;
        set => widthField = value;
    }

    [XmlAttribute]
    public AlignmentType WidthOrientation
    {
        get => widthOrientationField;
        set => widthOrientationField = value;
    }

    [XmlAttribute]
    public decimal Depth
    {
        get => depthField;
        set => depthField = value;
    }

    [XmlAttribute]
    public decimal Angle
    {
        get => angleField;
        set => angleField = value;
    }

    [XmlAttribute]
    public decimal Bevel
    {
        get => bevelField;
        set => bevelField = value;
    }

    [XmlAttribute]
    public string Produced
    {
        get => producedField;
        set => producedField = value;
    }

    [XmlAttribute]
    public string SplinterFree
    {
        get => splinterFreeField;
        set => splinterFreeField = value;
    }

    /// <summary>
    /// The priority is kept as text typed as an XML Schema integer, and it is not parsed or bounded
    /// here.
    /// </summary>
    [XmlAttribute(DataType = "integer")]
    public string ProductionPriority
    {
        get => productionPriorityField;
        set => productionPriorityField = value;
    }

    [XmlAttribute]
    public string IsInternalOperation
    {
        get => isInternalOperationField;
        set => isInternalOperationField = value;
    }

    [XmlAttribute]
    public string DoNotSubtractFromPart
    {
        get => doNotSubtractFromPartField;
        set => doNotSubtractFromPartField = value;
    }

    [XmlAttribute]
    public string ProductionState
    {
        get => productionStateField;
        set => productionStateField = value;
    }

    [XmlAttribute]
    public string StrategyKey
    {
        get => strategyKeyField;
        set => strategyKeyField = value;
    }

    [XmlAttribute]
    public string AllowMachiningCollision
    {
        get => allowMachiningCollisionField;
        set => allowMachiningCollisionField = value;
    }

    [XmlAttribute]
    public string AutomaticOffcut
    {
        get => automaticOffcutField;
        set => automaticOffcutField = value;
    }

    /// <summary>
    /// This collects any attribute without a matching property and writes it back unchanged on
    /// save.
    /// </summary>
    [XmlAnyAttribute]
    public XmlAttribute[] AnyAttr
    {
        get => anyAttrField;
        set => anyAttrField = value;
    }
}
