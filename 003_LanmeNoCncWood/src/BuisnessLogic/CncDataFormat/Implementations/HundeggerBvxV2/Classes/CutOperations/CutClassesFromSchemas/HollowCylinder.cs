/*
 * Carries the settings of one hollow-cylinder operation for XmlSerializer: placement, three
 * rotations, outer and inner diameters, depth and optional centre drilling. The serializer writes
 * each property as an attribute of a HollowCylinder element in no namespace and fills the
 * properties back on read. Every member is a field-backed property with no logic, so nothing here
 * enforces relations between values. No member has a Specified flag, so every decimal is written
 * on each save. Only string members that are null are omitted, and attributes with no matching
 * property end up in AnyAttr.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas {
    
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class HollowCylinder : OperationBaseBvx {
        
        /// <summary>
        /// Null leaves the Description attribute out of the output; any other text, including an
        /// empty string, is written and read back unchanged.
        /// </summary>
        private string descriptionField;
        
        /// <summary>
        /// X, Y and Z are decimals, so a position such as 12.5 is stored exactly, with no binary
        /// floating-point rounding, and each is written on every save even when 0.
        /// </summary>
        private decimal xField;
        
        private decimal yField;
        
        private decimal zField;
        
        /// <summary>
        /// The three rotations are stored separately and are never combined or normalised here, so
        /// -90 and 270 stay distinct values in the file.
        /// </summary>
        private decimal rotationXField;
        
        private decimal rotationYField;
        
        private decimal rotationZField;
        
        /// <summary>
        /// OuterDiameter and InnerDiameter are not checked against each other; an InnerDiameter of
        /// 80 next to an OuterDiameter of 60 is kept and written as given.
        /// </summary>
        private decimal outerDiameterField;
        
        private decimal innerDiameterField;
        
        /// <summary>
        /// Depth has no Specified partner, so it is always emitted; a depth that was never set goes
        /// out as 0.
        /// </summary>
        private decimal depthField;
        
        /// <summary>
        /// EnableCenterDrilling is raw text rather than a bool, and nothing here ties it to
        /// CenterDiameter, which is written whatever this holds.
        /// </summary>
        private string enableCenterDrillingField;
        
        private decimal centerDiameterField;
        
        /// <summary>
        /// Produced, SplinterFree and the later string flags are kept as text, not bools, so any
        /// spelling in the file survives a round trip, and null drops that attribute only.
        /// </summary>
        private string producedField;
        
        private string splinterFreeField;
        
        /// <summary>
        /// Marked as xs:integer but held as a string, so the digits are kept exactly as read rather
        /// than converted into a bounded .NET number.
        /// </summary>
        private string productionPriorityField;
        
        private string isInternalOperationField;
        
        private string doNotSubtractFromPartField;
        
        private string productionStateField;
        
        private string strategyKeyField;
        
        private string allowMachiningCollisionField;
        
        private string automaticOffcutField;
        
        /// <summary>
        /// Receives every attribute of the element that no property above matches and writes them
        /// back on save, so unknown attributes are preserved; a null array writes nothing extra.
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
        public decimal OuterDiameter {
            get {
                return this.outerDiameterField;
            }
            set {
                this.outerDiameterField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal InnerDiameter {
            get {
                return this.innerDiameterField;
            }
            set {
                this.innerDiameterField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EnableCenterDrilling {
            get {
                return this.enableCenterDrillingField;
            }
            set {
                this.enableCenterDrillingField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal CenterDiameter {
            get {
                return this.centerDiameterField;
            }
            set {
                this.centerDiameterField = value;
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
            // The getter hands out the stored array itself, so changing its elements changes what
            // this object writes on the next save.
            get {
                return this.anyAttrField;
            }
            set {
                this.anyAttrField = value;
            }
        }
    }
}
