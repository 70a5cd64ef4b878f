namespace BTLxXml {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LogHouseJointType : ProcessingType {
        
        private double startXField;
        
        private BooleanType sideLapsLimitedField;
        
        private double depthSideLapsField;
        
        private bool depthSideLapsFieldSpecified;
        
        private LogLapPositionType lapPositionField;
        
        private double lengthRefSideField;
        
        private double depthRefSideField;
        
        private double lengthOppSideField;
        
        private double depthOppSideField;
        
        private double lengthRefEdgeField;
        
        private double depthRefEdgeField;
        
        private double lengthOppEdgeField;
        
        private double depthOppEdgeField;
        
        private BooleanType drillholeField;
        
        private BooleanType arcRefEdgeStartField;
        
        private BooleanType arcRefEdgeEndField;
        
        private BooleanType arcOppEdgeStartField;
        
        private BooleanType arcOppEdgeEndField;
        
        private double arcRadiusField;
        
        private double arcDepthField;
        
        private double arcCenterField;
        
        public LogHouseJointType() {
            this.startXField = 0D;
            this.sideLapsLimitedField = BooleanType.no;
            this.lapPositionField = LogLapPositionType.symmetric;
            this.lengthRefSideField = 100D;
            this.depthRefSideField = 10D;
            this.lengthOppSideField = 100D;
            this.depthOppSideField = 10D;
            this.lengthRefEdgeField = 100D;
            this.depthRefEdgeField = 10D;
            this.lengthOppEdgeField = 100D;
            this.depthOppEdgeField = 10D;
            this.drillholeField = BooleanType.no;
            this.arcRefEdgeStartField = BooleanType.no;
            this.arcRefEdgeEndField = BooleanType.no;
            this.arcOppEdgeStartField = BooleanType.no;
            this.arcOppEdgeEndField = BooleanType.no;
            this.arcRadiusField = 120D;
            this.arcDepthField = 60D;
            this.arcCenterField = 120D;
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
        public BooleanType SideLapsLimited {
            get {
                return this.sideLapsLimitedField;
            }
            set {
                this.sideLapsLimitedField = value;
            }
        }
        
        public double DepthSideLaps {
            get {
                return this.depthSideLapsField;
            }
            set {
                this.depthSideLapsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DepthSideLapsSpecified {
            get {
                return this.depthSideLapsFieldSpecified;
            }
            set {
                this.depthSideLapsFieldSpecified = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(LogLapPositionType.symmetric)]
        public LogLapPositionType LapPosition {
            get {
                return this.lapPositionField;
            }
            set {
                this.lapPositionField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(100D)]
        public double LengthRefSide {
            get {
                return this.lengthRefSideField;
            }
            set {
                this.lengthRefSideField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double DepthRefSide {
            get {
                return this.depthRefSideField;
            }
            set {
                this.depthRefSideField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(100D)]
        public double LengthOppSide {
            get {
                return this.lengthOppSideField;
            }
            set {
                this.lengthOppSideField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double DepthOppSide {
            get {
                return this.depthOppSideField;
            }
            set {
                this.depthOppSideField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(100D)]
        public double LengthRefEdge {
            get {
                return this.lengthRefEdgeField;
            }
            set {
                this.lengthRefEdgeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double DepthRefEdge {
            get {
                return this.depthRefEdgeField;
            }
            set {
                this.depthRefEdgeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(100D)]
        public double LengthOppEdge {
            get {
                return this.lengthOppEdgeField;
            }
            set {
                this.lengthOppEdgeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double DepthOppEdge {
            get {
                return this.depthOppEdgeField;
            }
            set {
                this.depthOppEdgeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType Drillhole {
            get {
                return this.drillholeField;
            }
            set {
                this.drillholeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType ArcRefEdgeStart {
            get {
                return this.arcRefEdgeStartField;
            }
            set {
                this.arcRefEdgeStartField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType ArcRefEdgeEnd {
            get {
                return this.arcRefEdgeEndField;
            }
            set {
                this.arcRefEdgeEndField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType ArcOppEdgeStart {
            get {
                return this.arcOppEdgeStartField;
            }
            set {
                this.arcOppEdgeStartField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType ArcOppEdgeEnd {
            get {
                return this.arcOppEdgeEndField;
            }
            set {
                this.arcOppEdgeEndField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(120D)]
        public double ArcRadius {
            get {
                return this.arcRadiusField;
            }
            set {
                this.arcRadiusField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(60D)]
        public double ArcDepth {
            get {
                return this.arcDepthField;
            }
            set {
                this.arcDepthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(120D)]
        public double ArcCenter {
            get {
                return this.arcCenterField;
            }
            set {
                this.arcCenterField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FrenchRidgeLapType : ProcessingType {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double angleField;
        
        private EdgePositionType refPositionField;
        
        private BooleanType drillholeField;
        
        private double drillholeDiamField;
        
        public FrenchRidgeLapType() {
            this.startXField = 0D;
            this.angleField = 90D;
            this.refPositionField = EdgePositionType.refedge;
            this.drillholeField = BooleanType.no;
            this.drillholeDiamField = 0D;
        }
        
        public OrientationType Orientation {
            get {
                return this.orientationField;
            }
            set {
                this.orientationField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(EdgePositionType.refedge)]
        public EdgePositionType RefPosition {
            get {
                return this.refPositionField;
            }
            set {
                this.refPositionField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType Drillhole {
            get {
                return this.drillholeField;
            }
            set {
                this.drillholeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double DrillholeDiam {
            get {
                return this.drillholeDiamField;
            }
            set {
                this.drillholeDiamField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LogHouseHalfLapType : ProcessingType {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double angleField;
        
        private double lengthField;
        
        private double depthRefSideField;
        
        private double depthOppSideField;
        
        public LogHouseHalfLapType() {
            this.startXField = 0D;
            this.angleField = 90D;
            this.lengthField = 120D;
            this.depthRefSideField = 20D;
            this.depthOppSideField = 20D;
        }
        
        public OrientationType Orientation {
            get {
                return this.orientationField;
            }
            set {
                this.orientationField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(120D)]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DepthRefSide {
            get {
                return this.depthRefSideField;
            }
            set {
                this.depthRefSideField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DepthOppSide {
            get {
                return this.depthOppSideField;
            }
            set {
                this.depthOppSideField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LapType : ProcessingType {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double startYField;
        
        private double angleField;
        
        private double inclinationField;
        
        private double slopeField;
        
        private double lengthField;
        
        private double widthField;
        
        private double depthField;
        
        private BooleanType leadAngleParallelField;
        
        private double leadAngleField;
        
        private BooleanType leadInclinationParallelField;
        
        private double leadInclinationField;
        
        private double chamferAngleField;
        
        private string cncProcessingField;

        private MachiningLimitType machiningLimitsField;
        
        public LapType() {
            this.startXField = 0D;
            this.startYField = 0D;
            this.angleField = 90D;
            this.inclinationField = 90D;
            this.slopeField = 0D;
            this.lengthField = 200D;
            this.widthField = 50D;
            this.depthField = 40D;
            this.leadAngleParallelField = BooleanType.yes;
            this.leadAngleField = 90D;
            this.leadInclinationParallelField = BooleanType.yes;
            this.leadInclinationField = 90D;
            this.chamferAngleField = 0D;
            this.cncProcessingField = "";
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
        
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        public double Inclination {
            get {
                return this.inclinationField;
            }
            set {
                this.inclinationField = value;
            }
        }
        
        public double Slope {
            get {
                return this.slopeField;
            }
            set {
                this.slopeField = value;
            }
        }
        
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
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
        
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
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
        
        public double Chamfer {
            get {
                return this.chamferAngleField;
            }
            set {
                this.chamferAngleField = value;
            }
        }
        
        public string CncProcessing {
            get {
                return this.cncProcessingField;
            }
            set {
                this.cncProcessingField = value;
            }
        }

        public MachiningLimitType MachiningLimits {
            get {
                return this.machiningLimitsField;
            }
            set {
                this.machiningLimitsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HipValleyRafterNotchType : ProcessingType {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double startYField;
        
        private double startDepthField;
        
        private double angleRefEdgeField;
        
        private double angleOppEdgeField;
        
        private double inclinationField;
        
        private BooleanType widthCounterPartRefEdgeLimitedField;
        
        private double widthCounterPartRefEdgeField;
        
        private BooleanType widthCounterPartOppEdgeLimitedField;
        
        private double widthCounterPartOppEdgeField;
        
        private BooleanType rafterNailHoleField;
        
        public HipValleyRafterNotchType() {
            this.startXField = 0D;
            this.startYField = 0D;
            this.startDepthField = 20D;
            this.angleRefEdgeField = 45D;
            this.angleOppEdgeField = 45D;
            this.inclinationField = 30D;
            this.widthCounterPartRefEdgeLimitedField = BooleanType.no;
            this.widthCounterPartRefEdgeField = 0D;
            this.widthCounterPartOppEdgeLimitedField = BooleanType.no;
            this.widthCounterPartOppEdgeField = 0D;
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
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double StartDepth {
            get {
                return this.startDepthField;
            }
            set {
                this.startDepthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double AngleRefEdge {
            get {
                return this.angleRefEdgeField;
            }
            set {
                this.angleRefEdgeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double AngleOppEdge {
            get {
                return this.angleOppEdgeField;
            }
            set {
                this.angleOppEdgeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(30D)]
        public double Inclination {
            get {
                return this.inclinationField;
            }
            set {
                this.inclinationField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType WidthCounterPartRefEdgeLimited {
            get {
                return this.widthCounterPartRefEdgeLimitedField;
            }
            set {
                this.widthCounterPartRefEdgeLimitedField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double WidthCounterPartRefEdge {
            get {
                return this.widthCounterPartRefEdgeField;
            }
            set {
                this.widthCounterPartRefEdgeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType WidthCounterPartOppEdgeLimited {
            get {
                return this.widthCounterPartOppEdgeLimitedField;
            }
            set {
                this.widthCounterPartOppEdgeLimitedField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double WidthCounterPartOppEdge {
            get {
                return this.widthCounterPartOppEdgeField;
            }
            set {
                this.widthCounterPartOppEdgeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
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
    public class SlotType : ProcessingType {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double startYField;
        
        private double startDepthField;
        
        private double angleField;
        
        private double inclinationField;
        
        private double lengthField;
        
        private double depthField;
        
        private double thicknessField;
        
        private double angleRefPointField;
        
        private double angleOppPointField;
        
        private double addAngleOppPointField;
        
        private MachiningLimitType machiningLimitsField;
        
        public SlotType() {
            this.startXField = 0D;
            this.startYField = 0D;
            this.startDepthField = 0D;
            this.angleField = 0D;
            this.inclinationField = 90D;
            this.lengthField = 200D;
            this.depthField = 10D;
            this.thicknessField = 10D;
            this.angleRefPointField = 90D;
            this.angleOppPointField = 90D;
            this.addAngleOppPointField = 0D;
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
        
        public double Inclination {
            get {
                return this.inclinationField;
            }
            set {
                this.inclinationField = value;
            }
        }
        
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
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
        
        public double Thickness {
            get {
                return this.thicknessField;
            }
            set {
                this.thicknessField = value;
            }
        }
        
        public double AngleRefPoint {
            get {
                return this.angleRefPointField;
            }
            set {
                this.angleRefPointField = value;
            }
        }
        
        public double AngleOppPoint {
            get {
                return this.angleOppPointField;
            }
            set {
                this.angleOppPointField = value;
            }
        }
        
        public double AddAngleOppPoint {
            get {
                return this.addAngleOppPointField;
            }
            set {
                this.addAngleOppPointField = value;
            }
        }

        public MachiningLimitType MachiningLimits {
            get {
                return this.machiningLimitsField;
            }
            set {
                this.machiningLimitsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SawCutType : ProcessingType {
        
        private double startXField;
        
        private double startYField;
        
        private double startDepthField;
        
        private double angleField;
        
        private double inclinationField;
        
        private double bevelField;
        
        private double lengthField;
        
        private double depthField;

        private ToolPositionType toolPositionField;
        
        public SawCutType() {
            this.startXField = 0D;
            this.startYField = 0D;
            this.startDepthField = 0D;
            this.angleField = 90D;
            this.inclinationField = 90D;
            this.bevelField = 0D;
            this.lengthField = 0D;
            this.depthField = 50D;
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartDepth {
            get {
                return this.startDepthField;
            }
            set {
                this.startDepthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination {
            get {
                return this.inclinationField;
            }
            set {
                this.inclinationField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Bevel {
            get {
                return this.bevelField;
            }
            set {
                this.bevelField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ToolPositionType ToolPosition {
            get {
                return this.toolPositionField;
            }
            set {
                this.toolPositionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RidgeValleyCutType : ProcessingType {
        
        private double startXField;
        
        private double startYField;
        
        private double startDepthField;
        
        private double inclinationRefSideField;
        
        private double inclinationOppSideField;
        
        private BooleanType startLimitedField;
        
        private BooleanType endLimitedField;
        
        private double lengthField;
        
        private double angleRefStartField;
        
        private double angleRefEndField;
        
        private double angleOppStartField;
        
        private double angleOppEndField;
        
        public RidgeValleyCutType() {
            this.startXField = 0D;
            this.startYField = 50D;
            this.startDepthField = 0D;
            this.inclinationRefSideField = 45D;
            this.inclinationOppSideField = 45D;
            this.startLimitedField = BooleanType.no;
            this.endLimitedField = BooleanType.no;
            this.lengthField = 0D;
            this.angleRefStartField = 90D;
            this.angleRefEndField = 90D;
            this.angleOppStartField = 90D;
            this.angleOppEndField = 90D;
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartDepth {
            get {
                return this.startDepthField;
            }
            set {
                this.startDepthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double InclinationRefSide {
            get {
                return this.inclinationRefSideField;
            }
            set {
                this.inclinationRefSideField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double InclinationOppSide {
            get {
                return this.inclinationOppSideField;
            }
            set {
                this.inclinationOppSideField = value;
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
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleRefStart {
            get {
                return this.angleRefStartField;
            }
            set {
                this.angleRefStartField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleRefEnd {
            get {
                return this.angleRefEndField;
            }
            set {
                this.angleRefEndField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleOppStart {
            get {
                return this.angleOppStartField;
            }
            set {
                this.angleOppStartField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleOppEnd {
            get {
                return this.angleOppEndField;
            }
            set {
                this.angleOppEndField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DoubleCutType : ProcessingType {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double startYField;
        
        private double angle1Field;
        
        private double inclination1Field;
        
        private double angle2Field;
        
        private double inclination2Field;
        
        public DoubleCutType() {
            this.startXField = 0D;
            this.startYField = 50D;
            this.angle1Field = 45D;
            this.inclination1Field = 90D;
            this.angle2Field = 90D;
            this.inclination2Field = 90D;
        }
        
        public OrientationType Orientation {
            get {
                return this.orientationField;
            }
            set {
                this.orientationField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double Angle1 {
            get {
                return this.angle1Field;
            }
            set {
                this.angle1Field = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination1 {
            get {
                return this.inclination1Field;
            }
            set {
                this.inclination1Field = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Angle2 {
            get {
                return this.angle2Field;
            }
            set {
                this.angle2Field = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination2 {
            get {
                return this.inclination2Field;
            }
            set {
                this.inclination2Field = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LongitudinalCutType : ProcessingType {
        
        private double startXField;
        
        private double startYField;
        
        private double inclinationField;

        private BooleanType startLimitedField;
        
        private BooleanType endLimitedField;
        
        private double lengthField;
        
        private BooleanType depthLimitedField;
        
        private double depthField;
        
        private double angleStartField;
        
        private double angleEndField;

        private ToolPositionType toolPositionField;
        
        public LongitudinalCutType() {
            this.startXField = 0D;
            this.startYField = 0D;
            this.inclinationField = 45D;
            this.startLimitedField = BooleanType.no;
            this.endLimitedField = BooleanType.no;
            this.lengthField = 0D;
            this.depthLimitedField = BooleanType.no;
            this.depthField = 0D;
            this.angleStartField = 90D;
            this.angleEndField = 90D;
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double Inclination {
            get {
                return this.inclinationField;
            }
            set {
                this.inclinationField = value;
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
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType DepthLimited {
            get {
                return this.depthLimitedField;
            }
            set {
                this.depthLimitedField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleStart {
            get {
                return this.angleStartField;
            }
            set {
                this.angleStartField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleEnd {
            get {
                return this.angleEndField;
            }
            set {
                this.angleEndField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ToolPositionType ToolPosition {
            get {
                return this.toolPositionField;
            }
            set {
                this.toolPositionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class JackRafterCutType : ProcessingType {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double startYField;
        
        private double startDepthField;
        
        private double angleField;
        
        private double inclinationField;
        
        public JackRafterCutType() {
            this.startXField = 0D;
            this.startYField = 0D;
            this.startDepthField = 0D;
            this.angleField = 90D;
            this.inclinationField = 90D;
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
        
        public double Inclination {
            get {
                return this.inclinationField;
            }
            set {
                this.inclinationField = value;
            }
        }
    }
}
