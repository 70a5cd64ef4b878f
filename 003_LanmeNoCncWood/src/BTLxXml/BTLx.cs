namespace BTLxXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ProcessingsType")]
    public class ProcessingsType1 {
        
        private System.Collections.Generic.List<ProcessingBaseType> itemsField;
        
        [System.Xml.Serialization.XmlElementAttribute("BirdsMouth", typeof(BirdsMouthType))]
        [System.Xml.Serialization.XmlElementAttribute("Chamfer", typeof(ChamferType))]
        [System.Xml.Serialization.XmlElementAttribute("DoubleCut", typeof(DoubleCutType))]
        [System.Xml.Serialization.XmlElementAttribute("Dovetail", typeof(DovetailType))]
        [System.Xml.Serialization.XmlElementAttribute("DovetailMortise", typeof(DovetailMortiseType))]
        [System.Xml.Serialization.XmlElementAttribute("DovetailTenon", typeof(DovetailTenonType))]
        [System.Xml.Serialization.XmlElementAttribute("Drilling", typeof(DrillingType))]
        [System.Xml.Serialization.XmlElementAttribute("FreeContour", typeof(FreeContourType))]
        [System.Xml.Serialization.XmlElementAttribute("FrenchRidgeLap", typeof(FrenchRidgeLapType))]
        [System.Xml.Serialization.XmlElementAttribute("GlueArea", typeof(GlueAreaType))]
        [System.Xml.Serialization.XmlElementAttribute("HipValleyRafterNotch", typeof(HipValleyRafterNotchType))]
        [System.Xml.Serialization.XmlElementAttribute("House", typeof(HouseType))]
        [System.Xml.Serialization.XmlElementAttribute("HouseMortise", typeof(HouseMortiseType))]
        [System.Xml.Serialization.XmlElementAttribute("JackRafterCut", typeof(JackRafterCutType))]
        [System.Xml.Serialization.XmlElementAttribute("Lap", typeof(LapType))]
        [System.Xml.Serialization.XmlElementAttribute("LockoutArea", typeof(LockoutAreaType))]
        [System.Xml.Serialization.XmlElementAttribute("LogHouseFront", typeof(LogHouseFrontType))]
        [System.Xml.Serialization.XmlElementAttribute("LogHouseHalfLap", typeof(LogHouseHalfLapType))]
        [System.Xml.Serialization.XmlElementAttribute("LogHouseJoint", typeof(LogHouseJointType))]
        [System.Xml.Serialization.XmlElementAttribute("LongitudinalCut", typeof(LongitudinalCutType))]
        [System.Xml.Serialization.XmlElementAttribute("Marking", typeof(MarkingType))]
        [System.Xml.Serialization.XmlElementAttribute("MillContour", typeof(MillContourType))]
        [System.Xml.Serialization.XmlElementAttribute("Mortise", typeof(MortiseType))]
        [System.Xml.Serialization.XmlElementAttribute("NailContour", typeof(NailContourType))]
        [System.Xml.Serialization.XmlElementAttribute("PenContour", typeof(PenContourType))]
        [System.Xml.Serialization.XmlElementAttribute("Planing", typeof(PlaningType))]
        [System.Xml.Serialization.XmlElementAttribute("PlaningArea", typeof(PlaningAreaType))]
        [System.Xml.Serialization.XmlElementAttribute("PlasterArea", typeof(PlasterAreaType))]
        [System.Xml.Serialization.XmlElementAttribute("Pocket", typeof(PocketType))]
        [System.Xml.Serialization.XmlElementAttribute("ProfileCambered", typeof(ProfileCamberedType))]
        [System.Xml.Serialization.XmlElementAttribute("ProfileFront", typeof(ProfileFrontType))]
        [System.Xml.Serialization.XmlElementAttribute("ProfileHead", typeof(ProfileHeadType))]
        [System.Xml.Serialization.XmlElementAttribute("RidgeValleyCut", typeof(RidgeValleyCutType))]
        [System.Xml.Serialization.XmlElementAttribute("RoundArch", typeof(RoundArchType))]
        [System.Xml.Serialization.XmlElementAttribute("SawContour", typeof(SawContourType))]
        [System.Xml.Serialization.XmlElementAttribute("SawCut", typeof(SawCutType))]
        [System.Xml.Serialization.XmlElementAttribute("ScarfJoint", typeof(ScarfJointType))]
        [System.Xml.Serialization.XmlElementAttribute("SimpleScarf", typeof(SimpleScarfType))]
        [System.Xml.Serialization.XmlElementAttribute("Slot", typeof(SlotType))]
        [System.Xml.Serialization.XmlElementAttribute("Sphere", typeof(SphereType))]
        [System.Xml.Serialization.XmlElementAttribute("StepJoint", typeof(StepJointType))]
        [System.Xml.Serialization.XmlElementAttribute("StepJointNotch", typeof(StepJointNotchType))]
        [System.Xml.Serialization.XmlElementAttribute("Tenon", typeof(TenonType))]
        [System.Xml.Serialization.XmlElementAttribute("Text", typeof(TextType))]
        [System.Xml.Serialization.XmlElementAttribute("TriangleCut", typeof(TriangleCutType))]
        [System.Xml.Serialization.XmlElementAttribute("TyroleanDovetail", typeof(TyroleanDovetailType))]
        [System.Xml.Serialization.XmlElementAttribute("Variant", typeof(VariantType))]
        public System.Collections.Generic.List<ProcessingBaseType> Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BirdsMouthType : ProcessingType {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double startYField;
        
        private double startDepthField;
        
        private double angleField;
        
        private double inclination1Field;
        
        private double inclination2Field;
        
        private double depthField;
        
        private double widthField;
        
        private BooleanType widthCounterPartLimitedField;
        
        private double widthCounterPartField;
        
        private BooleanType heightCounterPartLimitedField;
        
        private double heightCounterPartField;
        
        private BooleanType faceLimitedFrontField;
        
        private BooleanType faceLimitedBackField;
        
        private BooleanType leadAngleParallelField;
        
        private double leadAngleField;
        
        private BooleanType leadInclinationParallelField;
        
        private double leadInclinationField;
        
        private BooleanType rafterNailHoleField;

        public BirdsMouthType() {
            this.startXField = 0D;
            this.startYField = 0D;
            this.startDepthField = 20D;
            this.angleField = 90D;
            this.inclination1Field = 45D;
            this.inclination2Field = 135D;
            this.depthField = 20D;
            this.widthField = 0D;
            this.widthCounterPartLimitedField = BooleanType.no;
            this.widthCounterPartField = 120D;
            this.heightCounterPartLimitedField = BooleanType.no;
            this.heightCounterPartField = 120D;
            this.faceLimitedFrontField = BooleanType.no;
            this.faceLimitedBackField = BooleanType.no;
            this.leadAngleParallelField = BooleanType.yes;
            this.leadAngleField = 90D;
            this.leadInclinationParallelField = BooleanType.yes;
            this.leadInclinationField = 90D;
            this.rafterNailHoleField = BooleanType.no;
        }

        public OrientationType Orientation {
            get {
                return this.orientationField;
            }
            set {
                this.orientationField = value;
            }
        }
        
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        public double StartDepth {
            get {
                return this.startDepthField;
            }
            set {
                this.startDepthField = value;
            }
        }
        
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        public double Inclination1 {
            get {
                return this.inclination1Field;
            }
            set {
                this.inclination1Field = value;
            }
        }
        
        public double Inclination2 {
            get {
                return this.inclination2Field;
            }
            set {
                this.inclination2Field = value;
            }
        }
        
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        public double Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        public BooleanType WidthCounterPartLimited {
            get {
                return this.widthCounterPartLimitedField;
            }
            set {
                this.widthCounterPartLimitedField = value;
            }
        }
        
        public double WidthCounterPart {
            get {
                return this.widthCounterPartField;
            }
            set {
                this.widthCounterPartField = value;
            }
        }
        
        public BooleanType HeightCounterPartLimited {
            get {
                return this.heightCounterPartLimitedField;
            }
            set {
                this.heightCounterPartLimitedField = value;
            }
        }
        
        public double HeightCounterPart {
            get {
                return this.heightCounterPartField;
            }
            set {
                this.heightCounterPartField = value;
            }
        }
        
        public BooleanType FaceLimitedFront {
            get {
                return this.faceLimitedFrontField;
            }
            set {
                this.faceLimitedFrontField = value;
            }
        }
        
        public BooleanType FaceLimitedBack {
            get {
                return this.faceLimitedBackField;
            }
            set {
                this.faceLimitedBackField = value;
            }
        }
        
        public BooleanType LeadAngleParallel {
            get {
                return this.leadAngleParallelField;
            }
            set {
                this.leadAngleParallelField = value;
            }
        }
        
        public double LeadAngle {
            get {
                return this.leadAngleField;
            }
            set {
                this.leadAngleField = value;
            }
        }
        
        public BooleanType LeadInclinationParallel {
            get {
                return this.leadInclinationParallelField;
            }
            set {
                this.leadInclinationParallelField = value;
            }
        }
        
        public double LeadInclination {
            get {
                return this.leadInclinationField;
            }
            set {
                this.leadInclinationField = value;
            }
        }
        
        public BooleanType RafterNailHole {
            get {
                return this.rafterNailHoleField;
            }
            set {
                this.rafterNailHoleField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VariantType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LockoutAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlasterAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlaningAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GlueAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PenContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NailContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MillContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SawContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FreeContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DovetailType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TyroleanDovetailType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TriangleCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SphereType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProfileHeadType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RoundArchType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProfileCamberedType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProfileFrontType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StepJointNotchType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StepJointType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ScarfJointType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SimpleScarfType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TextType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MarkingType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DovetailMortiseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MortiseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HouseMortiseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DovetailTenonType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TenonType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HouseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DrillingType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PocketType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LogHouseFrontType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LogHouseJointType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FrenchRidgeLapType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LogHouseHalfLapType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LapType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HipValleyRafterNotchType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BirdsMouthType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SlotType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SawCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RidgeValleyCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DoubleCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LongitudinalCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JackRafterCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessingGroupType))]
    public class ProcessingType : ProcessingBaseType {
        
        private uint referencePlaneIDField;
        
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
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlaningType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ChamferType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessingType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VariantType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LockoutAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlasterAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlaningAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GlueAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PenContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NailContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MillContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SawContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FreeContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DovetailType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TyroleanDovetailType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TriangleCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SphereType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProfileHeadType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RoundArchType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProfileCamberedType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProfileFrontType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StepJointNotchType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StepJointType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ScarfJointType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SimpleScarfType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TextType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MarkingType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DovetailMortiseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MortiseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HouseMortiseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DovetailTenonType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TenonType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HouseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DrillingType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PocketType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LogHouseFrontType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LogHouseJointType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FrenchRidgeLapType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LogHouseHalfLapType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LapType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HipValleyRafterNotchType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BirdsMouthType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SlotType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SawCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RidgeValleyCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DoubleCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LongitudinalCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JackRafterCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessingGroupType))]
    public class ProcessingBaseType {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.ICut ProcessedCut { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VoidOperation { get; set; }

        private ProcessingBaseTypeUserAttributes userAttributesField;
        
        private string nameField;
        
        private BooleanType processField;
        
        private ProcessingQualityType processingQualityField;
        
        private bool processingQualityFieldSpecified;
        
        private RecessType recessField;

        private bool recessFieldSpecified;
        
        private int priorityField;
        
        private uint processIDField;
        
        private bool processIDFieldSpecified;
        
        private string commentField;

        public ProcessingBaseType() {
            this.processField = BooleanType.yes;
            this.priorityField = 0;
        }

        public ProcessingBaseTypeUserAttributes UserAttributes {
            get {
                return this.userAttributesField;
            }
            set {
                this.userAttributesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType Process {
            get {
                return this.processField;
            }
            set {
                this.processField = value;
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
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int Priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ProcessID {
            get {
                return this.processIDField;
            }
            set {
                this.processIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProcessIDSpecified {
            get {
                return this.processIDFieldSpecified;
            }
            set {
                this.processIDFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProcessingBaseTypeUserAttributes {
        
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
    public class UserAttributeType {
        
        private string nameField;
        
        private string valueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PlaningType : ProcessingBaseType {
        
        private double startXField;
        
        private double lengthField;
        
        private double depthField;
        
        private BooleanType startLimitedField;
        
        private BooleanType endLimitedField;
        
        private BooleanType planeSide1Field;
        
        private BooleanType planeSide2Field;

        private BooleanType planeSide3Field;
        
        private BooleanType planeSide4Field;

        public PlaningType() {
            this.startXField = 0D;
            this.lengthField = 0D;
            this.depthField = 1D;
            this.startLimitedField = BooleanType.no;
            this.endLimitedField = BooleanType.no;
            this.planeSide1Field = BooleanType.yes;
            this.planeSide2Field = BooleanType.yes;
            this.planeSide3Field = BooleanType.yes;
            this.planeSide4Field = BooleanType.yes;
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(1)]
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType StartLimited {
            get {
                return this.startLimitedField;
            }
            set {
                this.startLimitedField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType EndLimited {
            get {
                return this.endLimitedField;
            }
            set {
                this.endLimitedField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType PlaneSide1 {
            get {
                return this.planeSide1Field;
            }
            set {
                this.planeSide1Field = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType PlaneSide2 {
            get {
                return this.planeSide2Field;
            }
            set {
                this.planeSide2Field = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType PlaneSide3 {
            get {
                return this.planeSide3Field;
            }
            set {
                this.planeSide3Field = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType PlaneSide4 {
            get {
                return this.planeSide4Field;
            }
            set {
                this.planeSide4Field = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ChamferType : ProcessingBaseType {
        
        private double startXField;
        
        private BooleanType startLimitedField;
        
        private BooleanType endLimitedField;
        
        private double lengthField;
        
        private double depthField;
        
        private BooleanType chamferEdge12Field;
        
        private BooleanType chamferEdge23Field;
        
        private BooleanType chamferEdge34Field;
        
        private BooleanType chamferEdge41Field;

        private ChamferExitType chamferExitField;

        public ChamferType() {
            this.startXField = 0D;
            this.startLimitedField = BooleanType.no;
            this.endLimitedField = BooleanType.no;
            this.lengthField = 0D;
            this.depthField = 1D;
            this.chamferEdge12Field = BooleanType.yes;
            this.chamferEdge23Field = BooleanType.yes;
            this.chamferEdge34Field = BooleanType.yes;
            this.chamferEdge41Field = BooleanType.yes;
            this.chamferExitField = ChamferExitType.orthogonal;
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType StartLimited {
            get {
                return this.startLimitedField;
            }
            set {
                this.startLimitedField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType EndLimited {
            get {
                return this.endLimitedField;
            }
            set {
                this.endLimitedField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(1)]
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ChamferEdge12 {
            get {
                return this.chamferEdge12Field;
            }
            set {
                this.chamferEdge12Field = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ChamferEdge23 {
            get {
                return this.chamferEdge23Field;
            }
            set {
                this.chamferEdge23Field = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ChamferEdge34 {
            get {
                return this.chamferEdge34Field;
            }
            set {
                this.chamferEdge34Field = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ChamferEdge41 {
            get {
                return this.chamferEdge41Field;
            }
            set {
                this.chamferEdge41Field = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(ChamferExitType.orthogonal)]
        public ChamferExitType ChamferExit {
            get {
                return this.chamferExitField;
            }
            set {
                this.chamferExitField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VariantType : ProcessingType {
        
        private OrientationType orientationField;
        
        private bool orientationFieldSpecified;
        
        private BooleanType cutOffField;
        
        private double startXField;
        
        private bool startXFieldSpecified;
        
        private double startYField;
        
        private bool startYFieldSpecified;
        
        private double startDepthField;
        
        private bool startDepthFieldSpecified;
        
        private VariantParameterType[] variantParameterField;

        public VariantType() {
            this.cutOffField = BooleanType.no;
        }

        public OrientationType Orientation {
            get {
                return this.orientationField;
            }
            set {
                this.orientationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OrientationSpecified {
            get {
                return this.orientationFieldSpecified;
            }
            set {
                this.orientationFieldSpecified = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType CutOff {
            get {
                return this.cutOffField;
            }
            set {
                this.cutOffField = value;
            }
        }
        
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartXSpecified {
            get {
                return this.startXFieldSpecified;
            }
            set {
                this.startXFieldSpecified = value;
            }
        }
        
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartYSpecified {
            get {
                return this.startYFieldSpecified;
            }
            set {
                this.startYFieldSpecified = value;
            }
        }
        
        public double StartDepth {
            get {
                return this.startDepthField;
            }
            set {
                this.startDepthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartDepthSpecified {
            get {
                return this.startDepthFieldSpecified;
            }
            set {
                this.startDepthFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("VariantParameter")]
        public VariantParameterType[] VariantParameter {
            get {
                return this.variantParameterField;
            }
            set {
                this.variantParameterField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VariantParameterType {
        
        private object itemField;
        
        private string nameField;
        
        [System.Xml.Serialization.XmlElementAttribute("StringValue", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("Value", typeof(double))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
}
