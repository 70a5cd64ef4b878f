/*
 * Holds the attribute values of one PlaneBvx operation for XmlSerializer. Each property is bound
 * to an XML attribute named like the property and passes its value straight to or from a private
 * field. It carries an area, a length with a separate LengthInfinite string, four PlaneFrame
 * values, a TimberSizing string, and a chamfer type with four edge strings. No value is computed
 * from another or checked against one, and unmatched attributes go to AnyAttr.
 */
using System;
using System.Xml.Serialization;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

/// <summary>
/// As the root, the element is named after the class, has no namespace, and a null instance is not
/// written as nil.
/// </summary>
[System.Serializable]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class PlaneBvx : OperationBaseBvx {
    
    private string descriptionField;
    
    private decimal xField;
    
    /// <summary>
    /// Attribute text the serializer cannot map to PlaneArea fails deserialization; a missing
    /// attribute leaves the type's default.
    /// </summary>
    private PlaneArea areaField;
    
    /// <summary>
    /// LengthInfinite is a string and Length a decimal, and both are read and written
    /// independently. An element with LengthInfinite but no Length attribute still yields Length 0,
    /// and that 0 is written back out.
    /// </summary>
    private string lengthInfiniteField;
    
    private decimal lengthField;
    
    /// <summary>
    /// The four PlaneFrame decimals each read as 0 when absent. Text that is not a valid decimal
    /// fails the read instead.
    /// </summary>
    private decimal planeFrame1Field;
    
    private decimal planeFrame2Field;
    
    private decimal planeFrame3Field;
    
    private decimal planeFrame4Field;
    
    /// <summary>
    /// TimberSizing holds raw text, with no bool or number parsing; a null value is left out of the
    /// output.
    /// </summary>
    private string timberSizingField;
    
    /// <summary>
    /// Attribute text that cannot be mapped to PlaneChamferType fails deserialization. The four
    /// edge strings that follow are stored whatever the chamfer type holds.
    /// </summary>
    private PlaneChamferType chamferTypeField;
    
    /// <summary>
    /// Each edge value is plain text, read and written on its own and omitted when null; nothing
    /// here links the four edges to each other.
    /// </summary>
    private string chamferEdge12Field;
    
    private string chamferEdge23Field;
    
    private string chamferEdge34Field;
    
    private string chamferEdge41Field;
    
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
    public PlaneArea Area {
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
    public decimal PlaneFrame1 {
        get {
            return this.planeFrame1Field;
        }
        set {
            this.planeFrame1Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal PlaneFrame2 {
        get {
            return this.planeFrame2Field;
        }
        set {
            this.planeFrame2Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal PlaneFrame3 {
        get {
            return this.planeFrame3Field;
        }
        set {
            this.planeFrame3Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal PlaneFrame4 {
        get {
            return this.planeFrame4Field;
        }
        set {
            this.planeFrame4Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string TimberSizing {
        get {
            return this.timberSizingField;
        }
        set {
            this.timberSizingField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public PlaneChamferType ChamferType {
        get {
            return this.chamferTypeField;
        }
        set {
            this.chamferTypeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ChamferEdge12 {
        get {
            return this.chamferEdge12Field;
        }
        set {
            this.chamferEdge12Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ChamferEdge23 {
        get {
            return this.chamferEdge23Field;
        }
        set {
            this.chamferEdge23Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ChamferEdge34 {
        get {
            return this.chamferEdge34Field;
        }
        set {
            this.chamferEdge34Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ChamferEdge41 {
        get {
            return this.chamferEdge41Field;
        }
        set {
            this.chamferEdge41Field = value;
        }
    }
    
    /// <summary>
    /// Receives every attribute not bound to a property above when reading and emits them again
    /// when writing, so they survive a round trip; null adds none.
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
