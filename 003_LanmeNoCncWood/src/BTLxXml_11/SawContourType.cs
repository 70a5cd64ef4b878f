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
    public class SawContourType : ProcessingType {
        
        private object _item;
        private uint _toolID;
        private ToolPositionType _toolPosition;

        [System.Xml.Serialization.XmlElementAttribute("Contour", typeof(SawContourTypeContour), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("DualContour", typeof(DualContourType), Order=0)]
        public object Item {
            get {
                return _item;
            }
            set {
                _item = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ToolID {
            get {
                return _toolID;
            }
            set {
                _toolID = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ToolPositionType ToolPosition {
            get {
                return _toolPosition;
            }
            set {
                _toolPosition = value;
            }
        }
    }

    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public class SawContourTypeContour : SimpleContourType {
        
        private BooleanType _depthBounded;
        private double _depth;
        private double _inclination;

        public SawContourTypeContour() {
            _depthBounded = BooleanType.no;
            _depth = 0;
            _inclination = 0;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValue(BooleanType.no)]
        public BooleanType DepthBounded {
            get {
                return _depthBounded;
            }
            set {
                _depthBounded = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValue(0D)]
        public double Depth {
            get {
                return _depth;
            }
            set {
                _depth = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValue(0D)]
        public double Inclination {
            get {
                return _inclination;
            }
            set {
                _inclination = value;
            }
        }
    }
}
