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
    public class DovetailType : ProcessingType {
        
        private OrientationType _orientation;
        private BooleanType _cutOff;
        private double _startX;
        private double _startY;
        private double _startDepth;
        private double _slope;
        private double _length;
        private double _rebateLength;
        private double _heightRefSide;
        private double _heightOppSide;
        private EdgePositionType _lapPosition;
        private LapExitType _lapExit;
        private DovetailShapeType _shape;
        private ProcessSideType _processSide;

        public DovetailType() {
            _cutOff = BooleanType.no;
            _startX = 0;
            _startY = 30;
            _startDepth = 50;
            _length = 150;
            _rebateLength = 10;
            _heightRefSide = 60;
            _heightOppSide = 30;
            _lapPosition = EdgePositionType.refedge;
            _lapExit = LapExitType.mitre;
            _shape = DovetailShapeType.european;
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
        public double Slope {
            get {
                return _slope;
            }
            set {
                _slope = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [DefaultValue(150D)]
        public double Length {
            get {
                return _length;
            }
            set {
                _length = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [DefaultValue(10D)]
        public double RebateLength {
            get {
                return _rebateLength;
            }
            set {
                _rebateLength = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [DefaultValue(60D)]
        public double HeightRefSide {
            get {
                return _heightRefSide;
            }
            set {
                _heightRefSide = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        [DefaultValue(30D)]
        public double HeightOppSide {
            get {
                return _heightOppSide;
            }
            set {
                _heightOppSide = value;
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
        [DefaultValue(DovetailShapeType.european)]
        public DovetailShapeType Shape {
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
    }
}
