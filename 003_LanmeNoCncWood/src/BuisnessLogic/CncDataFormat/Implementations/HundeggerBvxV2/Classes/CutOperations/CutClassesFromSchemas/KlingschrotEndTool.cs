/*
 * Carries one KlingschrotEndTool operation as mutable properties that XmlSerializer maps to
 * attributes of one root element. Its attribute set matches Klingschrot's, except that Position
 * takes the place of Direction and each enum is a separate KlingschrotEndTool type. Values
 * therefore cannot be copied between the two classes without converting those enums. No decimal is
 * gated by a Specified flag, so all of them are written every time. Unknown attributes are kept in
 * AnyAttr.
 */
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

/// <summary>
/// The root element name comes from the class name, with no namespace and no xsi:nil form.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class KlingschrotEndTool : OperationBaseBvx {
    
    /// <summary>
    /// The fields start as null strings, zero decimals and zero-valued enums, and no member assigns
    /// a default.
    /// </summary>
    private string descriptionField;
    
    private decimal xField;
    
    private KlingschrotEndToolPosition positionField;
    
    private decimal offsetFrameSideField;
    
    private decimal connectingWallWidthField;
    
    private decimal distanceToCenterPointField;
    
    private decimal dimensionZField;
    
    private decimal protrusionField;
    
    private string tangentialEndField;
    
    private KlingschrotEndToolForm formField;
    
    private KlingschrotEndToolConnectingWallDirection connectingWallDirectionField;
    
    private decimal radiusField;
    
    private string seatCutField;
    
    private decimal seatCutLengthField;
    
    private decimal seatCutDepthField;
    
    private KlingschrotEndToolSeatCutType seatCutTypeField;
    
    private string fullLogField;
    
    private string keepFrameSideField;
    
    private string strategyKey_GroupedFeature_MainField;
    
    private string strategyKey_GroupedFeature_SeatCutField;
    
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
    /// Stays null until the serializer finds unmapped attributes or a caller assigns it.
    /// </summary>
    private System.Xml.XmlAttribute[] anyAttrField;
    
    /// <summary>
    /// A null Description drops the attribute from the output.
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
    /// There is no Specified flag, so X="0" is written even when X was never assigned. Invariant
    /// formatting turns 7.5 into "7.5", and a comma decimal separator fails to parse on read.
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
    /// Position is written as the serialized name of its enum member. Reading text that matches no
    /// member throws during deserialization. An unset Position still emits its zero value.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public KlingschrotEndToolPosition Position {
        get {
            return this.positionField;
        }
        set {
            this.positionField = value;
        }
    }
    
    /// <summary>
    /// The numeric dimensions are stored as given, without bounds, unit conversion or checks
    /// between them.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal OffsetFrameSide {
        get {
            return this.offsetFrameSideField;
        }
        set {
            this.offsetFrameSideField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal ConnectingWallWidth {
        get {
            return this.connectingWallWidthField;
        }
        set {
            this.connectingWallWidthField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal DistanceToCenterPoint {
        get {
            return this.distanceToCenterPointField;
        }
        set {
            this.distanceToCenterPointField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal DimensionZ {
        get {
            return this.dimensionZField;
        }
        set {
            this.dimensionZField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Protrusion {
        get {
            return this.protrusionField;
        }
        set {
            this.protrusionField = value;
        }
    }
    
    /// <summary>
    /// TangentialEnd is text rather than a bool, so the serializer neither validates nor normalises
    /// it.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string TangentialEnd {
        get {
            return this.tangentialEndField;
        }
        set {
            this.tangentialEndField = value;
        }
    }
    
    /// <summary>
    /// Form and ConnectingWallDirection are always written and must match a member name when read.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public KlingschrotEndToolForm Form {
        get {
            return this.formField;
        }
        set {
            this.formField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public KlingschrotEndToolConnectingWallDirection ConnectingWallDirection {
        get {
            return this.connectingWallDirectionField;
        }
        set {
            this.connectingWallDirectionField = value;
        }
    }
    
    /// <summary>
    /// Radius is emitted whatever Form holds, because the class has no logic that links them.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Radius {
        get {
            return this.radiusField;
        }
        set {
            this.radiusField = value;
        }
    }
    
    /// <summary>
    /// SeatCut is a plain string. The seat cut length, depth and type that follow are written
    /// independently of it.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string SeatCut {
        get {
            return this.seatCutField;
        }
        set {
            this.seatCutField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal SeatCutLength {
        get {
            return this.seatCutLengthField;
        }
        set {
            this.seatCutLengthField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal SeatCutDepth {
        get {
            return this.seatCutDepthField;
        }
        set {
            this.seatCutDepthField = value;
        }
    }
    
    /// <summary>
    /// Emitted every time, as a value-type enum, even when no seat cut text is set.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public KlingschrotEndToolSeatCutType SeatCutType {
        get {
            return this.seatCutTypeField;
        }
        set {
            this.seatCutTypeField = value;
        }
    }
    
    /// <summary>
    /// FullLog and KeepFrameSide pass through verbatim and are omitted only when null.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string FullLog {
        get {
            return this.fullLogField;
        }
        set {
            this.fullLogField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string KeepFrameSide {
        get {
            return this.keepFrameSideField;
        }
        set {
            this.keepFrameSideField = value;
        }
    }
    
    /// <summary>
    /// The attribute names keep their underscores, so the XML must use the exact spelling
    /// StrategyKey_GroupedFeature_Main.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string StrategyKey_GroupedFeature_Main {
        get {
            return this.strategyKey_GroupedFeature_MainField;
        }
        set {
            this.strategyKey_GroupedFeature_MainField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string StrategyKey_GroupedFeature_SeatCut {
        get {
            return this.strategyKey_GroupedFeature_SeatCutField;
        }
        set {
            this.strategyKey_GroupedFeature_SeatCutField = value;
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
    /// Kept as a string with an xs:integer data type, so this class never parses it as a number.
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
    /// StrategyKey is opaque text with no interpretation here.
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
    /// Gathers each incoming attribute that no property claims and writes it back out, so unknown
    /// data survives a round trip. A renamed property would send its attribute here silently.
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
