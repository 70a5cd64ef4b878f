namespace BTLxXml_11 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeModuleType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeLayerType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeElementType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeElementChargeType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RawPartType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PartType))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract partial class ComponentType {
        
        private ComponentTypeTransformations _transformations;
        
        private ComponentTypeOutlines _outlines;
        
        private ComponentTypeUserAttributes _userAttributes;
        
        private ColourType _colour;
        
        private PartOffsetType _partOffset;
        
        private ComponentTypeGrainDirection _grainDirection;
        
        private ComponentTypeReferenceSide _referenceSide;
        
        private MaterialClassType _materialClass;
        
        private ComponentTypeUserReferencePlanes _userReferencePlanes;
        
        private ComponentTypeProcessings _processings;
        
        private ShapeType _shape;
        
        private int _count;
        
        private double _length;
        
        private double _width;
        
        private double _height;
        
        private uint _singleMemberNumber;
        
        private string _assemblyNumber;
        
        private uint _orderNumber;
        
        private string _designation;
        
        private string _annotation;
        
        private string _storey;
        
        private StoreyType _storeyType;
        
        private string _group;
        
        private string _package;
        
        private string _material;
        
        private string _timberGrade;
        
        private string _qualityGrade;
        
        private double _planingLength;
        
        private double _startOffset;
        
        private double _endOffset;
        
        private double _weight;
        
        private ProcessingQualityType _processingQuality;
        
        private RecessType _recess;
        
        private string _elementNumber;
        
        private int _layer;
        
        private string _moduleNumber;
        
        private string _comment;
        
        [XmlIgnore]
        public int UID { get; set; }
        [XmlIgnore]
        public LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeamWithCuts ParsedBeam { get; set; }
        [XmlIgnore]
        public LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers.IParsedSheat ParsedSheat { get; set; }
        [XmlIgnore]
        public LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed.IParsedHost ParsedHost { get; set; }
        [XmlIgnore]
        public LanmeNo.GeometryAnalyzer.ValueObjects.BoundingPlanes BP { get; set; }
        [XmlIgnore]
        public LanmeNo.GeometryAnalyzer.Models.BoundaryPointsByFrame CornerPoints { get; set; }

        public ComponentType() {
            this._shape = new ShapeType();
            this._processings = new ComponentTypeProcessings();
            this._userReferencePlanes = new ComponentTypeUserReferencePlanes();
            this._materialClass = new MaterialClassType();
            this._referenceSide = new ComponentTypeReferenceSide();
            this._grainDirection = new ComponentTypeGrainDirection();
            this._partOffset = new PartOffsetType();
            this._colour = new ColourType();
            this._userAttributes = new ComponentTypeUserAttributes();
            this._outlines = new ComponentTypeOutlines();
            this._transformations = new ComponentTypeTransformations();
            this._count = 1;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ComponentTypeTransformations Transformations {
            get {
                return this._transformations;
            }
            set {
                this._transformations = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public ComponentTypeOutlines Outlines {
            get {
                return this._outlines;
            }
            set {
                this._outlines = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public ComponentTypeUserAttributes UserAttributes {
            get {
                return this._userAttributes;
            }
            set {
                this._userAttributes = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public ColourType Colour {
            get {
                return this._colour;
            }
            set {
                this._colour = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public PartOffsetType PartOffset {
            get {
                return this._partOffset;
            }
            set {
                this._partOffset = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public ComponentTypeGrainDirection GrainDirection {
            get {
                return this._grainDirection;
            }
            set {
                this._grainDirection = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public ComponentTypeReferenceSide ReferenceSide {
            get {
                return this._referenceSide;
            }
            set {
                this._referenceSide = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public MaterialClassType MaterialClass {
            get {
                return this._materialClass;
            }
            set {
                this._materialClass = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public ComponentTypeUserReferencePlanes UserReferencePlanes {
            get {
                return this._userReferencePlanes;
            }
            set {
                this._userReferencePlanes = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public ComponentTypeProcessings Processings {
            get {
                return this._processings;
            }
            set {
                this._processings = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public ShapeType Shape {
            get {
                return this._shape;
            }
            set {
                this._shape = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(1)]
        public int Count {
            get {
                return this._count;
            }
            set {
                this._count = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Width {
            get {
                return this._width;
            }
            set {
                this._width = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Height {
            get {
                return this._height;
            }
            set {
                this._height = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint SingleMemberNumber {
            get {
                return this._singleMemberNumber;
            }
            set {
                this._singleMemberNumber = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AssemblyNumber {
            get {
                return this._assemblyNumber;
            }
            set {
                this._assemblyNumber = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint OrderNumber {
            get {
                return this._orderNumber;
            }
            set {
                this._orderNumber = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Designation {
            get {
                return this._designation;
            }
            set {
                this._designation = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Annotation {
            get {
                return this._annotation;
            }
            set {
                this._annotation = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Storey {
            get {
                return this._storey;
            }
            set {
                this._storey = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public StoreyType StoreyType {
            get {
                return this._storeyType;
            }
            set {
                this._storeyType = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Group {
            get {
                return this._group;
            }
            set {
                this._group = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Package {
            get {
                return this._package;
            }
            set {
                this._package = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Material {
            get {
                return this._material;
            }
            set {
                this._material = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TimberGrade {
            get {
                return this._timberGrade;
            }
            set {
                this._timberGrade = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string QualityGrade {
            get {
                return this._qualityGrade;
            }
            set {
                this._qualityGrade = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PlaningLength {
            get {
                return this._planingLength;
            }
            set {
                this._planingLength = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double StartOffset {
            get {
                return this._startOffset;
            }
            set {
                this._startOffset = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double EndOffset {
            get {
                return this._endOffset;
            }
            set {
                this._endOffset = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Weight {
            get {
                return this._weight;
            }
            set {
                this._weight = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ProcessingQualityType ProcessingQuality {
            get {
                return this._processingQuality;
            }
            set {
                this._processingQuality = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProcessingQualitySpecified { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public RecessType Recess {
            get {
                return this._recess;
            }
            set {
                this._recess = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ElementNumber {
            get {
                return this._elementNumber;
            }
            set {
                this._elementNumber = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Layer {
            get {
                return this._layer;
            }
            set {
                this._layer = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ModuleNumber {
            get {
                return this._moduleNumber;
            }
            set {
                this._moduleNumber = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Comment {
            get {
                return this._comment;
            }
            set {
                this._comment = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class ComponentTypeTransformations {
        
        private System.Collections.Generic.List<ReferenceType> _transformation;
        
        public ComponentTypeTransformations() {
            this._transformation = new System.Collections.Generic.List<ReferenceType>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Transformation", Order=0)]
        public System.Collections.Generic.List<ReferenceType> Transformation {
            get {
                return this._transformation;
            }
            set {
                this._transformation = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class ComponentTypeOutlines {
        
        private System.Collections.Generic.List<ComponentTypeOutlinesOutline> _outline;
        
        public ComponentTypeOutlines() {
            this._outline = new System.Collections.Generic.List<ComponentTypeOutlinesOutline>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Outline", Order=0)]
        public System.Collections.Generic.List<ComponentTypeOutlinesOutline> Outline {
            get {
                return this._outline;
            }
            set {
                this._outline = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class ComponentTypeOutlinesOutline : OutlineType {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class OutlineType : BaseContourType {
        
        private OutlineTypeApertures _apertures;
        
        private uint _referencePlaneID;
        
        public OutlineType() {
            this._apertures = new OutlineTypeApertures();
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public OutlineTypeApertures Apertures {
            get {
                return this._apertures;
            }
            set {
                this._apertures = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ReferencePlaneID {
            get {
                return this._referencePlaneID;
            }
            set {
                this._referencePlaneID = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class OutlineTypeApertures {
        
        private System.Collections.Generic.List<BaseContourType> _aperture;
        
        public OutlineTypeApertures() {
            this._aperture = new System.Collections.Generic.List<BaseContourType>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Aperture", Order=0)]
        public System.Collections.Generic.List<BaseContourType> Aperture {
            get {
                return this._aperture;
            }
            set {
                this._aperture = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OutlineType))]
    public partial class BaseContourType {
        
        private object _item;
        
        private BooleanType _process;
        
        public BaseContourType() {
            this._process = BooleanType.no;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Contour", typeof(SimpleContourType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("DualContour", typeof(DualContourType), Order=0)]
        public object Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType Process {
            get {
                return this._process;
            }
            set {
                this._process = value;
            }
        }
    }
    
    
    
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class ComponentTypeUserAttributes {
        
        private System.Collections.Generic.List<UserAttributeType> _userAttribute;
        
        public ComponentTypeUserAttributes() {
            this._userAttribute = new System.Collections.Generic.List<UserAttributeType>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("UserAttribute", Order=0)]
        public System.Collections.Generic.List<UserAttributeType> UserAttribute {
            get {
                return this._userAttribute;
            }
            set {
                this._userAttribute = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class ColourType {
        
        private byte _red;
        
        private byte _green;
        
        private byte _blue;
        
        private byte _transparency;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte Red {
            get {
                return this._red;
            }
            set {
                this._red = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte Green {
            get {
                return this._green;
            }
            set {
                this._green = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte Blue {
            get {
                return this._blue;
            }
            set {
                this._blue = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte Transparency {
            get {
                return this._transparency;
            }
            set {
                this._transparency = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class PartOffsetType {
        
        private sbyte _flushSide;
        
        private double _offsetSide1;
        
        private double _offsetSide2;
        
        private double _offsetSide3;

        private double _offsetSide4;

        public PartOffsetType() {
            this._offsetSide1 = 00;
            this._offsetSide2 = 00;
            this._offsetSide3 = 00;
            this._offsetSide4 = 00;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public sbyte FlushSide {
            get {
                return this._flushSide;
            }
            set {
                this._flushSide = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(00d)]
        public double OffsetSide1 {
            get {
                return this._offsetSide1;
            }
            set {
                this._offsetSide1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(00d)]
        public double OffsetSide2 {
            get {
                return this._offsetSide2;
            }
            set {
                this._offsetSide2 = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(00d)]
        public double OffsetSide3 {
            get {
                return this._offsetSide3;
            }
            set {
                this._offsetSide3 = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(00d)]
        public double OffsetSide4 {
            get {
                return this._offsetSide4;
            }
            set {
                this._offsetSide4 = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class ComponentTypeGrainDirection : CoordinateType {
        
        private BooleanType _align;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BooleanType Align {
            get {
                return this._align;
            }
            set {
                this._align = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class ComponentTypeReferenceSide {
        
        private int _side;
        
        private BooleanType _align;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Side {
            get {
                return this._side;
            }
            set {
                this._side = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BooleanType Align {
            get {
                return this._align;
            }
            set {
                this._align = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class MaterialClassType {
        
        private MaterialGroupType _group;
        
        private string _specification;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public MaterialGroupType Group {
            get {
                return this._group;
            }
            set {
                this._group = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Specification {
            get {
                return this._specification;
            }
            set {
                this._specification = value;
            }
        }
    }
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class UserReferencePlaneType {
        
        private CoordinateSystemType _position;
        
        private uint _id;
        
        public UserReferencePlaneType() {
            this._position = new CoordinateSystemType();
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public CoordinateSystemType Position {
            get {
                return this._position;
            }
            set {
                this._position = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ID {
            get {
                return this._id;
            }
            set {
                this._id = value;
            }
        }
    }
    
}
