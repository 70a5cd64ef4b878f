namespace BTLxXml_11 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class TriangleCutType : ProcessingType {
        
        private double _startXField;
        
        private double _startYField;
        
        private double _startDepthField;
        
        private double _normal1XField;
        
        private double _normal1YField;
        
        private double _normal1ZField;
        
        private double _normal2XField;
        
        private double _normal2YField;
        
        private double _normal2ZField;
        
        public TriangleCutType() {
            this._startXField = 0D;
            this._startYField = 60D;
            this._startDepthField = 60D;
            this._normal1XField = 1D;
            this._normal1YField = 0D;
            this._normal1ZField = 0D;
            this._normal2XField = 1D;
            this._normal2YField = 0D;
            this._normal2ZField = 0D;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startXField;
            }
            set {
                this._startXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(60D)]
        public double StartY {
            get {
                return this._startYField;
            }
            set {
                this._startYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(60D)]
        public double StartDepth {
            get {
                return this._startDepthField;
            }
            set {
                this._startDepthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(1D)]
        public double Normal1X {
            get {
                return this._normal1XField;
            }
            set {
                this._normal1XField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Normal1Y {
            get {
                return this._normal1YField;
            }
            set {
                this._normal1YField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Normal1Z {
            get {
                return this._normal1ZField;
            }
            set {
                this._normal1ZField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(1D)]
        public double Normal2X {
            get {
                return this._normal2XField;
            }
            set {
                this._normal2XField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Normal2Y {
            get {
                return this._normal2YField;
            }
            set {
                this._normal2YField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Normal2Z {
            get {
                return this._normal2ZField;
            }
            set {
                this._normal2ZField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class SphereType : ProcessingType {
        
        private OrientationType _orientationField;
        
        private double _startXField;
        
        private double _startYField;
        
        private double _startDepthField;
        
        private double _lengthField;
        
        private double _radiusField;
        
        private double _startOffsetField;
        
        public SphereType() {
            this._startXField = 0D;
            this._startYField = 60D;
            this._startDepthField = 60D;
            this._lengthField = 50D;
            this._radiusField = 50D;
            this._startOffsetField = 0D;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public OrientationType Orientation {
            get {
                return this._orientationField;
            }
            set {
                this._orientationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startXField;
            }
            set {
                this._startXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(60D)]
        public double StartY {
            get {
                return this._startYField;
            }
            set {
                this._startYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(60D)]
        public double StartDepth {
            get {
                return this._startDepthField;
            }
            set {
                this._startDepthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Length {
            get {
                return this._lengthField;
            }
            set {
                this._lengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Radius {
            get {
                return this._radiusField;
            }
            set {
                this._radiusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartOffset {
            get {
                return this._startOffsetField;
            }
            set {
                this._startOffsetField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class ProfileHeadType : ProcessingType {
        
        private OrientationType _orientationField;
        
        private double _startXField;
        
        private ProfileHeadTypeArc1 _arc1Field;
        
        private ProfileArcType _arc2Field;
        
        private double _lapLengthField;
        
        private double _lapHeightField;
        
        public ProfileHeadType() {
            this._arc2Field = new ProfileArcType();
            this._arc1Field = new ProfileHeadTypeArc1();
            this._startXField = 0D;
            this._lapLengthField = 10D;
            this._lapHeightField = 10D;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public OrientationType Orientation {
            get {
                return this._orientationField;
            }
            set {
                this._orientationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startXField;
            }
            set {
                this._startXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public ProfileHeadTypeArc1 Arc1 {
            get {
                return this._arc1Field;
            }
            set {
                this._arc1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public ProfileArcType Arc2 {
            get {
                return this._arc2Field;
            }
            set {
                this._arc2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double LapLength {
            get {
                return this._lapLengthField;
            }
            set {
                this._lapLengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double LapHeight {
            get {
                return this._lapHeightField;
            }
            set {
                this._lapHeightField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public class ProfileHeadTypeArc1 : ProfileArcType {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class ProfileArcType {
        
        private object _itemField;
        
        private ArcShapeType _arcShapeField;
        
        private double _lapLengthField;
        
        private double _lapHeightField;
        
        private double _displacementField;
        
        public ProfileArcType() {
            this._arcShapeField = ArcShapeType.convex;
            this._lapLengthField = 10D;
            this._lapHeightField = 10D;
            this._displacementField = 10D;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("QuarterArc", typeof(ProfileArcTypeQuarterArc), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Segment", typeof(ProfileArcTypeSegment), Order=0)]
        public object Item {
            get {
                return this._itemField;
            }
            set {
                this._itemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ArcShapeType.convex)]
        public ArcShapeType ArcShape {
            get {
                return this._arcShapeField;
            }
            set {
                this._arcShapeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double LapLength {
            get {
                return this._lapLengthField;
            }
            set {
                this._lapLengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double LapHeight {
            get {
                return this._lapHeightField;
            }
            set {
                this._lapHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double Displacement {
            get {
                return this._displacementField;
            }
            set {
                this._displacementField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public class ProfileArcTypeQuarterArc {
        
        private double _radiusField;
        
        public ProfileArcTypeQuarterArc() {
            this._radiusField = 50D;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Radius {
            get {
                return this._radiusField;
            }
            set {
                this._radiusField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public class ProfileArcTypeSegment {
        
        private double _lengthField;
        
        private double _heightField;
        
        private double _camberField;
        
        public ProfileArcTypeSegment() {
            this._lengthField = 50D;
            this._heightField = 50D;
            this._camberField = 50D;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Length {
            get {
                return this._lengthField;
            }
            set {
                this._lengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Height {
            get {
                return this._heightField;
            }
            set {
                this._heightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Camber {
            get {
                return this._camberField;
            }
            set {
                this._camberField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class RoundArchType : ProcessingType {
        
        private double _startXField;
        
        private double _lengthField;
        
        private double _camberField;
        
        private ArcShapeType _arcShapeField;
        
        private PremillType _premillField;
        
        public RoundArchType() {
            this._startXField = 0D;
            this._lengthField = 500D;
            this._camberField = 30D;
            this._arcShapeField = ArcShapeType.concave;
            this._premillField = PremillType.angular;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startXField;
            }
            set {
                this._startXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(500D)]
        public double Length {
            get {
                return this._lengthField;
            }
            set {
                this._lengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(30D)]
        public double Camber {
            get {
                return this._camberField;
            }
            set {
                this._camberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(ArcShapeType.concave)]
        public ArcShapeType ArcShape {
            get {
                return this._arcShapeField;
            }
            set {
                this._arcShapeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(PremillType.angular)]
        public PremillType Premill {
            get {
                return this._premillField;
            }
            set {
                this._premillField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class ProfileCamberedType : ProcessingType {
        
        private OrientationType _orientationField;
        
        private double _startXField;
        
        private double _lengthField;
        
        private double _startDepthField;
        
        private double _maxDepthField;
        
        private double _minDepthField;
        
        private double _endDepthField;
        
        private PremillType _premillField;
        
        public ProfileCamberedType() {
            this._startXField = 0D;
            this._lengthField = 0D;
            this._startDepthField = 40D;
            this._maxDepthField = 60D;
            this._minDepthField = 10D;
            this._endDepthField = 40D;
            this._premillField = PremillType.angular;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public OrientationType Orientation {
            get {
                return this._orientationField;
            }
            set {
                this._orientationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startXField;
            }
            set {
                this._startXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Length {
            get {
                return this._lengthField;
            }
            set {
                this._lengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double StartDepth {
            get {
                return this._startDepthField;
            }
            set {
                this._startDepthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(60D)]
        public double MaxDepth {
            get {
                return this._maxDepthField;
            }
            set {
                this._maxDepthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double MinDepth {
            get {
                return this._minDepthField;
            }
            set {
                this._minDepthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double EndDepth {
            get {
                return this._endDepthField;
            }
            set {
                this._endDepthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(PremillType.angular)]
        public PremillType Premill {
            get {
                return this._premillField;
            }
            set {
                this._premillField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class ProfileFrontType : ProcessingType {
        
        private OrientationType _orientationField;
        
        private double _startXField;
        
        private ArcShapeType _arcShapeField;
        
        private double _depthField;
        
        private double _startRotationField;
        
        private double _rotation1Field;
        
        private double _radius1Field;
        
        private double _rotation2Field;
        
        private double _radius2Field;
        
        public ProfileFrontType() {
            this._startXField = 0D;
            this._arcShapeField = ArcShapeType.convex;
            this._depthField = 0D;
            this._startRotationField = 0D;
            this._rotation1Field = 90D;
            this._radius1Field = 250D;
            this._rotation2Field = 90D;
            this._radius2Field = 250D;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public OrientationType Orientation {
            get {
                return this._orientationField;
            }
            set {
                this._orientationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startXField;
            }
            set {
                this._startXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(ArcShapeType.convex)]
        public ArcShapeType ArcShape {
            get {
                return this._arcShapeField;
            }
            set {
                this._arcShapeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Depth {
            get {
                return this._depthField;
            }
            set {
                this._depthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartRotation {
            get {
                return this._startRotationField;
            }
            set {
                this._startRotationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Rotation1 {
            get {
                return this._rotation1Field;
            }
            set {
                this._rotation1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(250D)]
        public double Radius1 {
            get {
                return this._radius1Field;
            }
            set {
                this._radius1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Rotation2 {
            get {
                return this._rotation2Field;
            }
            set {
                this._rotation2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(250D)]
        public double Radius2 {
            get {
                return this._radius2Field;
            }
            set {
                this._radius2Field = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class StepJointNotchType : ProcessingType {
        
        private OrientationType _orientationField;
        
        private double _startXField;
        
        private double _startYField;
        
        private double _strutInclinationField;
        
        private BooleanType _notchLimitedField;
        
        private double _notchWidthField;
        
        private double _stepDepthField;
        
        private double _heelDepthField;
        
        private double _strutHeightField;
        
        private StepShapeType _stepShapeField;
        
        private BooleanType _mortiseField;
        
        private double _mortiseWidthField;
        
        private double _mortiseHeightField;
        
        public StepJointNotchType() {
            this._startXField = 0D;
            this._startYField = 0D;
            this._notchLimitedField = BooleanType.no;
            this._notchWidthField = 20D;
            this._stepDepthField = 20D;
            this._heelDepthField = 20D;
            this._strutHeightField = 200D;
            this._stepShapeField = StepShapeType.@double;
            this._mortiseField = BooleanType.no;
            this._mortiseWidthField = 40D;
            this._mortiseHeightField = 40D;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public OrientationType Orientation {
            get {
                return this._orientationField;
            }
            set {
                this._orientationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startXField;
            }
            set {
                this._startXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartY {
            get {
                return this._startYField;
            }
            set {
                this._startYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public double StrutInclination {
            get {
                return this._strutInclinationField;
            }
            set {
                this._strutInclinationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType NotchLimited {
            get {
                return this._notchLimitedField;
            }
            set {
                this._notchLimitedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double NotchWidth {
            get {
                return this._notchWidthField;
            }
            set {
                this._notchWidthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double StepDepth {
            get {
                return this._stepDepthField;
            }
            set {
                this._stepDepthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double HeelDepth {
            get {
                return this._heelDepthField;
            }
            set {
                this._heelDepthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(200D)]
        public double StrutHeight {
            get {
                return this._strutHeightField;
            }
            set {
                this._strutHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        [System.ComponentModel.DefaultValueAttribute(StepShapeType.@double)]
        public StepShapeType StepShape {
            get {
                return this._stepShapeField;
            }
            set {
                this._stepShapeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType Mortise {
            get {
                return this._mortiseField;
            }
            set {
                this._mortiseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double MortiseWidth {
            get {
                return this._mortiseWidthField;
            }
            set {
                this._mortiseWidthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double MortiseHeight {
            get {
                return this._mortiseHeightField;
            }
            set {
                this._mortiseHeightField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class StepJointType : ProcessingType {
        
        private OrientationType _orientationField;
        
        private double _startXField;
        
        private double _strutInclinationField;
        
        private double _stepDepthField;
        
        private double _heelDepthField;
        
        private StepShapeType _stepShapeField;
        
        private BooleanType _tenonField;
        
        private double _tenonWidthField;
        
        private double _tenonHeightField;
        
        public StepJointType() {
            this._startXField = 0D;
            this._stepDepthField = 20D;
            this._heelDepthField = 20D;
            this._stepShapeField = StepShapeType.@double;
            this._tenonField = BooleanType.no;
            this._tenonWidthField = 40D;
            this._tenonHeightField = 40D;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public OrientationType Orientation {
            get {
                return this._orientationField;
            }
            set {
                this._orientationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startXField;
            }
            set {
                this._startXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public double StrutInclination {
            get {
                return this._strutInclinationField;
            }
            set {
                this._strutInclinationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double StepDepth {
            get {
                return this._stepDepthField;
            }
            set {
                this._stepDepthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double HeelDepth {
            get {
                return this._heelDepthField;
            }
            set {
                this._heelDepthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(StepShapeType.@double)]
        public StepShapeType StepShape {
            get {
                return this._stepShapeField;
            }
            set {
                this._stepShapeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType Tenon {
            get {
                return this._tenonField;
            }
            set {
                this._tenonField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double TenonWidth {
            get {
                return this._tenonWidthField;
            }
            set {
                this._tenonWidthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double TenonHeight {
            get {
                return this._tenonHeightField;
            }
            set {
                this._tenonHeightField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class ScarfJointType : ProcessingType {
        
        private OrientationType _orientationField;
        
        private double _startXField;
        
        private double _inclinationField;
        
        private double _lapLengthField;
        
        private double _lapDepthField;
        
        private double _lengthField;
        
        private double _depthOppSideField;
        
        private ScarfShapeType _scarfShapeField;
        
        private sbyte _numDrillHoleField;
        
        private double _drillHoleDiam1Field;
        
        private double _drillHoleDiam2Field;
        
        public ScarfJointType() {
            this._startXField = 0D;
            this._lapLengthField = 100D;
            this._lapDepthField = 20D;
            this._lengthField = 200D;
            this._depthOppSideField = 20D;
            this._scarfShapeField = ScarfShapeType.refside;
            this._numDrillHoleField = ((sbyte)(0));
            this._drillHoleDiam1Field = 20D;
            this._drillHoleDiam2Field = 20D;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public OrientationType Orientation {
            get {
                return this._orientationField;
            }
            set {
                this._orientationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startXField;
            }
            set {
                this._startXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public double Inclination {
            get {
                return this._inclinationField;
            }
            set {
                this._inclinationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(100D)]
        public double LapLength {
            get {
                return this._lapLengthField;
            }
            set {
                this._lapLengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double LapDepth {
            get {
                return this._lapDepthField;
            }
            set {
                this._lapDepthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(200D)]
        public double Length {
            get {
                return this._lengthField;
            }
            set {
                this._lengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DepthOppSide {
            get {
                return this._depthOppSideField;
            }
            set {
                this._depthOppSideField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(ScarfShapeType.refside)]
        public ScarfShapeType ScarfShape {
            get {
                return this._scarfShapeField;
            }
            set {
                this._scarfShapeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(typeof(sbyte), "0")]
        public sbyte NumDrillHole {
            get {
                return this._numDrillHoleField;
            }
            set {
                this._numDrillHoleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DrillHoleDiam1 {
            get {
                return this._drillHoleDiam1Field;
            }
            set {
                this._drillHoleDiam1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DrillHoleDiam2 {
            get {
                return this._drillHoleDiam2Field;
            }
            set {
                this._drillHoleDiam2Field = value;
            }
        }
    }
}
