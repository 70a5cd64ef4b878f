/*
 * Holds the parameters of one hip-rafter birds-mouth operation as a flat set of properties that
 * XmlSerializer maps to attributes of a HipRafterBirdsMouth element in no namespace, filling them
 * on read and writing them back on save. Each property only stores and returns its private field,
 * so any value given is written unchanged and any parsed value is kept as read. Decimal and enum
 * members are written on every save, except FreeCutType, which is written only when its Specified
 * flag is true. String members left null are omitted, and attributes that match no property are
 * kept in AnyAttr.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
     
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class HipRafterBirdsMouth : OperationBaseBvx {
        
        /// <summary>
        /// A null Description drops the attribute from the written element, while an empty string
        /// still writes it with an empty value; on read, a missing attribute leaves the field null.
        /// </summary>
        private string descriptionField;
        
        /// <summary>
        /// X and Y are value-type decimals without a Specified partner, so they are written on
        /// every save; a coordinate never assigned goes out as 0 and cannot be told apart from a
        /// real 0 in the file.
        /// </summary>
        private decimal xField;
        
        private decimal yField;
        
        /// <summary>
        /// Because Position is bound as an attribute, its type must map to a single XML value;
        /// otherwise building an XmlSerializer for this class throws, rather than failing for one
        /// object.
        /// </summary>
        private Position positionField;
        
        /// <summary>
        /// Bevel, AngleLeft and AngleRight are stored exactly as given, with no range check or
        /// wrapping, so a value such as 370 or -10 is written back unchanged.
        /// </summary>
        private decimal bevelField;
        
        private decimal angleLeftField;
        
        private decimal angleRightField;
        
        /// <summary>
        /// This enum has no Specified flag, unlike FreeCutType, so it is always written; an
        /// instance where it was never assigned writes the enum's zero value, and reading a file
        /// without the attribute yields that same zero value.
        /// </summary>
        private HipRafterBirdsMouthBirdsMouthDepthType birdsMouthDepthTypeField;
        
        private decimal birdsMouthDepthValueField;
        
        /// <summary>
        /// PurlinWidthInfinite is raw attribute text rather than a bool, so whatever spelling the
        /// file holds survives a read and a write unchanged, and null leaves it out.
        /// </summary>
        private string purlinWidthInfiniteField;
        
        /// <summary>
        /// The left and right purlin widths are always written, whatever PurlinWidthInfinite holds;
        /// no member here links them.
        /// </summary>
        private decimal purlinWidthLeftField;
        
        private decimal purlinWidthRightField;
        
        /// <summary>
        /// FreeCutType is the only optional value-type member: the serializer writes it only while
        /// freeCutTypeFieldSpecified is true, so assigning FreeCutType alone produces no attribute.
        /// </summary>
        private HipRafterBirdsMouthFreeCutType freeCutTypeField;
        
        /// <summary>
        /// On read, the serializer sets this flag to true only when the FreeCutType attribute is
        /// present, which lets code tell an absent attribute from one holding the enum's zero
        /// value.
        /// </summary>
        private bool freeCutTypeFieldSpecified;
        
        /// <summary>
        /// Produced and the string members after it are kept verbatim as text; each is dropped from
        /// the output on its own when null, and no value is parsed or validated here.
        /// </summary>
        private string producedField;
        
        private string splinterFreeField;
        
        /// <summary>
        /// DataType integer maps this to xs:integer while the value stays a string, so it is not
        /// forced into a fixed-size number; a priority of 12 is held and written as the text 12.
        /// </summary>
        private string productionPriorityField;
        
        private string isInternalOperationField;
        
        private string doNotSubtractFromPartField;
        
        private string productionStateField;
        
        private string strategyKeyField;
        
        private string allowMachiningCollisionField;
        
        private string automaticOffcutField;
        
        /// <summary>
        /// Collects each attribute of the element that no named property matches and writes them
        /// back on save, so attributes this class does not know survive a round trip; a null array
        /// adds nothing.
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
        public Position Position {
            get {
                return this.positionField;
            }
            set {
                this.positionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Bevel {
            get {
                return this.bevelField;
            }
            set {
                this.bevelField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal AngleLeft {
            get {
                return this.angleLeftField;
            }
            set {
                this.angleLeftField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal AngleRight {
            get {
                return this.angleRightField;
            }
            set {
                this.angleRightField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public HipRafterBirdsMouthBirdsMouthDepthType BirdsMouthDepthType {
            get {
                return this.birdsMouthDepthTypeField;
            }
            set {
                this.birdsMouthDepthTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal BirdsMouthDepthValue {
            get {
                return this.birdsMouthDepthValueField;
            }
            set {
                this.birdsMouthDepthValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PurlinWidthInfinite {
            get {
                return this.purlinWidthInfiniteField;
            }
            set {
                this.purlinWidthInfiniteField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal PurlinWidthLeft {
            get {
                return this.purlinWidthLeftField;
            }
            set {
                this.purlinWidthLeftField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal PurlinWidthRight {
            get {
                return this.purlinWidthRightField;
            }
            set {
                this.purlinWidthRightField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public HipRafterBirdsMouthFreeCutType FreeCutType {
            get {
                return this.freeCutTypeField;
            }
            set {
                this.freeCutTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeCutTypeSpecified {
            // FreeCutTypeSpecified carries XmlIgnore, so it never becomes an attribute itself; the
            // serializer finds it only through its name, so renaming it would make FreeCutType
            // written on every save.
            get {
                return this.freeCutTypeFieldSpecified;
            }
            set {
                this.freeCutTypeFieldSpecified = value;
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
            get {
                return this.anyAttrField;
            }
            set {
                this.anyAttrField = value;
            }
        }
    }
}
