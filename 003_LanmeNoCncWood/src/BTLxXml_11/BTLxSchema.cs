namespace BTLxXml_11 {
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
  public partial class SimpleScarfType : ProcessingType {
    
    private OrientationType _orientation;
    
    private double _startX;
    
    private double _length;
    
    private double _depthRefSide;
    
    private double _depthOppSide;
    
    private sbyte _numDrillHole;
    
    private double _drillHoleDiam1;
    
    private double _drillHoleDiam2;

    public SimpleScarfType() {
			_startX = 0;
            _length = 200;
            _depthRefSide = 20;
            _depthOppSide = 20;
            _numDrillHole = 0;
            _drillHoleDiam1 = 20;
            _drillHoleDiam2 = 20;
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
    [System.ComponentModel.DefaultValueAttribute(200D)]
    public double Length {
      get {
        return this._length;
      }
      set {
        this._length = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=3)]
    [System.ComponentModel.DefaultValueAttribute(20D)]
    public double DepthRefSide {
      get {
        return this._depthRefSide;
      }
      set {
        this._depthRefSide = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=4)]
    [System.ComponentModel.DefaultValueAttribute(20D)]
    public double DepthOppSide {
      get {
        return this._depthOppSide;
      }
      set {
        this._depthOppSide = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=5)]
    [System.ComponentModel.DefaultValueAttribute(typeof(sbyte), "0")]
    public sbyte NumDrillHole {
      get {
        return this._numDrillHole;
      }
      set {
        this._numDrillHole = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=6)]
    [System.ComponentModel.DefaultValueAttribute(20D)]
    public double DrillHoleDiam1 {
      get {
        return this._drillHoleDiam1;
      }
      set {
        this._drillHoleDiam1 = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=7)]
    [System.ComponentModel.DefaultValueAttribute(20D)]
    public double DrillHoleDiam2 {
      get {
        return this._drillHoleDiam2;
      }
      set {
        this._drillHoleDiam2 = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
  public partial class TextType : ProcessingType {
    
    private double _startX;
    
    private double _startY;
    
    private double _angle;
    
    private AlignmentVerticalType _alignmentVertical;
    
    private AlignmentHorizontalType _alignmentHorizontal;
    
    private AlignmentHorizontalType _alignmentMultiline;
    
    private BooleanType _stackedMarking;
    
    private BooleanType _textHeightAuto;
    
    private double _textHeight;
    
    private System.Collections.Generic.List<string> _text;
    
    public TextType() {
      _text = new System.Collections.Generic.List<string>();
			_startX = 0;
            _startY = 0;
            _angle = 0;
            _alignmentVertical = AlignmentVerticalType.bottom;
            _alignmentHorizontal = AlignmentHorizontalType.left;
            _alignmentMultiline = AlignmentHorizontalType.left;
            _stackedMarking = BooleanType.no;
            _textHeightAuto = BooleanType.yes;
            _textHeight = 20;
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
    public double Angle {
      get {
        return this._angle;
      }
      set {
        this._angle = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=3)]
    [System.ComponentModel.DefaultValueAttribute(AlignmentVerticalType.bottom)]
    public AlignmentVerticalType AlignmentVertical {
      get {
        return this._alignmentVertical;
      }
      set {
        this._alignmentVertical = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=4)]
    [System.ComponentModel.DefaultValueAttribute(AlignmentHorizontalType.left)]
    public AlignmentHorizontalType AlignmentHorizontal {
      get {
        return this._alignmentHorizontal;
      }
      set {
        this._alignmentHorizontal = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=5)]
    [System.ComponentModel.DefaultValueAttribute(AlignmentHorizontalType.left)]
    public AlignmentHorizontalType AlignmentMultiline {
      get {
        return this._alignmentMultiline;
      }
      set {
        this._alignmentMultiline = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=6)]
    [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
    public BooleanType StackedMarking {
      get {
        return this._stackedMarking;
      }
      set {
        this._stackedMarking = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=7)]
    [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
    public BooleanType TextHeightAuto {
      get {
        return this._textHeightAuto;
      }
      set {
        this._textHeightAuto = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=8)]
    [System.ComponentModel.DefaultValueAttribute(20D)]
    public double TextHeight {
      get {
        return this._textHeight;
      }
      set {
        this._textHeight = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("Text", Order=9)]
    public System.Collections.Generic.List<string> Text {
      get {
        return this._text;
      }
      set {
        this._text = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
  public partial class MarkingType : ProcessingType {
    
    private double _startX;
    
    private double _startY;
    
    private double _angle;
    
    private BooleanType _lengthLimited;
    
    private double _length;
    
    private double _width;
    
    private double _interiorAngle;
    
    private MarkingStyleType _style;

    public MarkingType() {
			_startX = 0;
            _startY = 0;
            _angle = 0;
            _lengthLimited = BooleanType.no;
            _length = 20;
            _width = 100;
            _interiorAngle = 90;
            _style = MarkingStyleType.single;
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
    public double Angle {
      get {
        return this._angle;
      }
      set {
        this._angle = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=3)]
    [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
    public BooleanType LengthLimited {
      get {
        return this._lengthLimited;
      }
      set {
        this._lengthLimited = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=4)]
    [System.ComponentModel.DefaultValueAttribute(20D)]
    public double Length {
      get {
        return this._length;
      }
      set {
        this._length = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=5)]
    [System.ComponentModel.DefaultValueAttribute(100D)]
    public double Width {
      get {
        return this._width;
      }
      set {
        this._width = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=6)]
    [System.ComponentModel.DefaultValueAttribute(90D)]
    public double InteriorAngle {
      get {
        return this._interiorAngle;
      }
      set {
        this._interiorAngle = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=7)]
    [System.ComponentModel.DefaultValueAttribute(MarkingStyleType.single)]
    public MarkingStyleType Style {
      get {
        return this._style;
      }
      set {
        this._style = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
  public partial class DovetailMortiseType : ProcessingType {
    
    private double _startX;
    
    private double _startY;
    
    private double _startDepth;
    
    private double _angle;
    
    private double _inclination;
    
    private double _slope;
    
    private LimitationTopType _limitationTop;
    
    private BooleanType _lengthLimitedBottom;
    
    private double _length;
    
    private double _width;
    
    private double _depth;
    
    private double _coneAngle;
    
    private BooleanType _useFlankAngle;
    
    private double _flankAngle;
    
    private TenonShapeType _shape;
    
    private double _shapeRadius;

    public DovetailMortiseType() {
	       _startX = 0;
			_startY = 50;
			_startDepth = 0;
			_angle = 0;
			_inclination = 90;
			_slope = 90;
			_limitationTop = LimitationTopType.limited;
			_lengthLimitedBottom = BooleanType.yes;
			_length = 80;
			_width = 40;
			_depth = 28;
			_useFlankAngle = BooleanType.no;
			_flankAngle = 15;
			_shape = TenonShapeType.automatic;
			_shapeRadius = 20;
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
    [System.ComponentModel.DefaultValueAttribute(0D)]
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
    [System.ComponentModel.DefaultValueAttribute(90D)]
    public double Slope {
      get {
        return this._slope;
      }
      set {
        this._slope = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=6)]
    [System.ComponentModel.DefaultValueAttribute(LimitationTopType.limited)]
    public LimitationTopType LimitationTop {
      get {
        return this._limitationTop;
      }
      set {
        this._limitationTop = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=7)]
    [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
    public BooleanType LengthLimitedBottom {
      get {
        return this._lengthLimitedBottom;
      }
      set {
        this._lengthLimitedBottom = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=8)]
    [System.ComponentModel.DefaultValueAttribute(80D)]
    public double Length {
      get {
        return this._length;
      }
      set {
        this._length = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=9)]
    [System.ComponentModel.DefaultValueAttribute(40D)]
    public double Width {
      get {
        return this._width;
      }
      set {
        this._width = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=10)]
    [System.ComponentModel.DefaultValueAttribute(28D)]
    public double Depth {
      get {
        return this._depth;
      }
      set {
        this._depth = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=11)]
    public double ConeAngle {
      get {
        return this._coneAngle;
      }
      set {
        this._coneAngle = value;
      }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ConeAngleSpecified { get; set; }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=12)]
    [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
    public BooleanType UseFlankAngle {
      get {
        return this._useFlankAngle;
      }
      set {
        this._useFlankAngle = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=13)]
    [System.ComponentModel.DefaultValueAttribute(15D)]
    public double FlankAngle {
      get {
        return this._flankAngle;
      }
      set {
        this._flankAngle = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=14)]
    [System.ComponentModel.DefaultValueAttribute(TenonShapeType.automatic)]
    public TenonShapeType Shape {
      get {
        return this._shape;
      }
      set {
        this._shape = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=15)]
    [System.ComponentModel.DefaultValueAttribute(20D)]
    public double ShapeRadius {
      get {
        return this._shapeRadius;
      }
      set {
        this._shapeRadius = value;
      }
    }
  }

  [System.Xml.Serialization.XmlIncludeAttribute(typeof(HouseMortiseType))]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
  public partial class MortiseType : ProcessingType {
    
    private double _startX;
    
    private double _startY;
    
    private double _startDepth;
    
    private double _angle;
    
    private double _inclination;
    
    private double _slope;
    
    private BooleanType _lengthLimitedTop;
    
    private BooleanType _lengthLimitedBottom;
    
    private double _length;
    
    private double _width;
    
    private double _depth;
    
    private TenonShapeType _shape;
    
    private double _shapeRadius;

    public MortiseType() {
	       _startX = 0;
			_startY = 50;
			_startDepth = 0;
			_angle = 0;
			_inclination = 90;
			_slope = 90;
			_lengthLimitedTop = BooleanType.yes;
			_lengthLimitedBottom = BooleanType.yes;
			_length = 80;
			_width = 40;
			_depth = 40;
			_shape = TenonShapeType.automatic;
			_shapeRadius = 20;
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
    [System.ComponentModel.DefaultValueAttribute(0D)]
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
    [System.ComponentModel.DefaultValueAttribute(90D)]
    public double Slope {
      get {
        return this._slope;
      }
      set {
        this._slope = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=6)]
    [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
    public BooleanType LengthLimitedTop {
      get {
        return this._lengthLimitedTop;
      }
      set {
        this._lengthLimitedTop = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=7)]
    [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
    public BooleanType LengthLimitedBottom {
      get {
        return this._lengthLimitedBottom;
      }
      set {
        this._lengthLimitedBottom = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=8)]
    [System.ComponentModel.DefaultValueAttribute(80D)]
    public double Length {
      get {
        return this._length;
      }
      set {
        this._length = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=9)]
    [System.ComponentModel.DefaultValueAttribute(40D)]
    public double Width {
      get {
        return this._width;
      }
      set {
        this._width = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=10)]
    [System.ComponentModel.DefaultValueAttribute(40D)]
    public double Depth {
      get {
        return this._depth;
      }
      set {
        this._depth = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=11)]
    [System.ComponentModel.DefaultValueAttribute(TenonShapeType.automatic)]
    public TenonShapeType Shape {
      get {
        return this._shape;
      }
      set {
        this._shape = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=12)]
    [System.ComponentModel.DefaultValueAttribute(20D)]
    public double ShapeRadius {
      get {
        return this._shapeRadius;
      }
      set {
        this._shapeRadius = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
  public partial class HouseMortiseType : MortiseType {
    
    private ProcessingType _item;

    public HouseMortiseType() {
    }
    
    [System.Xml.Serialization.XmlElementAttribute("DovetailMortise", typeof(DovetailMortiseType), Order=0)]
    [System.Xml.Serialization.XmlElementAttribute("Mortise", typeof(MortiseType), Order=0)]
    public ProcessingType Item {
      get {
        return this._item;
      }
      set {
        this._item = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
  public partial class DovetailTenonType : ProcessingType {
    
    private OrientationType _orientation;
    
    private double _startX;
    
    private double _startY;
    
    private double _startDepth;
    
    private double _angle;
    
    private double _inclination;
    
    private double _rotation;
    
    private BooleanType _lengthLimitedTop;
    
    private BooleanType _lengthLimitedBottom;
    
    private double _length;
    
    private double _width;
    
    private double _height;
    
    private double _coneAngle;
    
    private BooleanType _useFlankAngle;
    
    private double _flankAngle;
    
    private TenonShapeType _shape;
    
    private double _shapeRadius;

    public DovetailTenonType() {
			_startX = 0;
            _startY = 50;
            _startDepth = 50;
            _angle = 90;
            _inclination = 90;
            _rotation = 90;
            _lengthLimitedTop = BooleanType.yes;
            _lengthLimitedBottom = BooleanType.yes;
            _length = 80;
            _width = 40;
            _height = 28;
            _useFlankAngle = BooleanType.no;
            _flankAngle = 15;
            _shape = TenonShapeType.automatic;
            _shapeRadius = 20;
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
    [System.ComponentModel.DefaultValueAttribute(50D)]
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
    
    [System.Xml.Serialization.XmlElementAttribute(Order=6)]
    [System.ComponentModel.DefaultValueAttribute(90D)]
    public double Rotation {
      get {
        return this._rotation;
      }
      set {
        this._rotation = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=7)]
    [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
    public BooleanType LengthLimitedTop {
      get {
        return this._lengthLimitedTop;
      }
      set {
        this._lengthLimitedTop = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=8)]
    [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
    public BooleanType LengthLimitedBottom {
      get {
        return this._lengthLimitedBottom;
      }
      set {
        this._lengthLimitedBottom = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=9)]
    [System.ComponentModel.DefaultValueAttribute(80D)]
    public double Length {
      get {
        return this._length;
      }
      set {
        this._length = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=10)]
    [System.ComponentModel.DefaultValueAttribute(40D)]
    public double Width {
      get {
        return this._width;
      }
      set {
        this._width = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=11)]
    [System.ComponentModel.DefaultValueAttribute(28D)]
    public double Height {
      get {
        return this._height;
      }
      set {
        this._height = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=12)]
    public double ConeAngle {
      get {
        return this._coneAngle;
      }
      set {
        this._coneAngle = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=13)]
    [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
    public BooleanType UseFlankAngle {
      get {
        return this._useFlankAngle;
      }
      set {
        this._useFlankAngle = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=14)]
    [System.ComponentModel.DefaultValueAttribute(15D)]
    public double FlankAngle {
      get {
        return this._flankAngle;
      }
      set {
        this._flankAngle = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=15)]
    [System.ComponentModel.DefaultValueAttribute(TenonShapeType.automatic)]
    public TenonShapeType Shape {
      get {
        return this._shape;
      }
      set {
        this._shape = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=16)]
    [System.ComponentModel.DefaultValueAttribute(20D)]
    public double ShapeRadius {
      get {
        return this._shapeRadius;
      }
      set {
        this._shapeRadius = value;
      }
    }
  }

  [System.Xml.Serialization.XmlIncludeAttribute(typeof(HouseType))]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
  public partial class TenonType : ProcessingType {
    
    private OrientationType _orientation;
    
    private double _startX;
    
    private double _startY;
    
    private double _startDepth;
    
    private double _angle;
    
    private double _inclination;
    
    private double _rotation;
    
    private BooleanType _lengthLimitedTop;
    
    private BooleanType _lengthLimitedBottom;
    
    private double _length;
    
    private double _width;
    
    private double _height;
    
    private TenonShapeType _shape;
    
    private double _shapeRadius;
    
    private BooleanType _chamfer;

    public TenonType() {
			_startX = 0;
            _startY = 50;
            _startDepth = 50;
            _angle = 90;
            _inclination = 90;
            _rotation = 90;
            _lengthLimitedTop = BooleanType.yes;
            _lengthLimitedBottom = BooleanType.yes;
            _length = 80;
            _width = 40;
            _height = 40;
            _shape = TenonShapeType.automatic;
            _shapeRadius = 20;
            _chamfer = BooleanType.no;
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
    [System.ComponentModel.DefaultValueAttribute(50D)]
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
    
    [System.Xml.Serialization.XmlElementAttribute(Order=6)]
    [System.ComponentModel.DefaultValueAttribute(90D)]
    public double Rotation {
      get {
        return this._rotation;
      }
      set {
        this._rotation = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=7)]
    [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
    public BooleanType LengthLimitedTop {
      get {
        return this._lengthLimitedTop;
      }
      set {
        this._lengthLimitedTop = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=8)]
    [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
    public BooleanType LengthLimitedBottom {
      get {
        return this._lengthLimitedBottom;
      }
      set {
        this._lengthLimitedBottom = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=9)]
    [System.ComponentModel.DefaultValueAttribute(80D)]
    public double Length {
      get {
        return this._length;
      }
      set {
        this._length = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=10)]
    [System.ComponentModel.DefaultValueAttribute(40D)]
    public double Width {
      get {
        return this._width;
      }
      set {
        this._width = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=11)]
    [System.ComponentModel.DefaultValueAttribute(40D)]
    public double Height {
      get {
        return this._height;
      }
      set {
        this._height = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=12)]
    [System.ComponentModel.DefaultValueAttribute(TenonShapeType.automatic)]
    public TenonShapeType Shape {
      get {
        return this._shape;
      }
      set {
        this._shape = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=13)]
    [System.ComponentModel.DefaultValueAttribute(20D)]
    public double ShapeRadius {
      get {
        return this._shapeRadius;
      }
      set {
        this._shapeRadius = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=14)]
    [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
    public BooleanType Chamfer {
      get {
        return this._chamfer;
      }
      set {
        this._chamfer = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
  public partial class HouseType : TenonType {
    
    private ProcessingType _item;

    public HouseType() {
    }
    
    [System.Xml.Serialization.XmlElementAttribute("DovetailTenon", typeof(DovetailTenonType), Order=0)]
    [System.Xml.Serialization.XmlElementAttribute("Tenon", typeof(TenonType), Order=0)]
    public ProcessingType Item {
      get {
        return this._item;
      }
      set {
        this._item = value;
      }
    }
  }
}
