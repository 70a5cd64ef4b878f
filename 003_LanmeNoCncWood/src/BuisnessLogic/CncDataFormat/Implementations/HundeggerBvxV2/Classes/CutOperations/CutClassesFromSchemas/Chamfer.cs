/*
 * Carries one chamfer operation between XML and C# through XmlSerializer, with every getter and
 * setter only returning or storing its private field. X, Length, Bevel and the four edge values
 * ChamferEdge12 to ChamferEdge41 are decimals, Area and Feed hold typed attribute values, and the
 * production flags are text. Nothing links the properties to each other, and attributes the class
 * does not declare are kept in AnyAttr for round-tripping.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

using System.Xml.Serialization;

/// <summary>
/// XmlSerializer does not use Serializable, which only marks the fields for runtime serialization.
/// As the root element, Chamfer has no namespace, and a null object is not emitted as xsi:nil.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class Chamfer : OperationBaseBvx {
    
    private string descriptionField;
    
    private decimal xField;
    
    /// <summary>
    /// Area and Feed are serialized as attributes, so their types must map to a simple XML value.
    /// If either type is complex, XmlSerializer refuses to build a serializer for the class.
    /// </summary>
    private ChamferArea areaField;
    
    /// <summary>
    /// LengthInfinite is a string kept beside the decimal Length. The setters touch only their own
    /// field, so changing one never changes the other, and any rule that one overrides the other is
    /// left to the code that reads them.
    /// </summary>
    private string lengthInfiniteField;
    
    private decimal lengthField;
    
    /// <summary>
    /// The four edge values are independent decimals. Each one defaults to 0 when its attribute is
    /// missing from the input, and that 0 is serialized back.
    /// </summary>
    private decimal chamferEdge12Field;
    
    private decimal chamferEdge23Field;
    
    private decimal chamferEdge34Field;
    
    private decimal chamferEdge41Field;
    
    private ChamferFeed feedField;
    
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
    /// Decimals are written with XmlConvert, independent of the current culture. For example, X =
    /// 1250.5m is written as X="1250.5" even on a system whose decimal separator is a comma.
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
    public ChamferArea Area {
        get {
            return this.areaField;
        }
        set {
            this.areaField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string LengthInfinite {
        get {
            return this.lengthInfiniteField;
        }
        set {
            this.lengthInfiniteField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Length {
        get {
            return this.lengthField;
        }
        set {
            this.lengthField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal ChamferEdge12 {
        get {
            return this.chamferEdge12Field;
        }
        set {
            this.chamferEdge12Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal ChamferEdge23 {
        get {
            return this.chamferEdge23Field;
        }
        set {
            this.chamferEdge23Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal ChamferEdge34 {
        get {
            return this.chamferEdge34Field;
        }
        set {
            this.chamferEdge34Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal ChamferEdge41 {
        get {
            return this.chamferEdge41Field;
        }
        set {
            this.chamferEdge41Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public ChamferFeed Feed {
        get {
            return this.feedField;
        }
        set {
            this.feedField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Bevel {
        get {
            return this.bevelField;
        }
        set {
            this.bevelField = value;
        }
    }
    
    /// <summary>
    /// A null string is dropped from the output, and an absent attribute stays null on reading.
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
    /// ProductionPriority is typed xs:integer in XML but stored as a string, so the digits pass
    /// through untouched and any numeric use needs an explicit parse.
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
    /// Attributes that no property claims are gathered here during deserialization and emitted
    /// again during serialization. The array may be null when there were none.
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
