/*
 * Holds the attribute values of one LowerBoomSingleStepJoint operation so XmlSerializer can read
 * and write it as an element of that name. Besides the joint geometry, it carries a UseMortise
 * string and five Mortise decimals. Each property only passes its value to or from a private
 * field, and each is bound to an XML attribute of the same name. None of the values depend on one
 * another in this class: the mortise numbers are read and written whatever UseMortise says.
 * Unmatched attributes are kept in AnyAttr.
 */
using System;
using System.Xml.Serialization;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

/// <summary>
/// As a root element it is named after the class, has no namespace, and a null instance is not
/// emitted as nil.
/// </summary>
[System.Serializable]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class LowerBoomSingleStepJoint : OperationBaseBvx {
    
    private string descriptionField;
    
    /// <summary>
    /// Absent in the input, X reads as 0. Text that is not a valid decimal stops deserialization
    /// with an error instead of defaulting.
    /// </summary>
    private decimal xField;
    
    /// <summary>
    /// Mapped through the serializer's handling of Position. Unmappable text fails the read, and an
    /// absent attribute leaves the type default.
    /// </summary>
    private Position positionField;
    
    private decimal angleField;
    
    /// <summary>
    /// Unlike LowerBoomDoubleStepJoint there is no HeelDepth here, so a HeelDepth attribute on this
    /// element ends up in AnyAttr instead of a property.
    /// </summary>
    private decimal frontDepthField;
    
    private decimal braceHeightField;
    
    /// <summary>
    /// UseMortise is plain text, not a bool, so any value is stored as read. A null value is not
    /// written at all.
    /// </summary>
    private string useMortiseField;
    
    /// <summary>
    /// The five mortise decimals from here to mortiseOffsetField are always present in the object.
    /// For an element with UseMortise but no MortiseLength attribute, MortiseLength reads as 0, and
    /// that 0 is what gets written back.
    /// </summary>
    private decimal mortiseTranslationYField;
    
    private decimal mortiseLengthField;
    
    private decimal mortiseWidthField;
    
    private decimal mortiseDepthField;
    
    private decimal mortiseOffsetField;
    
    /// <summary>
    /// The remaining string fields, through automaticOffcutField, hold attribute text without
    /// conversion and are dropped from output while null.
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
    public string UseMortise {
        get {
            return this.useMortiseField;
        }
        set {
            this.useMortiseField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal MortiseTranslationY {
        get {
            return this.mortiseTranslationYField;
        }
        set {
            this.mortiseTranslationYField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal MortiseLength {
        get {
            return this.mortiseLengthField;
        }
        set {
            this.mortiseLengthField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal MortiseWidth {
        get {
            return this.mortiseWidthField;
        }
        set {
            this.mortiseWidthField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal MortiseDepth {
        get {
            return this.mortiseDepthField;
        }
        set {
            this.mortiseDepthField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal MortiseOffset {
        get {
            return this.mortiseOffsetField;
        }
        set {
            this.mortiseOffsetField = value;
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
    /// The xsd integer DataType only sets how the serializer types the attribute; the value stays a
    /// string in this class and is returned as stored.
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
    /// Attributes matching none of the properties above are gathered here on reading and re-emitted
    /// on writing, so they survive a round trip; null means none are added.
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
