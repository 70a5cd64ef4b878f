namespace BTLxXml {
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml;
    using System.Xml.Serialization;

    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class TyroleanDovetailType : ProcessingType {
        
        private OrientationType _orientation;
        private BooleanType _cutOff;
        private double _startX;
        private double _startY;
        private double _startDepth;
        private double _angle;
        private double _slope;
        private double _length;
        private double _rebateLength;
        private double _height;
        private EdgePositionType _lapPosition;
        private LapExitType _lapExit;
        private TyroleanDovetailShapeType _shape;
        private ProcessSideType _processSide;
        private object _item;

        public TyroleanDovetailType() {
            
            _cutOff = BooleanType.no;
            
            _startX = 0;
            
            _startY = 30;
            
            _startDepth = 50;
            
            _length = 150;
            
            _rebateLength = 10;
            
            _height = 60;
            
            _lapPosition = EdgePositionType.refedge;
            
            _lapExit = LapExitType.mitre;
            
            _shape = TyroleanDovetailShapeType.angular;
            
            _processSide = ProcessSideType.both;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public OrientationType Orientation {
            get {
                return _orientation;
            }
            set {
                _orientation = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [DefaultValue(BooleanType.no)]
        public BooleanType CutOff {
            get {
                return _cutOff;
            }
            set {
                _cutOff = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [DefaultValue(0D)]
        public double StartX {
            get {
                return _startX;
            }
            set {
                _startX = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [DefaultValue(30D)]
        public double StartY {
            get {
                return _startY;
            }
            set {
                _startY = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [DefaultValue(50D)]
        public double StartDepth {
            get {
                return _startDepth;
            }
            set {
                _startDepth = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public double Angle {
            get {
                return _angle;
            }
            set {
                _angle = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public double Slope {
            get {
                return _slope;
            }
            set {
                _slope = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [DefaultValue(150D)]
        public double Length {
            get {
                return _length;
            }
            set {
                _length = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [DefaultValue(10D)]
        public double RebateLength {
            get {
                return _rebateLength;
            }
            set {
                _rebateLength = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        [DefaultValue(60D)]
        public double Height {
            get {
                return _height;
            }
            set {
                _height = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        [DefaultValue(EdgePositionType.refedge)]
        public EdgePositionType LapPosition {
            get {
                return _lapPosition;
            }
            set {
                _lapPosition = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        [DefaultValue(LapExitType.mitre)]
        public LapExitType LapExit {
            get {
                return _lapExit;
            }
            set {
                _lapExit = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        [DefaultValue(TyroleanDovetailShapeType.angular)]
        public TyroleanDovetailShapeType Shape {
            get {
                return _shape;
            }
            set {
                _shape = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        [DefaultValue(ProcessSideType.both)]
        public ProcessSideType ProcessSide {
            get {
                return _processSide;
            }
            set {
                _processSide = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Frosch", typeof(TyroleanDovetailTypeFrosch), Order=14)]
        [System.Xml.Serialization.XmlElementAttribute("Klingschrot", typeof(TyroleanDovetailTypeKlingschrot), Order=14)]
        public object Item {
            get {
                return _item;
            }
            set {
                _item = value;
            }
        }
    }

   

    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public class TyroleanDovetailTypeFrosch {
        
        private double _width;
        private double _depth;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public double Width {
            get {
                return _width;
            }
            set {
                _width = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public double Depth {
            get {
                return _depth;
            }
            set {
                _depth = value;
            }
        }
    }

    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public class TyroleanDovetailTypeKlingschrot {
        
        private double _radius;
        private double _arcLength;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public double Radius {
            get {
                return _radius;
            }
            set {
                _radius = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public double ArcLength {
            get {
                return _arcLength;
            }
            set {
                _arcLength = value;
            }
        }
    }
}
