namespace BTLxXml_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class SlotType : ProcessingType {
        
        private OrientationType _orientation;
        
        private double _startX;
        
        private double _startY;
        
        private double _startDepth;
        
        private double _angle;
        
        private double _inclination;
        
        private double _length;
        
        private double _depth;
        
        private double _thickness;
        
        private double _angleRefPoint;
        
        private double _angleOppPoint;
        
        private double _addAngleOppPoint;
        
        private MachiningLimitType _machiningLimits;
        
        public SlotType() {
            this._machiningLimits = new MachiningLimitType();
            this._startX = 0D;
            this._startY = 0D;
            this._startDepth = 0D;
            this._angle = 0D;
            this._inclination = 90D;
            this._length = 200D;
            this._depth = 100D;
            this._thickness = 10D;
            this._angleRefPoint = 90D;
            this._angleOppPoint = 90D;
            this._addAngleOppPoint = 0D;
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
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartDepth {
            get {
                return this._startDepth;
            }
            set {
                this._startDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Angle {
            get {
                return this._angle;
            }
            set {
                this._angle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination {
            get {
                return this._inclination;
            }
            set {
                this._inclination = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(200D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(100D)]
        public double Depth {
            get {
                return this._depth;
            }
            set {
                this._depth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double Thickness {
            get {
                return this._thickness;
            }
            set {
                this._thickness = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleRefPoint {
            get {
                return this._angleRefPoint;
            }
            set {
                this._angleRefPoint = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleOppPoint {
            get {
                return this._angleOppPoint;
            }
            set {
                this._angleOppPoint = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double AddAngleOppPoint {
            get {
                return this._addAngleOppPoint;
            }
            set {
                this._addAngleOppPoint = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public MachiningLimitType MachiningLimits {
            get {
                return this._machiningLimits;
            }
            set {
                this._machiningLimits = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class SawCutType : ProcessingType {
        
        private double _startX;
        
        private double _startY;
        
        private double _startDepth;
        
        private double _angle;
        
        private double _inclination;
        
        private double _bevel;
        
        private double _length;
        
        private double _depth;
        
        private ToolPositionType _toolPosition;
        
        public SawCutType() {
            this._startX = 0D;
            this._startY = 0D;
            this._startDepth = 0D;
            this._angle = 90D;
            this._inclination = 90D;
            this._bevel = 0D;
            this._length = 100D;
            this._depth = 50D;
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
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartDepth {
            get {
                return this._startDepth;
            }
            set {
                this._startDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Angle {
            get {
                return this._angle;
            }
            set {
                this._angle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination {
            get {
                return this._inclination;
            }
            set {
                this._inclination = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Bevel {
            get {
                return this._bevel;
            }
            set {
                this._bevel = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(100D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Depth {
            get {
                return this._depth;
            }
            set {
                this._depth = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ToolPositionType ToolPosition {
            get {
                return this._toolPosition;
            }
            set {
                this._toolPosition = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class RidgeValleyCutType : ProcessingType {
        
        private double _startX;
        
        private double _startY;
        
        private double _startDepth;
        
        private double _inclinationRefSide;
        
        private double _inclinationOppSide;
        
        private BooleanType _startLimited;
        
        private BooleanType _endLimited;
        
        private double _length;
        
        private double _angleRefStart;
        
        private double _angleRefEnd;
        
        private double _angleOppStart;
        
        private double _angleOppEnd;
        
        public RidgeValleyCutType() {
            this._startX = 0D;
            this._startY = 50D;
            this._startDepth = 0D;
            this._inclinationRefSide = 45D;
            this._inclinationOppSide = 45D;
            this._startLimited = BooleanType.no;
            this._endLimited = BooleanType.no;
            this._length = 0D;
            this._angleRefStart = 90D;
            this._angleRefEnd = 90D;
            this._angleOppStart = 90D;
            this._angleOppEnd = 90D;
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
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartDepth {
            get {
                return this._startDepth;
            }
            set {
                this._startDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double InclinationRefSide {
            get {
                return this._inclinationRefSide;
            }
            set {
                this._inclinationRefSide = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double InclinationOppSide {
            get {
                return this._inclinationOppSide;
            }
            set {
                this._inclinationOppSide = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType StartLimited {
            get {
                return this._startLimited;
            }
            set {
                this._startLimited = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType EndLimited {
            get {
                return this._endLimited;
            }
            set {
                this._endLimited = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleRefStart {
            get {
                return this._angleRefStart;
            }
            set {
                this._angleRefStart = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleRefEnd {
            get {
                return this._angleRefEnd;
            }
            set {
                this._angleRefEnd = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleOppStart {
            get {
                return this._angleOppStart;
            }
            set {
                this._angleOppStart = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleOppEnd {
            get {
                return this._angleOppEnd;
            }
            set {
                this._angleOppEnd = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class DoubleCutType : ProcessingType {
        
        private OrientationType _orientation;
        
        private double _startX;
        
        private double _startY;
        
        private double _angle1;
        
        private double _inclination1;
        
        private double _angle2;
        
        private double _inclination2;
        
        public DoubleCutType() {
            this._startX = 0D;
            this._startY = 50D;
            this._angle1 = 45D;
            this._inclination1 = 90D;
            this._angle2 = 90D;
            this._inclination2 = 90D;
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
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double Angle1 {
            get {
                return this._angle1;
            }
            set {
                this._angle1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination1 {
            get {
                return this._inclination1;
            }
            set {
                this._inclination1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Angle2 {
            get {
                return this._angle2;
            }
            set {
                this._angle2 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination2 {
            get {
                return this._inclination2;
            }
            set {
                this._inclination2 = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class LongitudinalCutType : ProcessingType {
        
        private double _startX;
        
        private double _startY;
        
        private double _inclination;
        
        private BooleanType _startLimited;
        
        private BooleanType _endLimited;
        
        private double _length;
        
        private BooleanType _depthLimited;
        
        private double _depth;
        
        private double _angleStart;
        
        private double _angleEnd;
        
        private ToolPositionType _toolPosition;
        
        public LongitudinalCutType() {
            this._startX = 0D;
            this._startY = 20D;
            this._inclination = 45D;
            this._startLimited = BooleanType.no;
            this._endLimited = BooleanType.no;
            this._length = 0D;
            this._depthLimited = BooleanType.no;
            this._depth = 0D;
            this._angleStart = 90D;
            this._angleEnd = 90D;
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
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double Inclination {
            get {
                return this._inclination;
            }
            set {
                this._inclination = value;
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
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType DepthLimited {
            get {
                return this._depthLimited;
            }
            set {
                this._depthLimited = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Depth {
            get {
                return this._depth;
            }
            set {
                this._depth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleStart {
            get {
                return this._angleStart;
            }
            set {
                this._angleStart = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleEnd {
            get {
                return this._angleEnd;
            }
            set {
                this._angleEnd = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ToolPositionType ToolPosition {
            get {
                return this._toolPosition;
            }
            set {
                this._toolPosition = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class JackRafterCutType : ProcessingType {
        
        private OrientationType _orientation;
        
        private double _startX;
        
        private double _startY;
        
        private double _startDepth;
        
        private double _angle;
        
        private double _inclination;
        
        public JackRafterCutType() {
            this._startX = 0D;
            this._startY = 0D;
            this._startDepth = 0D;
            this._angle = 90D;
            this._inclination = 90D;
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
        [System.ComponentModel.DefaultValueAttribute(0D)]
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
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination {
            get {
                return this._inclination;
            }
            set {
                this._inclination = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ProcessingsType", Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute("ProcessingsType", Namespace="http://www.design2machine.com", IsNullable=true)]
    public abstract partial class ProcessingsType1 {
        
        private System.Collections.Generic.List<ProcessingBaseType> _items;
        
        public ProcessingsType1() {
            this._items = new System.Collections.Generic.List<ProcessingBaseType>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("BirdsMouth", typeof(BirdsMouthType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Chamfer", typeof(ChamferType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("DoubleCut", typeof(DoubleCutType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Dovetail", typeof(DovetailType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("DovetailMortise", typeof(DovetailMortiseType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("DovetailTenon", typeof(DovetailTenonType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Drilling", typeof(DrillingType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("FreeContour", typeof(FreeContourType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("FrenchRidgeLap", typeof(FrenchRidgeLapType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("GlueArea", typeof(GlueAreaType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("HipValleyRafterNotch", typeof(HipValleyRafterNotchType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("House", typeof(HouseType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("HouseMortise", typeof(HouseMortiseType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("JackRafterCut", typeof(JackRafterCutType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Lap", typeof(LapType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("LockoutArea", typeof(LockoutAreaType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("LogHouseFront", typeof(LogHouseFrontType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("LogHouseHalfLap", typeof(LogHouseHalfLapType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("LogHouseJoint", typeof(LogHouseJointType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("LongitudinalCut", typeof(LongitudinalCutType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Marking", typeof(MarkingType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("MillContour", typeof(MillContourType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Mortise", typeof(MortiseType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NailContour", typeof(NailContourType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("PenContour", typeof(PenContourType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Planing", typeof(PlaningType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("PlaningArea", typeof(PlaningAreaType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("PlasterArea", typeof(PlasterAreaType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Pocket", typeof(PocketType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProfileCambered", typeof(ProfileCamberedType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProfileFront", typeof(ProfileFrontType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProfileHead", typeof(ProfileHeadType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("RidgeValleyCut", typeof(RidgeValleyCutType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("RoundArch", typeof(RoundArchType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("SawContour", typeof(SawContourType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("SawCut", typeof(SawCutType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ScarfJoint", typeof(ScarfJointType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("SimpleScarf", typeof(SimpleScarfType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Slot", typeof(SlotType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Sphere", typeof(SphereType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("StepJoint", typeof(StepJointType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("StepJointNotch", typeof(StepJointNotchType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Tenon", typeof(TenonType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Text", typeof(TextType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleCut", typeof(TriangleCutType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TyroleanDovetail", typeof(TyroleanDovetailType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Variant", typeof(VariantType), Order=0)]
        public System.Collections.Generic.List<ProcessingBaseType> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class ShapeType : X3DShapeNode {
    }
}
