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
    public class LockoutAreaType : ProcessingType {
        
        private SimpleContourType _contour;
        private BooleanType _forMilling;
        private BooleanType _forSawing;
        private BooleanType _forNailing;
        private BooleanType _forGlueing;
        private BooleanType _forPlaning;
        private BooleanType _forPlastering;

        public LockoutAreaType() {
            _contour = new SimpleContourType();
            _forMilling = BooleanType.yes;
            _forSawing = BooleanType.yes;
            _forNailing = BooleanType.yes;
            _forGlueing = BooleanType.yes;
            _forPlaning = BooleanType.yes;
            _forPlastering = BooleanType.yes;
           
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public SimpleContourType Contour {
            get {
                return _contour;
            }
            set {
                _contour = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValue(BooleanType.yes)]
        public BooleanType ForMilling {
            get {
                return _forMilling;
            }
            set {
                _forMilling = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValue(BooleanType.yes)]
        public BooleanType ForSawing {
            get {
                return _forSawing;
            }
            set {
                _forSawing = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValue(BooleanType.yes)]
        public BooleanType ForNailing {
            get {
                return _forNailing;
            }
            set {
                _forNailing = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValue(BooleanType.yes)]
        public BooleanType ForGlueing {
            get {
                return _forGlueing;
            }
            set {
                _forGlueing = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValue(BooleanType.yes)]
        public BooleanType ForPlaning {
            get {
                return _forPlaning;
            }
            set {
                _forPlaning = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValue(BooleanType.yes)]
        public BooleanType ForPlastering {
            get {
                return _forPlastering;
            }
            set {
                _forPlastering = value;
            }
        }
    }
}
