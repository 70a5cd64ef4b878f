/*
 * Maps a dovetail-tenon operation to and from an unqualified XML element by XmlSerializer
 * conventions. Every property is a plain pass-through to a backing field, written as an attribute
 * of the same name. The three correction values are optional: each one is written only when its
 * XmlIgnore'd ...Specified flag is true, and that flag is set when the attribute is read. All
 * other decimals are written on every save, and unrecognised attributes are carried in AnyAttr.
 */
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

/// <summary>
/// Empty namespace and IsNullable=false: the root element is unqualified, and a null instance gets
/// no xsi:nil form.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
public class DovetailTenon : OperationBaseBvx
{
    private string descriptionField;

    private decimal xField;

    private decimal yField;

    private decimal zField;

    private decimal rotationXField;

    private decimal rotationYField;

    private decimal rotationZField;

    /// <summary>
    /// Kept as text; the class never reads it to change how Length is handled.
    /// </summary>
    private string tenonLengthInfiniteField;

    private decimal lengthField;

    private decimal widthField;

    private decimal depthField;

    private decimal middlePlaneField;

    private decimal flankAngleField;

    private decimal coneField;

    private decimal offsetField;

    private decimal rotationAngleField;

    private string roundEndField;

    private decimal widthCorrectionField;

    /// <summary>
    /// Set by the serializer when WidthCorrection is present in the input. While false, the
    /// correction is left out on write.
    /// </summary>
    private bool widthCorrectionFieldSpecified;

    private decimal offsetCorrectionField;

    private bool offsetCorrectionFieldSpecified;

    private decimal backcutCorrectionField;

    private bool backcutCorrectionFieldSpecified;

    private string producedField;

    private string splinterFreeField;

    private string productionPriorityField;

    private string isInternalOperationField;

    private string doNotSubtractFromPartField;

    private string productionStateField;

    private string strategyKeyField;

    private string allowMachiningCollisionField;

    private string automaticOffcutField;

    private System.Xml.XmlAttribute[] anyAttrField;

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Description
    {
        get
        {
            return this.descriptionField;
        }
        set
        {
            this.descriptionField = value;
        }
    }

