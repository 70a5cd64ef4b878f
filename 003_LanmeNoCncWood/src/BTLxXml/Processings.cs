namespace BTLxXml {
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MarkingType : ProcessingType {
        
        private double startXField;
        
        private double startYField;
        
        private double angleField;
        
        private BooleanType lengthLimitedField;
        
        private double lengthField;
        
        private double widthField;
        
        private double interiorAngleField;
        
        private MarkingStyleType styleField;
        
        public MarkingType() {
            this.startXField = 0D;
            this.startYField = 0D;
            this.angleField = 0D;
            this.lengthLimitedField = BooleanType.no;
            this.lengthField = 20D;
            this.widthField = 100D;
            this.interiorAngleField = 90D;
            this.styleField = MarkingStyleType.single;
        }

        /// <summary>
        /// we need a reference to the geometry of the machining.
        /// </summary>
        [XmlIgnore]
        public LanmeNo.GeometryAnalyzer.Models.MarkingInfo MarkingInfo { get; set; }
        /// <remarks/>
        [System.ComponentModel.DefaultValue(0)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }

        [XmlIgnore]
        public double StartXLast { get; set; }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(0)]
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(0)]
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(BooleanType.no)]
        public BooleanType LengthLimited {
            get {
                return this.lengthLimitedField;
            }
            set {
                this.lengthLimitedField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(20)]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(100)]
        public double Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(90)]
        public double InteriorAngle {
            get {
                return this.interiorAngleField;
            }
            set {
                this.interiorAngleField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(MarkingStyleType.single)]
        public MarkingStyleType Style {
            get {
                return this.styleField;
            }
            set {
                this.styleField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DovetailMortiseType : ProcessingType {
        
        private double startXField;
        
        private double startYField;
        
        private double startDepthField;
        
        private double angleField;
        
        private double inclinationField;
        
        private double slopeField;
        
        private LimitationTopType limitationTopField;
        
        private BooleanType lengthLimitedBottomField;
        
        private double lengthField;
        
        private double widthField;
        
        private double depthField;
        
        private double coneAngleField;
        
        private bool coneAngleFieldSpecified;
        
        private BooleanType useFlankAngleField;
        
        private double flankAngleField;
        
        private TenonShapeType shapeField;
        
        private double shapeRadiusField;
        
        public DovetailMortiseType() {
            this.startXField = 0D;
            this.startYField = 50D;
            this.startDepthField = 0D;
            this.angleField = 0D;
            this.inclinationField = 90D;
            this.slopeField = 90D;
            this.limitationTopField = LimitationTopType.limited;
            this.lengthLimitedBottomField = BooleanType.yes;
            this.lengthField = 80D;
            this.widthField = 40D;
            this.depthField = 28D;
            this.useFlankAngleField = BooleanType.no;
            this.flankAngleField = 15D;
            this.shapeField = TenonShapeType.automatic;
            this.shapeRadiusField = 20D;
        }

        /// <remarks/>
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        /// <remarks/>
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        /// <remarks/>
        public double StartDepth {
            get {
                return this.startDepthField;
            }
            set {
                this.startDepthField = value;
            }
        }

        /// <summary>
        /// 在线端的加工余量
        /// </summary>
        [XmlIgnore]
        public double StartOffset { get; set; }
        /// <summary>
        /// 尾部的加工余量
        /// </summary>
        [XmlIgnore]
        public double EndOffset { get; set; }

        /// <remarks/>
        [System.ComponentModel.DefaultValue(0)]
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        /// <remarks/>
        public double Inclination {
            get {
                return this.inclinationField;
            }
            set {
                this.inclinationField = value;
            }
        }
        
        /// <remarks/>
        public double Slope {
            get {
                return this.slopeField;
            }
            set {
                this.slopeField = value;
            }
        }
        
        /// <remarks/>
        public LimitationTopType LimitationTop {
            get {
                return this.limitationTopField;
            }
            set {
                this.limitationTopField = value;
            }
        }
        
        /// <remarks/>
        public BooleanType LengthLimitedBottom {
            get {
                return this.lengthLimitedBottomField;
            }
            set {
                this.lengthLimitedBottomField = value;
            }
        }
        
        /// <remarks/>
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        public double Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        /// <remarks/>
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        /// <remarks/>
        public double ConeAngle {
            get {
                return this.coneAngleField;
            }
            set {
                this.coneAngleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConeAngleSpecified {
            get {
                return this.coneAngleFieldSpecified;
            }
            set {
                this.coneAngleFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(BooleanType.no)]
        public BooleanType UseFlankAngle {
            get {
                return this.useFlankAngleField;
            }
            set {
                this.useFlankAngleField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(15)]
        public double FlankAngle {
            get {
                return this.flankAngleField;
            }
            set {
                this.flankAngleField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(TenonShapeType.automatic)]
        public TenonShapeType Shape {
            get {
                return this.shapeField;
            }
            set {
                this.shapeField = value;
            }
        }
        
        /// <remarks/>
        public double ShapeRadius {
            get {
                return this.shapeRadiusField;
            }
            set {
                this.shapeRadiusField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HouseMortiseType))]
    public class MortiseType : ProcessingType {
        
        private double startXField;
        
        private double startYField;
        
        private double startDepthField;
        
        private double angleField;
        
        private double inclinationField;
        
        private double slopeField;
        
        private BooleanType lengthLimitedTopField;
        
        private BooleanType lengthLimitedBottomField;
        
        private double lengthField;
        
        private double widthField;
        
        private double depthField;
        
        private TenonShapeType shapeField;
        
        private double shapeRadiusField;
        
        public MortiseType() {
            this.startXField = 0D;
            this.startYField = 50D;
            this.startDepthField = 0D;
            this.angleField = 0D;
            this.inclinationField = 90D;
            this.slopeField = 90D;
            this.lengthLimitedTopField = BooleanType.yes;
            this.lengthLimitedBottomField = BooleanType.yes;
            this.lengthField = 80D;
            this.widthField = 40D;
            this.depthField = 40D;
            this.shapeField = TenonShapeType.automatic;
            this.shapeRadiusField = 20D;
        }

        /// <remarks/>
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        /// <remarks/>
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        /// <remarks/>
        public double StartDepth {
            get {
                return this.startDepthField;
            }
            set {
                this.startDepthField = value;
            }
        }
        
        /// <remarks/>
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        /// <remarks/>
        public double Inclination {
            get {
                return this.inclinationField;
            }
            set {
                this.inclinationField = value;
            }
        }
        
        /// <remarks/>
        public double Slope {
            get {
                return this.slopeField;
            }
            set {
                this.slopeField = value;
            }
        }
        
        /// <remarks/>
        public BooleanType LengthLimitedTop {
            get {
                return this.lengthLimitedTopField;
            }
            set {
                this.lengthLimitedTopField = value;
            }
        }
        
        /// <remarks/>
        public BooleanType LengthLimitedBottom {
            get {
                return this.lengthLimitedBottomField;
            }
            set {
                this.lengthLimitedBottomField = value;
            }
        }
        
        /// <remarks/>
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        public double Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        /// <remarks/>
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        /// <remarks/>
        public TenonShapeType Shape {
            get {
                return this.shapeField;
            }
            set {
                this.shapeField = value;
            }
        }
        
        /// <remarks/>
        public double ShapeRadius {
            get {
                return this.shapeRadiusField;
            }
            set {
                this.shapeRadiusField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HouseMortiseType : MortiseType {
        
        private ProcessingType itemField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DovetailMortise", typeof(DovetailMortiseType))]
        [System.Xml.Serialization.XmlElementAttribute("Mortise", typeof(MortiseType))]
        public ProcessingType Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DovetailTenonType : ProcessingType {
        
        private OrientationType orientationField;

        private double startXField;
        
        private double startYField;
        
        private double startDepthField;
        
        private double angleField;
        
        private double inclinationField;
        
        private double rotationField;
        
        private BooleanType lengthLimitedTopField;
        
        private BooleanType lengthLimitedBottomField;
        
        private double lengthField;
        
        private double widthField;
        
        private double heightField;
        
        private double coneAngleField;
        
        private bool coneAngleFieldSpecified;
        
        private BooleanType useFlankAngleField;
        
        private double flankAngleField;
        
        private TenonShapeType shapeField;
        
        private double shapeRadiusField;
        
        public DovetailTenonType() {
            this.startXField = 0D;
            this.startYField = 50D;
            this.startDepthField = 50D;
            this.angleField = 90D;
            this.inclinationField = 90D;
            this.rotationField = 90D;
            this.lengthLimitedTopField = BooleanType.yes;
            this.lengthLimitedBottomField = BooleanType.yes;
            this.lengthField = 80D;
            this.widthField = 40D;
            this.heightField = 28D;
            this.useFlankAngleField = BooleanType.no;
            this.flankAngleField = 15D;
            this.shapeField = TenonShapeType.automatic;
            this.shapeRadiusField = 20D;
        }

        /// <remarks/>
        public OrientationType Orientation {
            get {
                return this.orientationField;
            }
            set {
                this.orientationField = value;
            }
        }

        /// <remarks/>
        [System.ComponentModel.DefaultValue(0)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(50)]
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(50)]
        public double StartDepth {
            get {
                return this.startDepthField;
            }
            set {
                this.startDepthField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(90)]
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(90)]
        public double Inclination {
            get {
                return this.inclinationField;
            }
            set {
                this.inclinationField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(90)]
        public double Rotation {
            get {
                return this.rotationField;
            }
            set {
                this.rotationField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(BooleanType.yes)]
        public BooleanType LengthLimitedTop {
            get {
                return this.lengthLimitedTopField;
            }
            set {
                this.lengthLimitedTopField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(BooleanType.yes)]
        public BooleanType LengthLimitedBottom {
            get {
                return this.lengthLimitedBottomField;
            }
            set {
                this.lengthLimitedBottomField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(80)]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(40)]
        public double Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(28)]
        public double Height {
            get {
                return this.heightField;
            }
            set {
                this.heightField = value;
            }
        }
        
        /// <remarks/>
        public double ConeAngle {
            get {
                return this.coneAngleField;
            }
            set {
                this.coneAngleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConeAngleSpecified {
            get {
                return this.coneAngleFieldSpecified;
            }
            set {
                this.coneAngleFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(BooleanType.no)]
        public BooleanType UseFlankAngle {
            get {
                return this.useFlankAngleField;
            }
            set {
                this.useFlankAngleField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(15)]
        public double FlankAngle {
            get {
                return this.flankAngleField;
            }
            set {
                this.flankAngleField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(TenonShapeType.automatic)]
        public TenonShapeType Shape {
            get {
                return this.shapeField;
            }
            set {
                this.shapeField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(20)]
        public double ShapeRadius {
            get {
                return this.shapeRadiusField;
            }
            set {
                this.shapeRadiusField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HouseType))]
    public class TenonType : ProcessingType {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double startYField;
        
        private double startDepthField;
        
        private double angleField;
        
        private double inclinationField;
        
        private double rotationField;
        
        private BooleanType lengthLimitedTopField;
        
        private BooleanType lengthLimitedBottomField;
        
        private double lengthField;
        
        private double widthField;
        
        private double heightField;
        
        private TenonShapeType shapeField;
        
        private double shapeRadiusField;
        
        private BooleanType chamferField;
        
        public TenonType() {
            this.startXField = 0D;
            this.startYField = 50D;
            this.startDepthField = 50D;
            this.angleField = 90D;
            this.inclinationField = 90D;
            this.rotationField = 90D;
            this.lengthLimitedTopField = BooleanType.yes;
            this.lengthLimitedBottomField = BooleanType.yes;
            this.lengthField = 80D;
            this.widthField = 40D;
            this.heightField = 40D;
            this.shapeField = TenonShapeType.automatic;
            this.shapeRadiusField = 20D;
            this.chamferField = BooleanType.no;
        }
        
        /// <remarks/>
        public OrientationType Orientation {
            get {
                return this.orientationField;
            }
            set {
                this.orientationField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(0)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(50)]
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(50)]
        public double StartDepth {
            get {
                return this.startDepthField;
            }
            set {
                this.startDepthField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(90)]
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(90)]
        public double Inclination {
            get {
                return this.inclinationField;
            }
            set {
                this.inclinationField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(90)]
        public double Rotation {
            get {
                return this.rotationField;
            }
            set {
                this.rotationField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(BooleanType.yes)]
        public BooleanType LengthLimitedTop {
            get {
                return this.lengthLimitedTopField;
            }
            set {
                this.lengthLimitedTopField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(BooleanType.yes)]
        public BooleanType LengthLimitedBottom {
            get {
                return this.lengthLimitedBottomField;
            }
            set {
                this.lengthLimitedBottomField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(80)]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(40)]
        public double Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(40)]
        public double Height {
            get {
                return this.heightField;
            }
            set {
                this.heightField = value;
            }
        }
        
        /// <remarks/>
        public TenonShapeType Shape {
            get {
                return this.shapeField;
            }
            set {
                this.shapeField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(20)]
        public double ShapeRadius {
            get {
                return this.shapeRadiusField;
            }
            set {
                this.shapeRadiusField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(BooleanType.no)]
        public BooleanType Chamfer {
            get {
                return this.chamferField;
            }
            set {
                this.chamferField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HouseType : TenonType {
        
        private ProcessingType itemField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DovetailTenon", typeof(DovetailTenonType))]
        [System.Xml.Serialization.XmlElementAttribute("Tenon", typeof(TenonType))]
        public ProcessingType Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DrillingType : ProcessingType {
        
        private double startXField;
        
        private double startYField;
        
        private double angleField;
        
        private double inclinationField;
        
        private BooleanType depthLimitedField;
        
        private double depthField;
        
        private double diameterField;
        
        public DrillingType() {
            this.startXField = 0D;
            this.startYField = 0D;
            this.angleField = 0D;
            this.inclinationField = 90D;
            this.depthLimitedField = BooleanType.no;
            this.depthField = 50D;
            this.diameterField = 20D;
        }
        
        /// <remarks/>
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        /// <remarks/>
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }

        /// <summary>
        /// 完整加工到四个面时，要计算一个X方向的值。
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public double StartYOp { get; set; } 
        
        /// <remarks/>
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        /// <remarks/>
        public double Inclination {
            get {
                return this.inclinationField;
            }
            set {
                this.inclinationField = value;
            }
        }
        
        /// <remarks/>
        public BooleanType DepthLimited {
            get {
                return this.depthLimitedField;
            }
            set {
                this.depthLimitedField = value;
            }
        }
        
        /// <remarks/>
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        /// <remarks/>
        public double Diameter {
            get {
                return this.diameterField;
            }
            set {
                this.diameterField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PocketType : ProcessingType {
        
        private double startXField;
        
        private double startYField;
        
        private double startDepthField;
        
        private double angleField;
        
        private double inclinationField;
        
        private double slopeField;
        
        private double lengthField;
        
        private double widthField;
        
        private double internalAngleField;
        
        private double tiltRefSideField;
        
        private double tiltEndSideField;
        
        private double tiltOppSideField;
        
        private double tiltStartSideField;

        private MachiningLimitType machiningLimitsField;
        
        public PocketType() {
            this.startXField = 0D;
            this.startYField = 0D;
            this.startDepthField = 0D;
            this.angleField = 0D;
            this.inclinationField = 0D;
            this.slopeField = 0D;
            this.lengthField = 200D;
            this.widthField = 50D;
            this.internalAngleField = 90D;
            this.tiltRefSideField = 0D;
            this.tiltEndSideField = 0D;
            this.tiltOppSideField = 0D;
            this.tiltStartSideField = 0D;
        }
        
        /// <remarks/>
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        /// <remarks/>
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        /// <remarks/>
        public double StartDepth {
            get {
                return this.startDepthField;
            }
            set {
                this.startDepthField = value;
            }
        }
        
        /// <remarks/>
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        /// <remarks/>
        public double Inclination {
            get {
                return this.inclinationField;
            }
            set {
                this.inclinationField = value;
            }
        }
        
        /// <remarks/>
        public double Slope {
            get {
                return this.slopeField;
            }
            set {
                this.slopeField = value;
            }
        }
        
        /// <remarks/>
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        public double Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        /// <remarks/>
        public double InternalAngle {
            get {
                return this.internalAngleField;
            }
            set {
                this.internalAngleField = value;
            }
        }
        
        /// <remarks/>
        public double TiltRefSide {
            get {
                return this.tiltRefSideField;
            }
            set {
                this.tiltRefSideField = value;
            }
        }
        
        /// <remarks/>
        public double TiltEndSide {
            get {
                return this.tiltEndSideField;
            }
            set {
                this.tiltEndSideField = value;
            }
        }
        
        /// <remarks/>
        public double TiltOppSide {
            get {
                return this.tiltOppSideField;
            }
            set {
                this.tiltOppSideField = value;
            }
        }
        
        /// <remarks/>
        public double TiltStartSide {
            get {
                return this.tiltStartSideField;
            }
            set {
                this.tiltStartSideField = value;
            }
        }
        
        /// <remarks/>
        public MachiningLimitType MachiningLimits {
            get {
                return this.machiningLimitsField;
            }
            set {
                this.machiningLimitsField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MachiningLimitType {
        
        private BooleanType faceLimitedStartField;
        
        private BooleanType faceLimitedEndField;
        
        private BooleanType faceLimitedFrontField;
        
        private BooleanType faceLimitedBackField;
        
        private BooleanType faceLimitedTopField;
        
        private BooleanType faceLimitedBottomField;
        
        public MachiningLimitType() {
            this.faceLimitedStartField = BooleanType.yes;
            this.faceLimitedEndField = BooleanType.yes;
            this.faceLimitedFrontField = BooleanType.yes;
            this.faceLimitedBackField = BooleanType.yes;
            this.faceLimitedTopField = BooleanType.no;
            this.faceLimitedBottomField = BooleanType.yes;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValue(BooleanType.yes)]
        public BooleanType FaceLimitedStart {
            get {
                return this.faceLimitedStartField;
            }
            set {
                this.faceLimitedStartField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValue(BooleanType.yes)]
        public BooleanType FaceLimitedEnd {
            get {
                return this.faceLimitedEndField;
            }
            set {
                this.faceLimitedEndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValue(BooleanType.yes)]
        public BooleanType FaceLimitedFront {
            get {
                return this.faceLimitedFrontField;
            }
            set {
                this.faceLimitedFrontField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValue(BooleanType.yes)]
        public BooleanType FaceLimitedBack {
            get {
                return this.faceLimitedBackField;
            }
            set {
                this.faceLimitedBackField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValue(BooleanType.no)]
        public BooleanType FaceLimitedTop {
            get {
                return this.faceLimitedTopField;
            }
            set {
                this.faceLimitedTopField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValue(BooleanType.yes)]
        public BooleanType FaceLimitedBottom {
            get {
                return this.faceLimitedBottomField;
            }
            set {
                this.faceLimitedBottomField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LogHouseFrontType : ProcessingType {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double startDepthField;
        
        private double angleField;
        
        private double lengthField;
        
        private double depthRefEdgeField;
        
        private double depthOppEdgeField;
        
        private BooleanType refSideOnlyField;
        
        public LogHouseFrontType() {
            this.startXField = 0D;
            this.startDepthField = 20D;
            this.angleField = 90D;
            this.lengthField = 120D;
            this.depthRefEdgeField = 20D;
            this.depthOppEdgeField = 20D;
            this.refSideOnlyField = BooleanType.no;
        }
        
        /// <remarks/>
        public OrientationType Orientation {
            get {
                return this.orientationField;
            }
            set {
                this.orientationField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(0)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(20)]
        public double StartDepth {
            get {
                return this.startDepthField;
            }
            set {
                this.startDepthField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(90)]
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(120)]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(20)]
        public double DepthRefEdge {
            get {
                return this.depthRefEdgeField;
            }
            set {
                this.depthRefEdgeField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(20)]
        public double DepthOppEdge {
            get {
                return this.depthOppEdgeField;
            }
            set {
                this.depthOppEdgeField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValue(BooleanType.no)]
        public BooleanType RefSideOnly {
            get {
                return this.refSideOnlyField;
            }
            set {
                this.refSideOnlyField = value;
            }
        }
    }
}
