/*
 * Holds the attribute values of one ProfileComplex operation for XmlSerializer. Each property maps
 * to an XML attribute with the property's name and only reads or writes its backing field. The
 * four depth values, the length and offset, and the chamfer settings are stored as given. No
 * ordering such as MinDepth not exceeding MaxDepth is checked. Missing decimals read as 0, missing
 * strings as null, and unknown attributes are kept in AnyAttr.
 */
using System;
using System.Xml.Serialization;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

/// <summary>
/// The root element is named after the class, has no namespace, and a null instance is not written
/// as nil.
/// </summary>
[System.Serializable]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class ProfileComplex : OperationBaseBvx {
    
    private string descriptionField;
    
    private decimal xField;
    
    /// <summary>
    /// The serializer maps the text to Position; unmappable text fails the read, and a missing
    /// attribute leaves the type default.
    /// </summary>
    private Position positionField;
    
    private decimal offsetField;
    
    private decimal lengthField;
    
    /// <summary>
    /// StartDepth, MaxDepth, MinDepth and EndDepth are independent decimals. For example, MinDepth
    /// 30 with MaxDepth 20 is accepted and written back unchanged, and any one of them missing
    /// reads as 0.
    /// </summary>
    private decimal startDepthField;
    
    private decimal maxDepthField;
    
    private decimal minDepthField;
    
    private decimal endDepthField;
    
    /// <summary>
    /// OffcutAngle is stored as read, with no range check or normalisation.
    /// </summary>
    private decimal offcutAngleField;
    
    /// <summary>
    /// Chamfer is plain text, not a bool, and is omitted from the output while null. ChamferDepth
    /// and ChamferOffset are kept and written regardless of its value, reading as 0 when absent.
    /// </summary>
    private string chamferField;
    
    private decimal chamferDepthField;
    
    private decimal chamferOffsetField;
    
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
    public Position Position {
        get {
            return this.positionField;
        }
        set {
            this.positionField = value;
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
    public decimal Length {
        get {
            return this.lengthField;
        }
        set {
            this.lengthField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal StartDepth {
        get {
            return this.startDepthField;
        }
        set {
            this.startDepthField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal MaxDepth {
        get {
            return this.maxDepthField;
        }
        set {
            this.maxDepthField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal MinDepth {
        get {
            return this.minDepthField;
        }
        set {
            this.minDepthField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal EndDepth {
        get {
            return this.endDepthField;
        }
        set {
            this.endDepthField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal OffcutAngle {
        get {
            return this.offcutAngleField;
        }
        set {
            this.offcutAngleField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Chamfer {
        get {
            return this.chamferField;
        }
        set {
            this.chamferField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal ChamferDepth {
        get {
            return this.chamferDepthField;
        }
        set {
            this.chamferDepthField = value;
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
    
    /// <summary>
    /// Collects attributes that match none of the properties above on reading and writes them back
    /// out on serialization, so they survive a round trip; null adds none.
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
