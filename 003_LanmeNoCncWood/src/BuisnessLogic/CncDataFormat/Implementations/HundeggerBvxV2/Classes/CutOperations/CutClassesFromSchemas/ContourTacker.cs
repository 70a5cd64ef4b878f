/*
 * Holds a contour tacker operation for XmlSerializer. The contour comes in as child elements
 * (ContourPoint, then flattened ContourLine and ContourArc lists), and placement, rotation,
 * spacing and tool come in as attributes. Each getter or setter only returns or stores its field,
 * with no validation or derived values, and unknown attributes are kept in AnyAttr.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

using System.Xml.Serialization;

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class ContourTacker : OperationBaseBvx {
    
    private ContourPoint contourPointField;
    
    private ContourLine[] contourLineField;
    
    private ContourArc[] contourArcField;
    
    private string descriptionField;
    
    private decimal xField;
    
    private decimal yField;
    
    private decimal zField;
    
    private decimal rotationXField;
    
    private decimal rotationYField;
    
    private decimal rotationZField;
    
    private decimal spacingField;
    
    private string toolField;

    private System.Xml.XmlAttribute[] anyAttrField;

    /// <summary>
    /// ContourPoint has no attribute marker, so it maps to a child element and is null when that
    /// element is missing.
    /// </summary>
    public ContourPoint ContourPoint {
        get {
            return this.contourPointField;
        }
        set {
            this.contourPointField = value;
        }
    }
    
    /// <summary>
    /// Each array item becomes a separate ContourLine child with no wrapper element. On output, all
    /// lines are written before all ContourArc elements, because members follow declaration order.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("ContourLine")]
    public ContourLine[] ContourLine {
        get {
            return this.contourLineField;
        }
        set {
            this.contourLineField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("ContourArc")]
    public ContourArc[] ContourArc {
        get {
            return this.contourArcField;
        }
        set {
            this.contourArcField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Description {
        get {
            return this.descriptionField;
        }
        set {
            this.descriptionField = value;
        }
    }
    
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
    
    /// <summary>
    /// Spacing defaults to 0 when its attribute is absent, and the class does not reject zero or
    /// negative values.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Spacing {
        get {
            return this.spacingField;
        }
        set {
            this.spacingField = value;
        }
    }
    
    /// <summary>
    /// Tool is plain text with no validation. When it is null, the attribute is left out of the
    /// output.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Tool {
        get {
            return this.toolField;
        }
        set {
            this.toolField = value;
        }
    }

    /// <summary>
    /// Attributes not declared on the class are collected here and written back, and the array may
    /// be null.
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
