/*
 * Maps one BlindConcreteGroove operation element to attributes through XmlSerializer. The
 * operation is placed by X, Y and Z and oriented by RotationX, RotationY and RotationZ. It also
 * carries the same string-typed production flags as the other operation classes. Unmapped
 * attributes are kept in AnyAttr so a round trip keeps them.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

/// <summary>
/// The root element takes the class name and has no namespace, and it is never written as nil.
/// </summary>
[Serializable]
[XmlRoot(Namespace = "", IsNullable = false)]
public class BlindConcreteGroove : OperationBaseBvx
{
    private string descriptionField;
    private decimal xField;
    private decimal yField;
    private decimal zField;
    /// <summary>
    /// The three rotations are plain decimals and are always written. The class does not check
    /// their range or unit.
    /// </summary>
    private decimal rotationXField;
    private decimal rotationYField;
    private decimal rotationZField;
    /// <summary>
    /// The flags are strings so that null leaves the attribute out. An empty string would still be
    /// written as an empty attribute.
    /// </summary>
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

    /// <summary>
    /// All six placement decimals have no Specified flag. A missing attribute reads as 0 and is
    /// written back as 0.
    /// </summary>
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
    public decimal Z
    {
        get => zField;
        set => zField = value;
    }

    [XmlAttribute]
    public decimal RotationX
    {
        get => rotationXField;
        set => rotationXField = value;
    }

    [XmlAttribute]
    public decimal RotationY
    {
        get => rotationYField;
        set => rotationYField = value;
    }

    [XmlAttribute]
    public decimal RotationZ
    {
        get => rotationZField;
        set => rotationZField = value;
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
    /// The priority is written with the XML Schema integer type but kept as text, so it is not
    /// range-checked here.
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
    /// This catches attributes that this class and its base do not declare, and writes them back
    /// unchanged.
    /// </summary>
    [XmlAnyAttribute]
    public XmlAttribute[] AnyAttr
    {
        get => anyAttrField;
        set => anyAttrField = value;
    }
}
