/*
 * Maps one BlindBirdsMouth operation element to a .NET object and back through XmlSerializer. Each
 * public property becomes one XML attribute of the element, and the private fields only hold those
 * values. Properties paired with an XmlIgnore'd "...Specified" flag are optional: the serializer
 * writes them only when the flag is true and sets the flag when it reads them. Attributes that
 * match no mapped property are kept in AnyAttr, so they survive a read-and-write round trip.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

/// <summary>
/// With an empty namespace and IsNullable false, a root element serialized from this type is named
/// after the class, has no namespace and is never written as xsi:nil.
/// </summary>
[Serializable]
[XmlRoot(Namespace = "", IsNullable = false)]
public class BlindBirdsMouth : OperationBaseBvx
{
    private string descriptionField;
    private decimal xField;
    private Position positionField;
    private decimal roofPitchField;
    private DepthType birdsMouthDepthTypeField;
    private decimal birdsMouthDepthValueField;
    private decimal birdsMouthOffsetValueField;
    /// <summary>
    /// This flag is held as a string so it can be absent: XmlSerializer omits a null string
    /// attribute. PurlinWidth, a plain decimal, is always written, as 0 if it was never set.
    /// </summary>
    private string purlinWidthInfiniteField;
    private decimal purlinWidthField;
    private BlindBirdsMouthDrillingParameterUse drillingParameterUseField;
    /// <summary>
    /// This is XmlSerializer's "Specified" convention. It stays false by default, so
    /// DrillingParameterUse is left out of the output until a caller sets
    /// DrillingParameterUseSpecified to true. On read it becomes true only when the attribute is
    /// present. The other drilling flags below work the same way for their values.
    /// </summary>
    private bool drillingParameterUseFieldSpecified;
    /// <summary>
    /// The string is written with the XML Schema integer type and is not parsed into a CLR number.
    /// Values of any size pass through unchanged, and null omits the attribute.
    /// </summary>
    private string drillingCountField;
    private decimal drillingTranslationXField;
    private bool drillingTranslationXFieldSpecified;
    private decimal drillingDiameterField;
    private bool drillingDiameterFieldSpecified;
    private decimal drillingMinDiameterField;
    private bool drillingMinDiameterFieldSpecified;
    private decimal drillingMaxDiameterField;
    private bool drillingMaxDiameterFieldSpecified;
    private decimal drillingMinTranslationXField;
    private bool drillingMinTranslationXFieldSpecified;
    private decimal drillingMaxTranslationXField;
    private bool drillingMaxTranslationXFieldSpecified;
    private decimal doubleHoleDimensionField;
    private bool doubleHoleDimensionFieldSpecified;
    private BlindBirdsMouthDrillingPosition drillingPositionField;
    private bool drillingPositionFieldSpecified;
    private BlindBirdsMouthLocation locationField;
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
    /// A decimal with no Specified companion is always emitted. When the attribute is missing on
    /// read, the property keeps 0, so "absent" and "zero" look the same.
    /// </summary>
    [XmlAttribute]
    public decimal X
    {
        get => xField;
        set => xField = value;
    }

    [XmlAttribute]
    public Position Position
    {
        get => positionField;
        set => positionField = value;
    }

    [XmlAttribute]
    public decimal RoofPitch
    {
        get => roofPitchField;
        set => roofPitchField = value;
    }

    [XmlAttribute]
    public DepthType BirdsMouthDepthType
    {
        get => birdsMouthDepthTypeField;
        set => birdsMouthDepthTypeField = value;
    }

    [XmlAttribute]
    public decimal BirdsMouthDepthValue
    {
        get => birdsMouthDepthValueField;
        set => birdsMouthDepthValueField = value;
    }

    [XmlAttribute]
    public decimal BirdsMouthOffsetValue
    {
        get => birdsMouthOffsetValueField;
        set => birdsMouthOffsetValueField = value;
    }

    [XmlAttribute]
    public string PurlinWidthInfinite
    {
        get => purlinWidthInfiniteField;
        set => purlinWidthInfiniteField = value;
    }

    [XmlAttribute]
    public decimal PurlinWidth
    {
        get => purlinWidthField;
        set => purlinWidthField = value;
    }

    [XmlAttribute]
    public BlindBirdsMouthDrillingParameterUse DrillingParameterUse
    {
        get => drillingParameterUseField;
        set => drillingParameterUseField = value;
    }

    /// <summary>
    /// XmlIgnore stops this flag from becoming an attribute of its own. The serializer only
    /// consults it to decide whether to write DrillingParameterUse.
    /// </summary>
    [XmlIgnore]
    public bool DrillingParameterUseSpecified
    {
        get => drillingParameterUseFieldSpecified;
        set => drillingParameterUseFieldSpecified = value;
    }

    [XmlAttribute(DataType = "integer")]
    public string DrillingCount
    {
        get => drillingCountField;
        set => drillingCountField = value;
    }

    [XmlAttribute]
    public decimal DrillingTranslationX
    {
        get => drillingTranslationXField;
        set => drillingTranslationXField = value;
    }

    [XmlIgnore]
    public bool DrillingTranslationXSpecified
    {
        get => drillingTranslationXFieldSpecified;
        set => drillingTranslationXFieldSpecified = value;
    }

    [XmlAttribute]
    public decimal DrillingDiameter
    {
        get => drillingDiameterField;
        set => drillingDiameterField = value;
    }

    [XmlIgnore]
    public bool DrillingDiameterSpecified
    {
        get => drillingDiameterFieldSpecified;
        set => drillingDiameterFieldSpecified = value;
    }

    [XmlAttribute]
    public decimal DrillingMinDiameter
    {
        get => drillingMinDiameterField;
        set => drillingMinDiameterField = value;
    }

    [XmlIgnore]
    public bool DrillingMinDiameterSpecified
    {
        get => drillingMinDiameterFieldSpecified;
        set => drillingMinDiameterFieldSpecified = value;
    }

    [XmlAttribute]
    public decimal DrillingMaxDiameter
    {
        get => drillingMaxDiameterField;
        set => drillingMaxDiameterField = value;
    }

    [XmlIgnore]
    public bool DrillingMaxDiameterSpecified
    {
        get => drillingMaxDiameterFieldSpecified;
        set => drillingMaxDiameterFieldSpecified = value;
    }

    [XmlAttribute]
    public decimal DrillingMinTranslationX
    {
        get => drillingMinTranslationXField;
        set => drillingMinTranslationXField = value;
    }

    [XmlIgnore]
    public bool DrillingMinTranslationXSpecified
    {
        get => drillingMinTranslationXFieldSpecified;
        set => drillingMinTranslationXFieldSpecified = value;
    }

    [XmlAttribute]
    public decimal DrillingMaxTranslationX
    {
        get => drillingMaxTranslationXField;
        set => drillingMaxTranslationXField = value;
    }

    [XmlIgnore]
    public bool DrillingMaxTranslationXSpecified
    {
        get => drillingMaxTranslationXFieldSpecified;
        set => drillingMaxTranslationXFieldSpecified = value;
    }

    [XmlAttribute]
    public decimal DoubleHoleDimension
    {
        get => doubleHoleDimensionField;
        set => doubleHoleDimensionField = value;
    }

    [XmlIgnore]
    public bool DoubleHoleDimensionSpecified
    {
        get => doubleHoleDimensionFieldSpecified;
        set => doubleHoleDimensionFieldSpecified = value;
    }

    /// <summary>
    /// Like the other optional drilling values, DrillingPosition is written only when
    /// DrillingPositionSpecified below is true.
    /// </summary>
    [XmlAttribute]
    public BlindBirdsMouthDrillingPosition DrillingPosition
    {
        get => drillingPositionField;
        set => drillingPositionField = value;
    }

    [XmlIgnore]
    public bool DrillingPositionSpecified
    {
        get => drillingPositionFieldSpecified;
        set => drillingPositionFieldSpecified = value;
    }

    /// <summary>
    /// This enum has no Specified flag, so it is always written. An object that never set it emits
    /// the enum's zero value.
    /// </summary>
    [XmlAttribute]
    public BlindBirdsMouthLocation Location
    {
        get => locationField;
        set => locationField = value;
    }

    /// <summary>
    /// These production flags, from Produced down to AutomaticOffcut, are plain strings rather than
    /// bools. A null value drops the attribute, and the text is passed through without checking.
    /// </summary>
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
    /// Same integer-typed string handling as DrillingCount: null omits the attribute, and any text
    /// is kept as is.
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
    /// XmlAnyAttribute collects every attribute on read that no property of this class or its base
    /// maps. The serializer writes these back out unchanged, so unknown schema extensions are not
    /// lost.
    /// </summary>
    [XmlAnyAttribute]
    public XmlAttribute[] AnyAttr
    {
        get => anyAttrField;
        set => anyAttrField = value;
    }
}
