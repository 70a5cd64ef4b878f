namespace BTLxXml_11 {
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml;
    using System.Xml.Serialization;

    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class VariantType : ProcessingType {
        
        private OrientationType _orientation;
        private BooleanType _cutOff;
        private double _startX;
        private double _startY;
        private double _startDepth;
        private System.Collections.Generic.List<VariantParameterType> _variantParameter;

        public VariantType() {
            _variantParameter = new System.Collections.Generic.List<VariantParameterType>();
            _cutOff = BooleanType.no;
           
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
        public double StartX {
            get {
                return _startX;
            }
            set {
                _startX = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public double StartY {
            get {
                return _startY;
            }
            set {
                _startY = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public double StartDepth {
            get {
                return _startDepth;
            }
            set {
                _startDepth = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("VariantParameter", Order=5)]
        public System.Collections.Generic.List<VariantParameterType> VariantParameter {
            get {
                return _variantParameter;
            }
            set {
                _variantParameter = value;
            }
        }
    }

    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class VariantParameterType {
        
        private object _item;
        private string _name;

        [System.Xml.Serialization.XmlElementAttribute("StringValue", typeof(string), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Value", typeof(double), Order=0)]
        public object Item {
            get {
                return _item;
            }
            set {
                _item = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return _name;
            }
            set {
                _name = value;
            }
        }
    }
}
