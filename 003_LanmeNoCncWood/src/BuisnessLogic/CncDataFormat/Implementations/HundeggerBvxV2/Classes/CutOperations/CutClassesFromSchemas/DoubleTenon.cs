/*
 * Maps one double-tenon machining operation to and from an XML element by XmlSerializer
 * conventions, with no logic of its own. Each public property only passes through to a private
 * backing field. Through XmlAttribute, each property becomes an attribute named after it. Optional
 * numeric settings are paired with an XmlIgnore'd bool ...Specified property: the serializer
 * checks it to decide whether to write the value, and sets it to true when the attribute is read.
 * Attributes the class does not name are collected in AnyAttr, so they survive a read-then-write
 * pass.
 */
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

/// <summary>
/// XmlRoot with an empty namespace makes the element unqualified when this type is the document
/// root. IsNullable=false gives a null instance no xsi:nil form.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class DoubleTenon : OperationBaseBvx {
    
    private string descriptionField;
    
    private decimal xField;
    
    private decimal yField;
    
    private decimal zField;
    
    private decimal rotationXField;
    
    private decimal rotationYField;
    
    private decimal rotationZField;
    
    /// <summary>
    /// Enum-typed attribute written as the enum's XML name. Nothing in this class suppresses it, so
    /// it is emitted even when left at the enum's zero value.
    /// </summary>
    private AlignmentType alignXField;
    
    private decimal offsetField;
    
    private decimal rotationAngleField;
    
    private decimal tenonDimensionXField;
    
    private decimal tenonDimensionYField;
    
    private decimal tenonDepthField;
    
    private decimal tenonCornerRadiusField;
    
    /// <summary>
    /// Companion flag for tenonCornerRadiusField. While it is false, the radius stays out of the
    /// XML even if it holds a non-zero number.
    /// </summary>
    private bool tenonCornerRadiusFieldSpecified;
    
    private DoubleTenonShape tenonShapeField;
    
    /// <summary>
    /// Same role for tenonShapeField: false keeps the shape attribute out of the output.
    /// </summary>
    private bool tenonShapeFieldSpecified;
    
    private decimal tenon2OffsetXField;
    
    private decimal tenon2OffsetYField;
    
    private decimal lengthCorrectionField;
    
    private bool lengthCorrectionFieldSpecified;
    
    private decimal widthCorrectionField;
    
    private bool widthCorrectionFieldSpecified;
    
    private string addHousingsField;
    
    private decimal housingDimensionXField;
    
    private decimal housingDimensionYField;
    
    private decimal housingDepthField;
    
    private decimal housingCornerRadiusField;
    
    private DoubleTenonShape housingShapeField;
    
    private string chamferField;
    
    private decimal chamferDepthField;
    
    private bool chamferDepthFieldSpecified;
    
    private decimal chamferOffsetField;
    
    private bool chamferOffsetFieldSpecified;
    
    private string producedField;
    
    private string splinterFreeField;
    
    private string productionPriorityField;
    
    private string isInternalOperationField;
    
    private string doNotSubtractFromPartField;
    
    private string productionStateField;
    
    private string strategyKeyField;
    
    private string allowMachiningCollisionField;
    
    private string automaticOffcutField;
    
    /// <summary>
    /// Holds the attributes that match no named property. It stays null when the element has none.
    /// </summary>
    private System.Xml.XmlAttribute[] anyAttrField;
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Description {
        get {
            return this.descriptionField;
        }
        set {
            this.descriptionField = value;
        }
    }
    
    /// <summary>
    /// X, Y, Z and the three rotations are non-nullable decimals with no Specified flag in this
    /// class. They are written every time, so an unset X appears as X="0".
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal X {
        get {
            return this.xField;
        }
        set {
            this.xField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Y {
        get {
            return this.yField;
        }
        set {
            this.yField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Z {
        get {
            return this.zField;
        }
        set {
            this.zField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal RotationX {
        get {
            return this.rotationXField;
        }
        set {
            this.rotationXField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal RotationY {
        get {
            return this.rotationYField;
        }
        set {
            this.rotationYField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal RotationZ {
        get {
            return this.rotationZField;
        }
        set {
            this.rotationZField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public AlignmentType AlignX {
        get {
            return this.alignXField;
        }
        set {
            this.alignXField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Offset {
        get {
            return this.offsetField;
        }
        set {
            this.offsetField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal RotationAngle {
        get {
            return this.rotationAngleField;
        }
        set {
            this.rotationAngleField = value;
        }
    }
    
    /// <summary>
    /// Accepts any decimal, including zero or negative values. This class makes no range check on
    /// the tenon or housing sizes.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal TenonDimensionX {
        get {
            return this.tenonDimensionXField;
        }
        set {
            this.tenonDimensionXField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal TenonDimensionY {
        get {
            return this.tenonDimensionYField;
        }
        set {
            this.tenonDimensionYField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal TenonDepth {
        get {
            return this.tenonDepthField;
        }
        set {
            this.tenonDepthField = value;
        }
    }
    
    /// <summary>
    /// Setting TenonCornerRadius = 5 alone writes nothing, because TenonCornerRadiusSpecified must
    /// also be true. Reading TenonCornerRadius="5" sets the value to 5 and the flag to true
    /// together.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal TenonCornerRadius {
        get {
            return this.tenonCornerRadiusField;
        }
        set {
            this.tenonCornerRadiusField = value;
        }
    }
    
    /// <summary>
    /// XmlIgnore stops the flag from being written as its own attribute. The serializer links it to
    /// TenonCornerRadius through the Specified suffix on the same name.
    /// </summary>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TenonCornerRadiusSpecified {
        get {
            return this.tenonCornerRadiusFieldSpecified;
        }
        set {
            this.tenonCornerRadiusFieldSpecified = value;
        }
    }
    
    /// <summary>
    /// Emitted only while TenonShapeSpecified is true. HousingShape uses the same enum type but has
    /// no flag, so it is always written.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public DoubleTenonShape TenonShape {
        get {
            return this.tenonShapeField;
        }
        set {
            this.tenonShapeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TenonShapeSpecified {
        get {
            return this.tenonShapeFieldSpecified;
        }
        set {
            this.tenonShapeFieldSpecified = value;
        }
    }
    
    /// <summary>
    /// Tenon2OffsetX and Tenon2OffsetY have no Specified partner. Both are written on every save,
    /// as 0 when unset.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Tenon2OffsetX {
        get {
            return this.tenon2OffsetXField;
        }
        set {
            this.tenon2OffsetXField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Tenon2OffsetY {
        get {
            return this.tenon2OffsetYField;
        }
        set {
            this.tenon2OffsetYField = value;
        }
    }
    
    /// <summary>
    /// Follows the optional pattern of TenonCornerRadius. The setter does not touch
    /// LengthCorrectionSpecified, so code that assigns a correction must also set that flag, or the
    /// value is silently dropped on write.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal LengthCorrection {
        get {
            return this.lengthCorrectionField;
        }
        set {
            this.lengthCorrectionField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool LengthCorrectionSpecified {
        get {
            return this.lengthCorrectionFieldSpecified;
        }
        set {
            this.lengthCorrectionFieldSpecified = value;
        }
    }
    
    /// <summary>
    /// Reaches the XML only when WidthCorrectionSpecified is true. After a read, the flag tells a
    /// present attribute apart from an absent one that left the value at 0.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal WidthCorrection {
        get {
            return this.widthCorrectionField;
        }
        set {
            this.widthCorrectionField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool WidthCorrectionSpecified {
        get {
            return this.widthCorrectionFieldSpecified;
        }
        set {
            this.widthCorrectionFieldSpecified = value;
        }
    }
    
    /// <summary>
    /// Held as raw attribute text, not as a bool, and nothing here parses or checks it. A null
    /// value leaves the attribute out of the XML.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string AddHousings {
        get {
            return this.addHousingsField;
        }
        set {
            this.addHousingsField = value;
        }
    }
    
    /// <summary>
    /// The housing dimensions, depth, corner radius and shape are written on every save whatever
    /// AddHousings holds. Nothing in this class ties them to that string.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal HousingDimensionX {
        get {
            return this.housingDimensionXField;
        }
        set {
            this.housingDimensionXField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal HousingDimensionY {
        get {
            return this.housingDimensionYField;
        }
        set {
            this.housingDimensionYField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal HousingDepth {
        get {
            return this.housingDepthField;
        }
        set {
            this.housingDepthField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal HousingCornerRadius {
        get {
            return this.housingCornerRadiusField;
        }
        set {
            this.housingCornerRadiusField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public DoubleTenonShape HousingShape {
        get {
            return this.housingShapeField;
        }
        set {
            this.housingShapeField = value;
        }
    }
    
    /// <summary>
    /// Raw text like AddHousings. ChamferDepth and ChamferOffset below are written only when their
    /// own Specified flags are set, independent of this value.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Chamfer {
        get {
            return this.chamferField;
        }
        set {
            this.chamferField = value;
        }
    }
    
    /// <summary>
    /// Example: ChamferDepth = 0 with ChamferDepthSpecified = true writes ChamferDepth="0". The
    /// same 0 with the flag false writes no attribute at all.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal ChamferDepth {
        get {
            return this.chamferDepthField;
        }
        set {
            this.chamferDepthField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ChamferDepthSpecified {
        get {
            return this.chamferDepthFieldSpecified;
        }
        set {
            this.chamferDepthFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal ChamferOffset {
        get {
            return this.chamferOffsetField;
        }
        set {
            this.chamferOffsetField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ChamferOffsetSpecified {
        get {
            return this.chamferOffsetFieldSpecified;
        }
        set {
            this.chamferOffsetFieldSpecified = value;
        }
    }
    
    /// <summary>
    /// Produced through AutomaticOffcut are strings that keep whatever text was read. Each one is
    /// omitted from output while it is null.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Produced {
        get {
            return this.producedField;
        }
        set {
            this.producedField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string SplinterFree {
        get {
            return this.splinterFreeField;
        }
        set {
            this.splinterFreeField = value;
        }
    }
    
    /// <summary>
    /// DataType="integer" declares the attribute as xs:integer while the property stays a string.
    /// The text is not converted to a .NET integer type here.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
    public string ProductionPriority {
        get {
            return this.productionPriorityField;
        }
        set {
            this.productionPriorityField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string IsInternalOperation {
        get {
            return this.isInternalOperationField;
        }
        set {
            this.isInternalOperationField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string DoNotSubtractFromPart {
        get {
            return this.doNotSubtractFromPartField;
        }
        set {
            this.doNotSubtractFromPartField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ProductionState {
        get {
            return this.productionStateField;
        }
        set {
            this.productionStateField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string StrategyKey {
        get {
            return this.strategyKeyField;
        }
        set {
            this.strategyKeyField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string AllowMachiningCollision {
        get {
            return this.allowMachiningCollisionField;
        }
        set {
            this.allowMachiningCollisionField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string AutomaticOffcut {
        get {
            return this.automaticOffcutField;
        }
        set {
            this.automaticOffcutField = value;
        }
    }
    
    /// <summary>
    /// On read, XmlAnyAttribute gathers every attribute of the element not bound to another
    /// property. On write, it emits the array's attributes back, and null adds nothing.
    /// </summary>
    [System.Xml.Serialization.XmlAnyAttributeAttribute()]
    public System.Xml.XmlAttribute[] AnyAttr {
        get {
            return this.anyAttrField;
        }
        set {
            this.anyAttrField = value;
        }
    }
}
