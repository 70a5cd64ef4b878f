/*
 * Holds every parameter of one housed dovetail mortise for XmlSerializer, which writes each
 * property as an attribute of a HousedDovetailMortise element in no namespace. The parameters
 * cover placement, rotations, housing, dovetail, flank angle, seat cut and a rounded-end setting,
 * and the serializer sets the properties back on read. Each property only stores and returns its
 * field, with no validation or derived values. No member has a Specified flag, so every decimal is
 * written on each save, even when 0. Only null strings are left out, and attributes that match no
 * property are kept in AnyAttr.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas {
    
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class HousedDovetailMortise : OperationBaseBvx {
        
        /// <summary>
        /// Null omits the Description attribute; an empty string is still written, as an empty
        /// attribute value.
        /// </summary>
        private string descriptionField;
        
        /// <summary>
        /// X, Y and Z are decimals written on every save; one that was never assigned is written as
        /// 0, the same as an explicit 0.
        /// </summary>
        private decimal xField;
        
        private decimal yField;
        
        private decimal zField;
        
        /// <summary>
        /// The three rotations are kept as separate stored values; nothing here combines them or
        /// wraps them into a fixed range.
        /// </summary>
        private decimal rotationXField;
        
        private decimal rotationYField;
        
        private decimal rotationZField;
        
        /// <summary>
        /// Cone and MiddlePlane are stored as given with no range check; like every decimal here,
        /// they are written on each save, even when 0.
        /// </summary>
        private decimal coneField;
        
        private decimal middlePlaneField;
        
        /// <summary>
        /// HousingWidth and HousingDepth are stored independently; nothing here compares them with
        /// the dovetail values below.
        /// </summary>
        private decimal housingWidthField;
        
        private decimal housingDepthField;
        
        /// <summary>
        /// HousingOffset and HousingOffsetX are two separate stored values; neither is derived from
        /// the other.
        /// </summary>
        private decimal housingOffsetField;
        
        private decimal housingOffsetXField;
        
        /// <summary>
        /// DovetailWidth and DovetailDepth are exact decimals, so a width such as 40.25 is written
        /// back as 40.25 without floating-point drift.
        /// </summary>
        private decimal dovetailWidthField;
        
        private decimal dovetailDepthField;
        
        /// <summary>
        /// FlankAngle is stored unchanged, with no wrapping or bounds, so a value such as 95 is
        /// written back as 95.
        /// </summary>
        private decimal flankAngleField;
        
        /// <summary>
        /// SeatCutWidth and SeatCutDepth have no Specified flags, so they cannot be left out of the
        /// output; a seat cut that was never set is written with both values 0.
        /// </summary>
        private decimal seatCutWidthField;
        
        private decimal seatCutDepthField;
        
        /// <summary>
        /// RoundEnd is raw text, not a bool, so any value in the file is kept verbatim, and null
        /// omits the attribute.
        /// </summary>
        private string roundEndField;
        
        /// <summary>
        /// Produced and the string members after it are carried as text exactly as read or
        /// assigned; each one is omitted from the output only when it is null.
        /// </summary>
        private string producedField;
        
        private string splinterFreeField;
        
        /// <summary>
        /// Declared as xs:integer but stored as a string, so the priority digits are kept as
        /// written and never converted into a bounded .NET number here.
        /// </summary>
        private string productionPriorityField;
        
        private string isInternalOperationField;
        
        /// <summary>
        /// DoNotSubtractFromPart, ProductionState and the remaining strings are independent of one
        /// another; setting one never changes the output of another.
        /// </summary>
        private string doNotSubtractFromPartField;
        
        private string productionStateField;
        
        private string strategyKeyField;
        
        private string allowMachiningCollisionField;
        
        private string automaticOffcutField;
        
        /// <summary>
        /// Holds each attribute on the element that no named property matches and writes them back
        /// on save, so attributes unknown to this class survive a round trip; null adds nothing.
        /// </summary>
        private System.Xml.XmlAttribute[] anyAttrField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal X {
            get {
                return this.xField;
            }
            set {
                this.xField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Y {
            get {
                return this.yField;
            }
            set {
                this.yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Z {
            get {
                return this.zField;
            }
            set {
                this.zField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal RotationX {
            get {
                return this.rotationXField;
            }
            set {
                this.rotationXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal RotationY {
            get {
                return this.rotationYField;
            }
            set {
                this.rotationYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal RotationZ {
            get {
                return this.rotationZField;
            }
            set {
                this.rotationZField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Cone {
            get {
                return this.coneField;
            }
            set {
                this.coneField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal MiddlePlane {
            get {
                return this.middlePlaneField;
            }
            set {
                this.middlePlaneField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal HousingWidth {
            get {
                return this.housingWidthField;
            }
            set {
                this.housingWidthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal HousingDepth {
            get {
                return this.housingDepthField;
            }
            set {
                this.housingDepthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal HousingOffset {
            get {
                return this.housingOffsetField;
            }
            set {
                this.housingOffsetField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal HousingOffsetX {
            get {
                return this.housingOffsetXField;
            }
            set {
                this.housingOffsetXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DovetailWidth {
            get {
                return this.dovetailWidthField;
            }
            set {
                this.dovetailWidthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DovetailDepth {
            get {
                return this.dovetailDepthField;
            }
            set {
                this.dovetailDepthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal FlankAngle {
            get {
                return this.flankAngleField;
            }
            set {
                this.flankAngleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal SeatCutWidth {
            get {
                return this.seatCutWidthField;
            }
            set {
                this.seatCutWidthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal SeatCutDepth {
            get {
                return this.seatCutDepthField;
            }
            set {
                this.seatCutDepthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RoundEnd {
            get {
                return this.roundEndField;
            }
            set {
                this.roundEndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Produced {
            get {
                return this.producedField;
            }
            set {
                this.producedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SplinterFree {
            get {
                return this.splinterFreeField;
            }
            set {
                this.splinterFreeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string ProductionPriority {
            get {
                return this.productionPriorityField;
            }
            set {
                this.productionPriorityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IsInternalOperation {
            get {
                return this.isInternalOperationField;
            }
            set {
                this.isInternalOperationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DoNotSubtractFromPart {
            get {
                return this.doNotSubtractFromPartField;
            }
            set {
                this.doNotSubtractFromPartField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductionState {
            get {
                return this.productionStateField;
            }
            set {
                this.productionStateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StrategyKey {
            get {
                return this.strategyKeyField;
            }
            set {
                this.strategyKeyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AllowMachiningCollision {
            get {
                return this.allowMachiningCollisionField;
            }
            set {
                this.allowMachiningCollisionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AutomaticOffcut {
            get {
                return this.automaticOffcutField;
            }
            set {
                this.automaticOffcutField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr {
            // The getter returns the stored array itself, so changing its elements changes the
            // next serialized output.
            get {
                return this.anyAttrField;
            }
            // Assigning replaces the whole set of unmatched attributes; assigning null removes
            // them all from the next save.
            set {
                this.anyAttrField = value;
            }
        }
    }
}
