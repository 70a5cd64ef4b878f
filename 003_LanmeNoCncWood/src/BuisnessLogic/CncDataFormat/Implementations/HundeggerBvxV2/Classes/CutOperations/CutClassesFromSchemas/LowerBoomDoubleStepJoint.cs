/*
 * Holds the attribute values of one LowerBoomDoubleStepJoint operation so that XmlSerializer can
 * turn an element of that name into an object and back. Each public property maps to an XML
 * attribute with the property's own name and only reads or writes its private backing field. No
 * property checks its value or derives one from the others. On reading, a missing decimal
 * attribute leaves 0 and a missing string attribute leaves null. Attributes that match no property
 * are collected in AnyAttr so they can be written out again.
 */
using System;
using System.Xml.Serialization;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

/// <summary>
/// No ElementName is given, so when this class is the root the element is named after the class.
/// The empty Namespace means that element has no namespace, and IsNullable=false means a null
/// instance is not written as an xsi:nil element.
/// </summary>
[System.Serializable]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class LowerBoomDoubleStepJoint : OperationBaseBvx {
    
    private string descriptionField;
    
    /// <summary>
    /// A decimal keeps a value such as 12.5 exact, with no binary rounding. A missing attribute
    /// leaves the field at 0, which cannot be told apart from an explicit "0" after reading.
    /// </summary>
    private decimal xField;
    
    private Position positionField;
    
    private decimal angleField;
    
    private decimal frontDepthField;
    
    private decimal heelDepthField;
    
    private decimal braceHeightField;
    
    /// <summary>
    /// This field and the string fields after it, down to automaticOffcutField, hold their
    /// attribute text unchanged. Nothing converts them to bool or number here, and a null value is
    /// left out when the object is written.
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
    /// Attribute text that is not a valid xsd decimal, for example one using a comma as the
    /// separator, makes deserialization of the whole document fail rather than falling back to 0.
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
    
    /// <summary>
    /// The text goes through the serializer's mapping for the Position type. Text it cannot map
    /// makes deserialization fail, and a missing attribute leaves the field at that type's default.
    /// </summary>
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
    public decimal Angle {
        get {
            return this.angleField;
        }
        set {
            this.angleField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal FrontDepth {
        get {
            return this.frontDepthField;
        }
        set {
            this.frontDepthField = value;
        }
    }
    
    /// <summary>
    /// FrontDepth, HeelDepth and BraceHeight are stored independently of each other, and no
    /// relation between them is checked here.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal HeelDepth {
        get {
            return this.heelDepthField;
        }
        set {
            this.heelDepthField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal BraceHeight {
        get {
            return this.braceHeightField;
        }
        set {
            this.braceHeightField = value;
        }
    }
    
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
    /// DataType="integer" tells the serializer to treat the attribute as xsd integer, but this
    /// property still stores and returns the text as a string, so no numeric range applies in this
    /// class.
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
    /// On reading, each attribute of the element that matches none of the properties above ends up
    /// in this array. On writing, these attributes are emitted next to the declared ones, so
    /// unknown attributes survive a round trip. A null array adds nothing.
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