    /// <summary>
    /// Position, rotation, size and angle decimals have no Specified flag in this class. Each is
    /// emitted every time, as 0 when never assigned.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal X
    {
        get
        {
            return this.xField;
        }
        set
        {
            this.xField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Y
    {
        get
        {
            return this.yField;
        }
        set
        {
            this.yField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Z
    {
        get
        {
            return this.zField;
        }
        set
        {
            this.zField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal RotationX
    {
        get
        {
            return this.rotationXField;
        }
        set
        {
            this.rotationXField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal RotationY
    {
        get
        {
            return this.rotationYField;
        }
        set
        {
            this.rotationYField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal RotationZ
    {
        get
        {
            return this.rotationZField;
        }
        set
        {
            this.rotationZField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string TenonLengthInfinite
    {
        get
        {
            return this.tenonLengthInfiniteField;
        }
        set
        {
            this.tenonLengthInfiniteField = value;
        }
    }

    /// <summary>
    /// Length is written even when TenonLengthInfinite holds text. The two are not linked in this
    /// class, so any rule between them has to be kept by the caller.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Length
    {
        get
        {
            return this.lengthField;
        }
        set
        {
            this.lengthField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Width
    {
        get
        {
            return this.widthField;
        }
        set
        {
            this.widthField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Depth
    {
        get
        {
            return this.depthField;
        }
        set
        {
            this.depthField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal MiddlePlane
    {
        get
        {
            return this.middlePlaneField;
        }
        set
        {
            this.middlePlaneField = value;
        }
    }

    /// <summary>
    /// FlankAngle, Cone, Offset and RotationAngle accept any decimal. No range or unit check is
    /// made here.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal FlankAngle
    {
        get
        {
            return this.flankAngleField;
        }
        set
        {
            this.flankAngleField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Cone
    {
        get
        {
            return this.coneField;
        }
        set
        {
            this.coneField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Offset
    {
        get
        {
            return this.offsetField;
        }
        set
        {
            this.offsetField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal RotationAngle
    {
        get
        {
            return this.rotationAngleField;
        }
        set
        {
            this.rotationAngleField = value;
        }
    }

    /// <summary>
    /// Raw attribute text, not parsed. A null value omits the attribute.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string RoundEnd
    {
        get
        {
            return this.roundEndField;
        }
        set
        {
            this.roundEndField = value;
        }
    }

    /// <summary>
    /// Example: WidthCorrection = 2 with WidthCorrectionSpecified left false writes no
    /// WidthCorrection attribute. The setter does not raise the flag, so both must be assigned.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal WidthCorrection
    {
        get
        {
            return this.widthCorrectionField;
        }
        set
        {
            this.widthCorrectionField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool WidthCorrectionSpecified
    {
        get
        {
            return this.widthCorrectionFieldSpecified;
        }
        set
        {
            this.widthCorrectionFieldSpecified = value;
        }
    }

    /// <summary>
    /// Optional in the same way as WidthCorrection; OffsetCorrectionSpecified decides whether it is
    /// written.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal OffsetCorrection
    {
        get
        {
            return this.offsetCorrectionField;
        }
        set
        {
            this.offsetCorrectionField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool OffsetCorrectionSpecified
    {
        get
        {
            return this.offsetCorrectionFieldSpecified;
        }
        set
        {
            this.offsetCorrectionFieldSpecified = value;
        }
    }

    /// <summary>
    /// Optional in the same way; reading BackcutCorrection="1.5" sets the value to 1.5 and
    /// BackcutCorrectionSpecified to true.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal BackcutCorrection
    {
        get
        {
            return this.backcutCorrectionField;
        }
        set
        {
            this.backcutCorrectionField = value;
        }
    }

    /// <summary>
    /// XmlIgnore keeps this flag out of the XML itself. The serializer pairs it with
    /// BackcutCorrection by name.
    /// </summary>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool BackcutCorrectionSpecified
    {
        get
        {
            return this.backcutCorrectionFieldSpecified;
        }
        set
        {
            this.backcutCorrectionFieldSpecified = value;
        }
    }

    /// <summary>
    /// The production and strategy strings that follow keep their text unparsed. Each is omitted on
    /// write while it is null.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Produced
    {
        get
        {
            return this.producedField;
        }
        set
        {
            this.producedField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string SplinterFree
    {
        get
        {
            return this.splinterFreeField;
        }
        set
        {
            this.splinterFreeField = value;
        }
    }

    /// <summary>
    /// Declared as xs:integer for the serializer but stored as a string. No numeric conversion
    /// happens in this class.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
    public string ProductionPriority
    {
        get
        {
            return this.productionPriorityField;
        }
        set
        {
            this.productionPriorityField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string IsInternalOperation
    {
        get
        {
            return this.isInternalOperationField;
        }
        set
        {
            this.isInternalOperationField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string DoNotSubtractFromPart
    {
        get
        {
            return this.doNotSubtractFromPartField;
        }
        set
        {
            this.doNotSubtractFromPartField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ProductionState
    {
        get
        {
            return this.productionStateField;
        }
        set
        {
            this.productionStateField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string StrategyKey
    {
        get
        {
            return this.strategyKeyField;
        }
        set
        {
            this.strategyKeyField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string AllowMachiningCollision
    {
        get
        {
            return this.allowMachiningCollisionField;
        }
        set
        {
            this.allowMachiningCollisionField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string AutomaticOffcut
    {
        get
        {
            return this.automaticOffcutField;
        }
        set
        {
            this.automaticOffcutField = value;
        }
    }

    /// <summary>
    /// Catches attributes that match no property when reading and writes them back when
    /// serializing. Null means none.
    /// </summary>
    [System.Xml.Serialization.XmlAnyAttributeAttribute()]
    public System.Xml.XmlAttribute[] AnyAttr
    {
        get
        {
            return this.anyAttrField;
        }
        set
        {
            this.anyAttrField = value;
        }
    }
}
