namespace BTLxXml_11
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract class ProcessingGroupType : ProcessingType {
        
        private ProcessingBaseType[] _processings;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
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
        public ProcessingBaseType[] Processings {
            get {
                return this._processings;
            }
            set {
                this._processings = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class BirdsMouthType : ProcessingType {
        
        private OrientationType _orientation;
        
        private double _startX;
        
        private double _startY;
        
        private double _startDepth;
        
        private double _angle;
        
        private double _inclination1;
        
        private double _inclination2;
        
        private double _depth;
        
        private double _width;
        
        private BooleanType _widthCounterPartLimited;
        
        private double _widthCounterPart;
        
        private BooleanType _heightCounterPartLimited;
        
        private double _heightCounterPart;
        
        private BooleanType _faceLimitedFront;
        
        private BooleanType _faceLimitedBack;
        
        private BooleanType _leadAngleParallel;
        
        private double _leadAngle;
        
        private BooleanType _leadInclinationParallel;
        
        private double _leadInclination;
        
        private BooleanType _rafterNailHole;
        
        public BirdsMouthType() {
            this._startX = 0D;
            this._startY = 0D;
            this._startDepth = 20D;
            this._angle = 90D;
            this._inclination1 = 45D;
            this._inclination2 = 135D;
            this._depth = 20D;
            this._width = 0D;
            this._widthCounterPartLimited = BooleanType.no;
            this._widthCounterPart = 120D;
            this._heightCounterPartLimited = BooleanType.no;
            this._heightCounterPart = 120D;
            this._faceLimitedFront = BooleanType.no;
            this._faceLimitedBack = BooleanType.no;
            this._leadAngleParallel = BooleanType.yes;
            this._leadAngle = 90D;
            this._leadInclinationParallel = BooleanType.yes;
            this._leadInclination = 90D;
            this._rafterNailHole = BooleanType.no;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public OrientationType Orientation {
            get {
                return this._orientation;
            }
            set {
                this._orientation = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double StartDepth {
            get {
                return this._startDepth;
            }
            set {
                this._startDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Angle {
            get {
                return this._angle;
            }
            set {
                this._angle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double Inclination1 {
            get {
                return this._inclination1;
            }
            set {
                this._inclination1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(135D)]
        public double Inclination2 {
            get {
                return this._inclination2;
            }
            set {
                this._inclination2 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double Depth {
            get {
                return this._depth;
            }
            set {
                this._depth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Width {
            get {
                return this._width;
            }
            set {
                this._width = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType WidthCounterPartLimited {
            get {
                return this._widthCounterPartLimited;
            }
            set {
                this._widthCounterPartLimited = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        [System.ComponentModel.DefaultValueAttribute(120D)]
        public double WidthCounterPart {
            get {
                return this._widthCounterPart;
            }
            set {
                this._widthCounterPart = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType HeightCounterPartLimited {
            get {
                return this._heightCounterPartLimited;
            }
            set {
                this._heightCounterPartLimited = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        [System.ComponentModel.DefaultValueAttribute(120D)]
        public double HeightCounterPart {
            get {
                return this._heightCounterPart;
            }
            set {
                this._heightCounterPart = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType FaceLimitedFront {
            get {
                return this._faceLimitedFront;
            }
            set {
                this._faceLimitedFront = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType FaceLimitedBack {
            get {
                return this._faceLimitedBack;
            }
            set {
                this._faceLimitedBack = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType LeadAngleParallel {
            get {
                return this._leadAngleParallel;
            }
            set {
                this._leadAngleParallel = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double LeadAngle {
            get {
                return this._leadAngle;
            }
            set {
                this._leadAngle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType LeadInclinationParallel {
            get {
                return this._leadInclinationParallel;
            }
            set {
                this._leadInclinationParallel = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double LeadInclination {
            get {
                return this._leadInclination;
            }
            set {
                this._leadInclination = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType RafterNailHole {
            get {
                return this._rafterNailHole;
            }
            set {
                this._rafterNailHole = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract class ProcessingType : ProcessingBaseType {
        
        private uint _referencePlaneID;
        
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract class ProcessingBaseType {
        
        private ProcessingBaseTypeUserAttributes _userAttributes;
        
        private string _name;
        
        private BooleanType _process;
        
        private ProcessingQualityType _processingQuality;
        
        private RecessType _recess;
        
        private int _priority;
        
        private uint _processID;
        
        private string _comment;
        
        public ProcessingBaseType() {
            this._userAttributes = new ProcessingBaseTypeUserAttributes();
            this._process = BooleanType.yes;
            this._priority = 0;
        }

        [System.Xml.Serialization.XmlIgnore]
        public LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.ICut ProcessedCut { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool VoidOperation { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ProcessingBaseTypeUserAttributes UserAttributes {
            get {
                return this._userAttributes;
            }
            set {
                this._userAttributes = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType Process {
            get {
                return this._process;
            }
            set {
                this._process = value;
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
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int Priority {
            get {
                return this._priority;
            }
            set {
                this._priority = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ProcessID {
            get {
                return this._processID;
            }
            set {
                this._processID = value;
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
    public class ProcessingBaseTypeUserAttributes {
        
        private System.Collections.Generic.List<UserAttributeType> _userAttribute;
        
        public ProcessingBaseTypeUserAttributes() {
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
    public class PlaningType : ProcessingBaseType {
        
        private double _startX;
        
        private double _length;
        
        private double _depth;
        
        private BooleanType _startLimited;
        
        private BooleanType _endLimited;
        
        private BooleanType _planeSide1;
        
        private BooleanType _planeSide2;
        
        private BooleanType _planeSide3;
        
        private BooleanType _planeSide4;
        
        public PlaningType() {
            this._startX = 0D;
            this._length = 0D;
            this._depth = 1D;
            this._startLimited = BooleanType.no;
            this._endLimited = BooleanType.no;
            this._planeSide1 = BooleanType.yes;
            this._planeSide2 = BooleanType.yes;
            this._planeSide3 = BooleanType.yes;
            this._planeSide4 = BooleanType.yes;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(1D)]
        public double Depth {
            get {
                return this._depth;
            }
            set {
                this._depth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType StartLimited {
            get {
                return this._startLimited;
            }
            set {
                this._startLimited = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType EndLimited {
            get {
                return this._endLimited;
            }
            set {
                this._endLimited = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType PlaneSide1 {
            get {
                return this._planeSide1;
            }
            set {
                this._planeSide1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType PlaneSide2 {
            get {
                return this._planeSide2;
            }
            set {
                this._planeSide2 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType PlaneSide3 {
            get {
                return this._planeSide3;
            }
            set {
                this._planeSide3 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType PlaneSide4 {
            get {
                return this._planeSide4;
            }
            set {
                this._planeSide4 = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class ChamferType : ProcessingBaseType {
        
        private double _startX;
        
        private BooleanType _startLimited;
        
        private BooleanType _endLimited;
        
        private double _length;
        
        private double _depth;
        
        private BooleanType _chamferEdge12;
        
        private BooleanType _chamferEdge23;
        
        private BooleanType _chamferEdge34;
        
        private BooleanType _chamferEdge41;
        
        private ChamferExitType _chamferExit;
        
        public ChamferType() {
            this._startX = 0D;
            this._startLimited = BooleanType.no;
            this._endLimited = BooleanType.no;
            this._length = 0D;
            this._depth = 1D;
            this._chamferEdge12 = BooleanType.yes;
            this._chamferEdge23 = BooleanType.yes;
            this._chamferEdge34 = BooleanType.yes;
            this._chamferEdge41 = BooleanType.yes;
            this._chamferExit = ChamferExitType.orthogonal;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType StartLimited {
            get {
                return this._startLimited;
            }
            set {
                this._startLimited = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType EndLimited {
            get {
                return this._endLimited;
            }
            set {
                this._endLimited = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(1D)]
        public double Depth {
            get {
                return this._depth;
            }
            set {
                this._depth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ChamferEdge12 {
            get {
                return this._chamferEdge12;
            }
            set {
                this._chamferEdge12 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ChamferEdge23 {
            get {
                return this._chamferEdge23;
            }
            set {
                this._chamferEdge23 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ChamferEdge34 {
            get {
                return this._chamferEdge34;
            }
            set {
                this._chamferEdge34 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ChamferEdge41 {
            get {
                return this._chamferEdge41;
            }
            set {
                this._chamferEdge41 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        [System.ComponentModel.DefaultValueAttribute(ChamferExitType.orthogonal)]
        public ChamferExitType ChamferExit {
            get {
                return this._chamferExit;
            }
            set {
                this._chamferExit = value;
            }
        }
    }
}
