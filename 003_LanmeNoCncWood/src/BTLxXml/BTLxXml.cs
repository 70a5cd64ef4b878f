using System.Linq;

namespace BTLxXml {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProcessingGroupType : ProcessingType {
        
        private System.Collections.Generic.List<ProcessingBaseType> processingsField;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("BirdsMouth", typeof(BirdsMouthType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Chamfer", typeof(ChamferType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("DoubleCut", typeof(DoubleCutType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Dovetail", typeof(DovetailType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("DovetailMortise", typeof(DovetailMortiseType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("DovetailTenon", typeof(DovetailTenonType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Drilling", typeof(DrillingType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("FreeContour", typeof(FreeContourType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("FrenchRidgeLap", typeof(FrenchRidgeLapType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("GlueArea", typeof(GlueAreaType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("HipValleyRafterNotch", typeof(HipValleyRafterNotchType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("House", typeof(HouseType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("HouseMortise", typeof(HouseMortiseType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("JackRafterCut", typeof(JackRafterCutType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Lap", typeof(LapType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LockoutArea", typeof(LockoutAreaType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LogHouseFront", typeof(LogHouseFrontType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LogHouseHalfLap", typeof(LogHouseHalfLapType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LogHouseJoint", typeof(LogHouseJointType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LongitudinalCut", typeof(LongitudinalCutType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Marking", typeof(MarkingType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("MillContour", typeof(MillContourType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Mortise", typeof(MortiseType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("NailContour", typeof(NailContourType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("PenContour", typeof(PenContourType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Planing", typeof(PlaningType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("PlaningArea", typeof(PlaningAreaType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("PlasterArea", typeof(PlasterAreaType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Pocket", typeof(PocketType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ProfileCambered", typeof(ProfileCamberedType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ProfileFront", typeof(ProfileFrontType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ProfileHead", typeof(ProfileHeadType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("RidgeValleyCut", typeof(RidgeValleyCutType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("RoundArch", typeof(RoundArchType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("SawContour", typeof(SawContourType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("SawCut", typeof(SawCutType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ScarfJoint", typeof(ScarfJointType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("SimpleScarf", typeof(SimpleScarfType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Slot", typeof(SlotType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Sphere", typeof(SphereType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("StepJoint", typeof(StepJointType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("StepJointNotch", typeof(StepJointNotchType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Tenon", typeof(TenonType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Text", typeof(TextType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("TriangleCut", typeof(TriangleCutType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("TyroleanDovetail", typeof(TyroleanDovetailType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Variant", typeof(VariantType), IsNullable=false)]
        public System.Collections.Generic.List<ProcessingBaseType> Processings {
            get {
                return this.processingsField;
            }
            set {
                this.processingsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UserReferencePlaneType {
        
        private CoordinateSystemType positionField;
        
        private uint idField;
        
        public CoordinateSystemType Position {
            get {
                return this.positionField;
            }
            set {
                this.positionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CoordinateSystemType {
        
        private CoordinateType referencePointField;
        
        private CoordinateType xVectorField;
        
        private CoordinateType yVectorField;
        
        public CoordinateType ReferencePoint {
            get {
                return this.referencePointField;
            }
            set {
                this.referencePointField = value;
            }
        }
        
        public CoordinateType XVector {
            get {
                return this.xVectorField;
            }
            set {
                this.xVectorField = value;
            }
        }
        
        public CoordinateType YVector {
            get {
                return this.yVectorField;
            }
            set {
                this.yVectorField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MaterialClassType {
        
        private MaterialGroupType groupField;
        
        private string specificationField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public MaterialGroupType Group {
            get {
                return this.groupField;
            }
            set {
                this.groupField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Specification {
            get {
                return this.specificationField;
            }
            set {
                this.specificationField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PartOffsetType {
        
        private sbyte flushSideField;
        
        private double offsetSide1Field;
        
        private double offsetSide2Field;
        
        private double offsetSide3Field;
        
        private double offsetSide4Field;
        
        public PartOffsetType() {
            this.offsetSide1Field = ((double)(0));
            this.offsetSide2Field = ((double)(0));
            this.offsetSide3Field = ((double)(0));
            this.offsetSide4Field = ((double)(0));
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public sbyte FlushSide {
            get {
                return this.flushSideField;
            }
            set {
                this.flushSideField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double OffsetSide1 {
            get {
                return this.offsetSide1Field;
            }
            set {
                this.offsetSide1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double OffsetSide2 {
            get {
                return this.offsetSide2Field;
            }
            set {
                this.offsetSide2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double OffsetSide3 {
            get {
                return this.offsetSide3Field;
            }
            set {
                this.offsetSide3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double OffsetSide4 {
            get {
                return this.offsetSide4Field;
            }
            set {
                this.offsetSide4Field = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ColourType {
        
        private sbyte redField;
        
        private sbyte greenField;
        
        private sbyte blueField;
        
        private sbyte transparencyField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public sbyte Red {
            get {
                return this.redField;
            }
            set {
                this.redField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public sbyte Green {
            get {
                return this.greenField;
            }
            set {
                this.greenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public sbyte Blue {
            get {
                return this.blueField;
            }
            set {
                this.blueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public sbyte Transparency {
            get {
                return this.transparencyField;
            }
            set {
                this.transparencyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OutlineType))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BaseContourType {
        
        private object itemField;
        
        private BooleanType processField;
        
        public BaseContourType() {
            this.processField = BooleanType.no;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Contour", typeof(SimpleContourType))]
        [System.Xml.Serialization.XmlElementAttribute("DualContour", typeof(DualContourType))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType Process {
            get {
                return this.processField;
            }
            set {
                this.processField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class OutlineType : BaseContourType {
        
        private OutlineTypeApertures aperturesField;
        
        private uint referencePlaneIDField;
        
        public OutlineTypeApertures Apertures {
            get {
                return this.aperturesField;
            }
            set {
                this.aperturesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ReferencePlaneID {
            get {
                return this.referencePlaneIDField;
            }
            set {
                this.referencePlaneIDField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class OutlineTypeApertures {
        
        private System.Collections.Generic.List<BaseContourType> apertureField;
        
        [System.Xml.Serialization.XmlElementAttribute("Aperture")]
        public System.Collections.Generic.List<BaseContourType> Aperture {
            get {
                return this.apertureField;
            }
            set {
                this.apertureField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReferenceType {
        
        private CoordinateSystemType positionField;
        
        private string gUIDField;
        
        public CoordinateSystemType Position {
            get {
                return this.positionField;
            }
            set {
                this.positionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string GUID {
            get {
                return this.gUIDField;
            }
            set {
                this.gUIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public long UID {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Description { get; set; } = "Reference Component reference";
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeModuleType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeLayerType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeElementType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeElementChargeType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RawPartType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PartType))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ComponentType {
        private ComponentTypeTransformations transformationsField;
        
        private ComponentTypeOutlines outlinesField;
        
        private ComponentTypeUserAttributes userAttributesField;
        
        private ColourType colourField;
        
        private PartOffsetType partOffsetField;
        
        private ComponentTypeGrainDirection grainDirectionField;
        
        private ComponentTypeReferenceSide referenceSideField;
        
        private MaterialClassType materialClassField;
        
        private ComponentTypeUserReferencePlanes userReferencePlanesField;
        
        private ComponentTypeProcessings processingsField;
        
        private int countField;
        
        private double lengthField;
        
        private double widthField;
        
        private double heightField;
        
        private uint singleMemberNumberField;
        
        private bool singleMemberNumberFieldSpecified;
        
        private string assemblyNumberField;
        
        private uint orderNumberField;
        
        private bool orderNumberFieldSpecified;
        
        private string designationField;
        
        private string annotationField;
        
        private string storeyField;
        
        private StoreyType storeyTypeField;
        
        private bool storeyTypeFieldSpecified;
        
        private string groupField;
        
        private string packageField;
        
        private string materialField;
        
        private string materialTypeField;
        
        private string timberGradeField;
        
        private string qualityGradeField;
        
        private double planingLengthField;
        
        private bool planingLengthFieldSpecified;
        
        private double startOffsetField;
        
        private bool startOffsetFieldSpecified;
        
        private double endOffsetField;
        
        private bool endOffsetFieldSpecified;
        
        private double weightField;
        
        private bool weightFieldSpecified;
        
        private ProcessingQualityType processingQualityField;
        
        private bool processingQualityFieldSpecified;
        
        private RecessType recessField;
        
        private bool recessFieldSpecified;
        
        private string elementNumberField;
        
        private int layerField;
        
        private bool layerFieldSpecified;
        
        private bool userAttributesSpecified;
        
        private string moduleNumberField;
        
        private string commentField;
        
        public ComponentType() {
            this.countField = 1;
        }
        
        public ComponentTypeTransformations Transformations {
            get {
                return this.transformationsField;
            }
            set {
                this.transformationsField = value;
            }
        }
        
        public ComponentTypeOutlines Outlines {
            get {
                return this.outlinesField;
            }
            set {
                this.outlinesField = value;
            }
        }
        
        public ComponentTypeUserAttributes UserAttributes {
            get {
                return this.userAttributesField;
            }
            set {
                this.userAttributesField = value;
            }
        }
        
        public ColourType Colour {
            get {
                return this.colourField;
            }
            set {
                this.colourField = value;
            }
        }
        
        public PartOffsetType PartOffset {
            get {
                return this.partOffsetField;
            }
            set {
                this.partOffsetField = value;
            }
        }
        
        public ComponentTypeGrainDirection GrainDirection {
            get {
                return this.grainDirectionField;
            }
            set {
                this.grainDirectionField = value;
            }
        }
        
        public ComponentTypeReferenceSide ReferenceSide {
            get {
                return this.referenceSideField;
            }
            set {
                this.referenceSideField = value;
            }
        }
        
        public MaterialClassType MaterialClass {
            get {
                return this.materialClassField;
            }
            set {
                this.materialClassField = value;
            }
        }
        
        public ComponentTypeUserReferencePlanes UserReferencePlanes {
            get {
                return this.userReferencePlanesField;
            }
            set {
                this.userReferencePlanesField = value;
            }
        }
        
        public ComponentTypeProcessings Processings {
            get {
                return this.processingsField;
            }
            set {
                this.processingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(1)]
        public int Count {
            get {
                return this.countField;
            }
            set {
                this.countField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Height {
            get {
                return this.heightField;
            }
            set {
                this.heightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint SingleMemberNumber {
            get {
                return this.singleMemberNumberField;
            }
            set {
                this.singleMemberNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SingleMemberNumberSpecified {
            get {
                return this.singleMemberNumberFieldSpecified;
            }
            set {
                this.singleMemberNumberFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AssemblyNumber {
            get {
                return this.assemblyNumberField;
            }
            set {
                this.assemblyNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint OrderNumber {
            get {
                return this.orderNumberField;
            }
            set {
                this.orderNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OrderNumberSpecified {
            get {
                return this.orderNumberFieldSpecified;
            }
            set {
                this.orderNumberFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Designation {
            get {
                return this.designationField;
            }
            set {
                this.designationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Annotation {
            get {
                return this.annotationField;
            }
            set {
                this.annotationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Storey {
            get {
                return this.storeyField;
            }
            set {
                this.storeyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public StoreyType StoreyType {
            get {
                return this.storeyTypeField;
            }
            set {
                this.storeyTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StoreyTypeSpecified {
            get {
                return this.storeyTypeFieldSpecified;
            }
            set {
                this.storeyTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Group {
            get {
                return this.groupField;
            }
            set {
                this.groupField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Package {
            get {
                return this.packageField;
            }
            set {
                this.packageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Material {
            get {
                return this.materialField;
            }
            set {
                this.materialField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MaterialType {
            get {
                return this.materialTypeField;
            }
            set {
                this.materialTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TimberGrade {
            get {
                return this.timberGradeField;
            }
            set {
                this.timberGradeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string QualityGrade {
            get {
                return this.qualityGradeField;
            }
            set {
                this.qualityGradeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PlaningLength {
            get {
                return this.planingLengthField;
            }
            set {
                this.planingLengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PlaningLengthSpecified {
            get {
                return this.planingLengthFieldSpecified;
            }
            set {
                this.planingLengthFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double StartOffset {
            get {
                return this.startOffsetField;
            }
            set {
                this.startOffsetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartOffsetSpecified {
            get {
                return this.startOffsetFieldSpecified;
            }
            set {
                this.startOffsetFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double EndOffset {
            get {
                return this.endOffsetField;
            }
            set {
                this.endOffsetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EndOffsetSpecified {
            get {
                return this.endOffsetFieldSpecified;
            }
            set {
                this.endOffsetFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Weight {
            get {
                return this.weightField;
            }
            set {
                this.weightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WeightSpecified {
            get {
                return this.weightFieldSpecified;
            }
            set {
                this.weightFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ProcessingQualityType ProcessingQuality {
            get {
                return this.processingQualityField;
            }
            set {
                this.processingQualityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProcessingQualitySpecified {
            get {
                return this.processingQualityFieldSpecified;
            }
            set {
                this.processingQualityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public RecessType Recess {
            get {
                return this.recessField;
            }
            set {
                this.recessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RecessSpecified {
            get {
                return this.recessFieldSpecified;
            }
            set {
                this.recessFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ElementNumber {
            get {
                return this.elementNumberField;
            }
            set {
                this.elementNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public long UID { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeamWithCuts? ParsedBeam { get; set; }

        public bool IsDetailHosted(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam detail) {
            try {
                if (ParsedBeam is not null && !LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(ParsedBeam.HostedDetails)) {
                    return ParsedBeam.HostedDetails.Any((hosted) => 
                        hosted.ParsedBeam.E.UniqueId == detail.E.UniqueId);
                }
            }
            catch(System.Exception) { }
            return false;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers.IParsedSheat? ParsedSheat
        {
            get;
            set;
        }


        public LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement? GetParsedElement()
        {
            LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement? parsedElement 
                = ParsedBeam?.ParsedBeam;
            parsedElement ??= ParsedSheat;
            return parsedElement;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public LanmeNo.GeometryAnalyzer.GeometryParsers.BrickParsers.IParsedBrick? ParsedBrick { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public LanmeNo.GeometryAnalyzer.ValueObjects.BoundingPlanes? BP { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public LanmeNo.GeometryAnalyzer.Models.BoundaryPointsByFrame? CornerPoints { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Layer {
            get {
                return this.layerField;
            }
            set {
                this.layerField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LayerSpecified {
            get {
                return this.layerFieldSpecified;
            }
            set {
                this.layerFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UserAttributesSpecified
        {
            get
            {
                return this.userAttributesSpecified;
            }
            set
            {
                this.userAttributesSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ModuleNumber
        {
            get
            {
                return this.moduleNumberField;
            }
            set
            {
                this.moduleNumberField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Comment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ComponentTypeTransformations {
        
        private System.Collections.Generic.List<ReferenceType> transformationField;
        
        [System.Xml.Serialization.XmlElementAttribute("Transformation")]
        public System.Collections.Generic.List<ReferenceType> Transformation {
            get {
                return this.transformationField;
            }
            set {
                this.transformationField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ComponentTypeOutlines {
        
        private System.Collections.Generic.List<ComponentTypeOutlinesOutline> outlineField;
        
        [System.Xml.Serialization.XmlElementAttribute("Outline")]
        public System.Collections.Generic.List<ComponentTypeOutlinesOutline> Outline {
            get {
                return this.outlineField;
            }
            set {
                this.outlineField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ComponentTypeOutlinesOutline : OutlineType {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ComponentTypeUserAttributes {
        
        private System.Collections.Generic.List<UserAttributeType> userAttributeField;
        
        [System.Xml.Serialization.XmlElementAttribute("UserAttribute")]
        public System.Collections.Generic.List<UserAttributeType> UserAttribute {
            get {
                return this.userAttributeField;
            }
            set {
                this.userAttributeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ComponentTypeGrainDirection : CoordinateType {
        
        private BooleanType alignField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BooleanType Align {
            get {
                return this.alignField;
            }
            set {
                this.alignField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ComponentTypeReferenceSide {
        
        private int sideField;
        
        private BooleanType alignField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Side {
            get {
                return this.sideField;
            }
            set {
                this.sideField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BooleanType Align {
            get {
                return this.alignField;
            }
            set {
                this.alignField = value;
            }
        }
    }
}
