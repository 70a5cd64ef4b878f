/*
 * Holds one KamatsugiTenon operation as plain mutable state that XmlSerializer turns into a single
 * XML element and back. Each public value property maps to an attribute of the same name. Callers
 * either fill the properties and serialize, or deserialize and read them. No member validates,
 * converts or links one value to another. The five correction values are written only when their
 * paired Specified flag is true, while every other decimal is written every time, zero included.
 * Attributes that match no property are kept in AnyAttr, so a read-then-write pass carries them
 * through.
 */
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

/// <summary>
/// The root element takes the class name and has no namespace. IsNullable=false means no xsi:nil
/// form is used for it.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class KamatsugiTenon : OperationBaseBvx {
    
    /// <summary>
    /// The backing fields have no initializers. Strings start as null, decimals as 0 and bools as
    /// false until a setter or the serializer assigns them.
    /// </summary>
    private string descriptionField;
    
    private decimal xField;
    
    private decimal yField;
    
    private decimal rotationXField;
    
    private decimal rotationYField;
    
    private decimal rotationZField;
    
    private decimal width1Field;
    
    private decimal width3Field;
    
    private decimal width4Field;
    
    private decimal middlePlaneField;
    
    private decimal coneField;
    
    private decimal length1Field;
    
    private decimal length2Field;
    
    private decimal offsetField;
    
    private string useLapOffsetField;
    
    private decimal lapOffsetField;
    
    private decimal lapDepthField;
    
    private decimal widthCorrectionField;
    
    /// <summary>
    /// Each FieldSpecified flag belongs to the decimal declared just above it. It is the only state
    /// that decides whether that decimal appears in the output.
    /// </summary>
    private bool widthCorrectionFieldSpecified;
    
    private decimal backcutCorrectionField;
    
    private bool backcutCorrectionFieldSpecified;
    
    private decimal offsetCorrectionField;
    
    private bool offsetCorrectionFieldSpecified;
    
    private decimal lapOffsetCorrectionField;
    
    private bool lapOffsetCorrectionFieldSpecified;
    
    private decimal lapDepthCorrectionField;
    
    private bool lapDepthCorrectionFieldSpecified;
    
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
    /// Holds the attributes that match no mapped property. It stays null until the serializer or a
    /// caller assigns it.
    /// </summary>
    private System.Xml.XmlAttribute[] anyAttrField;
    
    /// <summary>
    /// A null string property is left out of the output. When reading, an absent attribute leaves
    /// the property null.
    /// </summary>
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
    /// This decimal has no Specified partner, so it is always emitted. An X that was never set is
    /// written as X="0", and a reader cannot tell that apart from a real zero. Decimals are written
    /// in invariant form, so 12.5 becomes "12.5", and text such as "12,5" fails to parse.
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
    
    /// <summary>
    /// The rotation values are stored exactly as given. No unit conversion or wrap-around is
    /// applied, so 370 is written as 370.
    /// </summary>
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
    
    /// <summary>
    /// Width1, Width3 and Width4 are set and written independently. Nothing here enforces an order
    /// or relation between them.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Width1 {
        get {
            return this.width1Field;
        }
        set {
            this.width1Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Width3 {
        get {
            return this.width3Field;
        }
        set {
            this.width3Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Width4 {
        get {
            return this.width4Field;
        }
        set {
            this.width4Field = value;
        }
    }
    
    /// <summary>
    /// MiddlePlane and Cone accept any decimal, including negatives, and pass it through unchanged.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal MiddlePlane {
        get {
            return this.middlePlaneField;
        }
        set {
            this.middlePlaneField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Cone {
        get {
            return this.coneField;
        }
        set {
            this.coneField = value;
        }
    }
    
    /// <summary>
    /// The lengths are not checked against each other or against the widths.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Length1 {
        get {
            return this.length1Field;
        }
        set {
            this.length1Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Length2 {
        get {
            return this.length2Field;
        }
        set {
            this.length2Field = value;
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
    
    /// <summary>
    /// UseLapOffset is a free string, not a bool, so the serializer writes whatever text it holds
    /// without checking it. LapOffset and LapDepth below are emitted whatever this holds.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string UseLapOffset {
        get {
            return this.useLapOffsetField;
        }
        set {
            this.useLapOffsetField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal LapOffset {
        get {
            return this.lapOffsetField;
        }
        set {
            this.lapOffsetField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal LapDepth {
        get {
            return this.lapDepthField;
        }
        set {
            this.lapDepthField = value;
        }
    }
    
    /// <summary>
    /// This value is written only when WidthCorrectionSpecified is true. For example,
    /// WidthCorrection=2.5 with the flag false produces no attribute; with the flag true it
    /// produces WidthCorrection="2.5".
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
    
    /// <summary>
    /// XmlIgnore keeps the flag itself out of the XML. The serializer recognises the XxxSpecified
    /// naming: it sets this flag to true when it reads a WidthCorrection attribute and checks it
    /// before writing one. Assigning WidthCorrection does not set the flag, so a caller must set
    /// both.
    /// </summary>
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
    /// Follows the same rule as WidthCorrection: when the flag is false the value is dropped on
    /// write, even if it is non-zero.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal BackcutCorrection {
        get {
            return this.backcutCorrectionField;
        }
        set {
            this.backcutCorrectionField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool BackcutCorrectionSpecified {
        get {
            return this.backcutCorrectionFieldSpecified;
        }
        set {
            this.backcutCorrectionFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal OffsetCorrection {
        get {
            return this.offsetCorrectionField;
        }
        set {
            this.offsetCorrectionField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool OffsetCorrectionSpecified {
        get {
            return this.offsetCorrectionFieldSpecified;
        }
        set {
            this.offsetCorrectionFieldSpecified = value;
        }
    }
    
    /// <summary>
    /// If the input has no LapOffsetCorrection attribute, this reads back as 0 with its flag false,
    /// which is how that case differs from an explicit "0".
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal LapOffsetCorrection {
        get {
            return this.lapOffsetCorrectionField;
        }
        set {
            this.lapOffsetCorrectionField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool LapOffsetCorrectionSpecified {
        get {
            return this.lapOffsetCorrectionFieldSpecified;
        }
        set {
            this.lapOffsetCorrectionFieldSpecified = value;
        }
    }
    
    /// <summary>
    /// The last of the five gated corrections. When LapDepthCorrectionSpecified is false, a stored
    /// value never reaches the XML.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal LapDepthCorrection {
        get {
            return this.lapDepthCorrectionField;
        }
        set {
            this.lapDepthCorrectionField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool LapDepthCorrectionSpecified {
        get {
            return this.lapDepthCorrectionFieldSpecified;
        }
        set {
            this.lapDepthCorrectionFieldSpecified = value;
        }
    }
    
    /// <summary>
    /// The flag-like members from here on are strings rather than bools. They pass through verbatim
    /// and are omitted when null.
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
    /// Declared as xs:integer for the schema but held as a string, so this class does no parsing or
    /// range check on the value.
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
    
    /// <summary>
    /// An opaque key passed through as text. Nothing in this class interprets it.
    /// </summary>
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
    /// Receives each attribute on the element that matches no mapped property, as XmlAttribute
    /// objects, and writes them back on serialization. If a property here is renamed, its incoming
    /// attribute lands in this array instead of the property, without any error.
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
